/*
 * Coroutine event handlers for one field map. Event0 places map objects and plays a one-time
 * arrival scene, Event1 moves to another field, Event10 runs the boss scene and battle and then
 * clears the stage, Event30 handles a rock, and Event31 opens a chest. The handlers share the
 * stage5 and global flag objects: Event0 reads rock 15 and treasure 29, which Event30 and Event31
 * act on. Each yield return makes the handler wait for that step to finish before going on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s5_furaipan : FieldScript {

	/// <summary>
	/// The chest object is kept in a field so Event0 can switch it to its open pose after creating
	/// it.
	/// </summary>
	private FieldCharacter treasure5_0_end;

	public IEnumerator Event0(){
		// The rock is drawn only while stage5 still reports rock 15, and Event30 calls DestroyRock
		// with that same id.
		if(stage5.ExistsRock(15)){
			Character(CharacterName.Rock_black,30, Direction.Down, 30);
		}

		treasure5_0_end = Character(CharacterName.Takarabako,31,Direction.Down,31);

		// When treasure 29 no longer exists, the chest is shown already open. Event31 is what
		// opens chest 29.
		if(!global.ExistsTreasure(29)){
			treasure5_0_end.SetSpecialAnimation("open", 1);

		}

		// The arrival flag makes the intro play only once. It is set only after all four lines
		// have finished.
		if(!stage5.arrival){

			yield return Wait(1.0f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_burst");

			// Parallel lets the cut-in keep running while this coroutine goes on to the wait and
			// the dialogue.
			Parallel(Effect.Cutin("event10",6.0f,300.0f));
			
			yield return Wait(1.0f);
			
			yield return Dialogue("event0-0",CharacterName.Bulma,Face.NormalL);
			yield return Dialogue("event0-1",CharacterName.Uron,Face.NormalL);
			yield return Dialogue("event0-2",CharacterName.Bulma,Face.NormalL);
			yield return Dialogue("event0-3",CharacterName.Uron,Face.NormalL);
			
			stage5.arrival = true;

		}
		// The game saves on every run of Event0, so the arrival flag set just above is stored.
		SaveData.Write ();
	}

	public IEnumerator Event1(){
		stage5.field1 = false;
		yield return Next("s5_field",2, Direction.None);
	}

	public IEnumerator Event10(){

		yield return Wait(0.5f);

		// The screen fades out first so that goku's move and the new characters appear without
		// being seen.
		yield return Effect.FadeOut(0.0f,0.0f,0.0f,1,0.5f);
		
		goku.SetTilePosition(10, Direction.Left);

		// Positions are relative to goku after his move: Bulma is two rows below him, and Uron is
		// one column right and one row below.
		FieldCharacter bulma = Character (CharacterName.Bulma, goku.TileX, goku.TileY + 2, Direction.Left);
		FieldCharacter uron = Character (CharacterName.Uron, goku.TileX + 1, goku.TileY + 1, Direction.Left);
		yield return SetCamera(goku.TileX, goku.TileY + 2, 0);
		
		yield return Effect.FadeIn(0.5f,0.5f);
		yield return Dialogue ("event10-0", bulma, Face.NormalL);
		yield return Dialogue ("event10-1", uron, Face.NormalL);
		yield return Dialogue ("event10-2", bulma, Face.NormalL);
		
		yield return Dialogue ("event10-3", CharacterName.Gyuumaou,Face.None);
		
		yield return Dialogue ("event10-4", goku, Face.NormalR);
		
		yield return Effect.FadeOut(0.0f,0.0f,0.0f,1,0.5f);
		yield return SetCamera(goku.TileX - 2, goku.TileY + 2, 0);
		FieldCharacter gyumao = Character (CharacterName.Gyuumaou, goku.TileX - 3, goku.TileY + 2, Direction.Right);
		yield return Effect.FadeIn(0.5f,0.5f);
		yield return Dialogue ("event10-5", gyumao, Face.NormalL);
		
		yield return Wait(0.5f);
		yield return Encount("stage05_field01_boss", "j_boss",true);
		yield return WaitScreenFade();
	
		// Adventure 4 is granted only when the battle ends with one active party member and it was
		// not already set. The counter is raised first, so Unlock receives the new total.
		if(Party.ActiveCount == 1 && !global.adventure[4]){
			global.adventure[4] = true;
			global.num_adventure++;
			Achievement.Unlock(global.num_adventure,"goku");
		}			
			
		yield return Dialogue ("event10-6", gyumao, Face.NormalL);
		yield return Dialogue ("event10-7", goku, Face.NormalR);
		yield return Dialogue ("event10-8", gyumao, Face.NormalL);
		yield return Dialogue ("event10-9", goku, Face.NormalR);
		yield return Dialogue ("event10-10", gyumao, Face.NormalL);
		yield return Dialogue ("event10-11", goku, Face.NormalR);
		yield return Dialogue ("event10-12", gyumao, Face.NormalL);
		yield return Dialogue ("event10-13", goku, Face.LaughR);
		yield return Dialogue ("event10-14", gyumao, Face.NormalL);
		yield return Dialogue ("event10-15", goku, Face.NormalR);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_select");
		// The ball appears one tile left of goku and two rows below him. It is removed after the
		// screen fades out.
		FieldCharacter ball = Character (CharacterName.Dragonball4, goku.TileX - 1, goku.TileY + 2, Direction.Down);
		yield return Wait(0.5f);

		yield return Dialogue ("event10-16", gyumao, Face.NormalL);
		yield return Dialogue ("event10-17", goku, Face.LaughR);
		yield return Effect.FadeOut(0.0f,0.0f,0.0f,1,0.5f);	
		ball.RemoveSelf();

		yield return Wait(0.5f);
		yield return Dialogue ("event10-18");
		yield return ClearStage();
	}

	public IEnumerator Event30(){

		if(global.endcontents){
			yield return DestroyRock(15, Direction.None);
		}
		else{
			// Without endcontents, goku walks toward Target, and the punch plays only if he ends
			// on the same row within one column. For example, TileX 5 against 6 passes, but 5
			// against 7 does not.
			yield return goku.MoveTarget(Target, 0.2f, 3, Direction.Left, Direction.Right);
			if(Mathf.Abs (goku.TileX - Target.TileX) <= 1 && goku.TileY == Target.TileY){
				yield return Wait(0.1f);
				Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
				// The punch animation matches the direction goku is facing after the move.
				goku.SetSpecialAnimation(goku.Dir == Direction.Left ? "punch_left" : "punch_right", 1);
				yield return Wait(0.3f);
				goku.Dir = goku.Dir;
				yield return Wait(0.5f);
				yield return Dialogue ("goku20-0", goku, Face.ConfuseL);
			}
		}
	}


	public IEnumerator Event31(){
		yield return OpenTreasure (29, ItemName.Katana3);
	}


}
