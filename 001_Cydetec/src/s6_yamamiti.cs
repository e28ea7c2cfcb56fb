/*
 * Scripts a single field map as a set of coroutines that run cutscenes and battles and write
 * progress through `stage6`, `@global`, `SaveData` and the bags. Event0 sets the map up and resets
 * `stage6.lostball` to -1. Event10 runs a one-time mini-boss battle, and under the right
 * conditions it goes into LostBall. LostBall removes `chichi` and `boss` and places four ball
 * objects. Each ball found through FindBall raises `lostball` by one, from 1 to 5. On the fifth
 * find, PriseBall gives the reward and respawns `chichi` and `boss`, so Event11 can then run the
 * boss fight and leave the map.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class s6_yamamiti : FieldScript {

	FieldCharacter chichi;
	FieldCharacter boss;
	FieldCharacter bulma;
	FieldCharacter invisible50;
	FieldCharacter invisible51;
	FieldCharacter invisible52;
	FieldCharacter invisible53;

	public IEnumerator Event0(){
		yield return Effect.FadeOut(0, 0, 0, 1, 0);

		// The four invisible characters exist only while treasure 44 is still unopened. Event50
		// checks the same condition before it touches these fields, so it never reaches them while
		// they are unset.
		if(@global.ExistsTreasure(44))
		{	
			invisible50 = Character(CharacterName.Invisible, 50, Direction.Down, 50);
			invisible51 = Character(CharacterName.Invisible, 51, Direction.Down, 50);
			invisible52 = Character(CharacterName.Invisible, 52, Direction.Down, 50);
			invisible53 = Character(CharacterName.Invisible, 53, Direction.Down, 50);
		}
		Character(CharacterName.Gyousyounin,30,Direction.Right,30);
		chichi = Character(CharacterName.Chichi, 2, Direction.Left, -1);
		boss = Character(CharacterName.Tyrannosaur, 3, Direction.Down, -1);
		goku.Dir = Direction.Left;
		SoundPlayer.PlayBGM("Sounds/bgm/b_field");
		yield return Wait(.5f);
		yield return Dialogue("event0-0", false);
		
		yield return Wait(2.0f);
		yield return Effect.Eyecatch(4.1f);
		yield return Effect.FadeIn();
		yield return Wait(1.0f);
		yield return Dialogue ("event0-1", goku,Face.NormalL);
		yield return Dialogue("event0-2", CharacterName.Bulma, Face.NormalL);
		yield return Dialogue("event0-3", CharacterName.Uron, Face.NormalR);

		// -1 means the ball search has not started. Event10 needs this value to start LostBall,
		// and Event11 accepts it as one of its two allowed states.
		stage6.lostball = -1;
		FieldEncount.Set("stage06_field01", 1);
		SaveData.Write();	
	}

	public IEnumerator Event10()
	{
		// The flag is set only at the end of this block, so the battle and whatever follows it run
		// once per save.
		if(!stage6.yamamiti_battle0)
		{
			yield return SystemDialogue("battle0", false);
			yield return Encount ("stage06_field01_sboss_01","j_battle", true);
			// LostBall runs only if the search has not started, treasure 2 is unopened and
			// inventory slot "4" is not empty. If only treasure 2 is unopened, the Bulma and Uron
			// talk plays instead.
			if(stage6.lostball == -1 && @global.ExistsTreasure(2) && InventionBag.Get("4").Count != 0)
			{
				yield return LostBall();
			}
			else if(@global.ExistsTreasure(2))
			{
				yield return Dialogue("bulma1-0", CharacterName.Bulma, Face.NormalL);
				yield return Dialogue("uron1-0", CharacterName.Uron, Face.NormalR);
				yield return Dialogue("bulma1-1", CharacterName.Bulma, Face.NormalL);
				yield return Dialogue("uron1-1", CharacterName.Uron, Face.NormalR);
				yield return Dialogue("bulma1-2", CharacterName.Bulma, Face.NormalL);
				yield return Dialogue("uron1-2", CharacterName.Uron, Face.NormalR);
			}
			stage6.yamamiti_battle0 = true;
			SaveData.Write();
		}
	}

	IEnumerator LostBall(){
		goku.SetTilePosition(6,Direction.Right);
		yield return SetCameraPoint(8, 0);
		bulma = Character(CharacterName.Bulma, 7, Direction.Left, 7);
		yield return WaitScreenFade();
		yield return Dialogue("lostball0-0", CharacterName.Bulma, Face.ConfuseR);
		yield return Dialogue("lostball0-1", CharacterName.Goku, Face.NormalL);
		yield return Dialogue("lostball0-2", CharacterName.Uron, Face.NormalL);
		yield return Dialogue("lostball0-3", CharacterName.Bulma, Face.ConfuseR);
		yield return Wait(.5f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(.3f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(.5f);
		
		
		yield return Dialogue("lostball0-12", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue("lostball0-13", CharacterName.Uron, Face.NormalL);
		
		// The changes to the scene happen behind a half-second fade to black, so the swap is not
		// seen.
		yield return Effect.FadeOut(0, 0, 0, 1, .5f);
		bulma.RemoveSelf();
		// The last argument matches the Event22–Event25 handlers below, so touching each ball goes
		// through FindBall.
		Character(CharacterName.Dragonball2,22,Direction.Down,22);
		Character(CharacterName.Dragonball3,23,Direction.Down,23);
		Character(CharacterName.Dragonball5,24,Direction.Down,24);
		Character(CharacterName.Dragonball6,25,Direction.Down,25);

		// `chichi` and `boss` are removed for the length of the search, and PriseBall reassigns
		// both fields once all balls are found.
		chichi.RemoveSelf();
		boss.RemoveSelf();

		yield return SetCamera(goku, 0);
		// Setting the count to 1 means four finds bring it to exactly 5, which is the value
		// PriseBall and Event11 test for.
		stage6.lostball = 1;
		yield return Effect.FadeIn(.5f, 0.5f);
	}
	
	public IEnumerator Event11()
	{
		// The fight runs if no search was started (-1) or if every ball has been found (5). Values
		// 1–4 block it while the balls are still scattered.
		if(stage6.lostball == -1 || stage6.lostball == 5)
		{
			yield return Dialogue("event3-0", chichi, Face.NormalR);
			yield return goku.Move(goku.TileX, goku.TileY - 4, .2f);
			yield return Wait(1);
			yield return Encount ("stage06_field01_boss","j_boss", true);
			
			// The Tyrannosaur is removed right after the encounter so it is gone when the screen
			// fades back in.
			boss.RemoveSelf();
			
			goku.SetTilePosition(4, Direction.Right);
			yield return SetCameraPoint(5, 0);
			yield return WaitScreenFade();

			// This achievement counts only if the fight was won with one active party member.
			// `adventure[5]` keeps the counter from going up twice, and the counter is raised
			// before Unlock so Unlock receives the new total.
			if(Party.ActiveCount == 1 && !@global.adventure[5])
			{
				@global.adventure[5] = true;
				@global.num_adventure++;
				Achievement.Unlock(@global.num_adventure, "goku");
			}
			
			yield return Dialogue("event3-1", chichi, Face.NormalR);
			yield return Dialogue("event3-2", goku, Face.NormalL);
			yield return Dialogue("event3-3", chichi, Face.NormalR);
			yield return Dialogue("event3-4", goku, Face.NormalL);
			yield return Dialogue("event3-5", chichi, Face.NormalR);
			yield return Dialogue("event3-6", goku, Face.NormalL);
			yield return Dialogue("event3-7", chichi, Face.NormalR);
			yield return Wait(.5f);
			yield return Dialogue("event3-8", goku, Face.NormalL);
			yield return Wait(.5f);
			yield return goku.Move(goku.TileX + 1, goku.TileY, .3f);
			yield return Wait(.5f);
			SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield return Wait(.2f);
			SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield return Wait(1);
			yield return Dialogue("event3-9", goku, Face.NormalL);
			
			yield return Dialogue("event3-10", chichi, Face.NormalR);
			
			// Parallel starts the flash and the vibration without waiting for them, so they play
			// alongside the knock-back below.
			Parallel(Effect.Flash(1, 1, 1, .1f, 2));
			Parallel(Effect.Vibrate(.1f, .2f));
			
			SoundPlayer.PlaySE("Sounds/se/s_boxing");
			goku.Dir = Direction.Right;
			// Goku is pushed two tiles left while still facing right. His shadow is hidden during
			// the lying-down animation and shown again afterwards.
			yield return goku.PositionMove(goku.TileX - 2, goku.TileY, .2f,Easing.Linear);
			yield return Wait(.2f);
			goku.Shadow = false;
			goku.SetSpecialAnimation("taore_right");
			yield return Wait(1);
			goku.Shadow = true;
			goku.Dir = Direction.Right;
			
			yield return Dialogue("event3-11", goku, Face.DownL);
			yield return Dialogue("event3-12", chichi, Face.NormalR);
			
			yield return Wait(1);
			// The scene moves on to `s6_kamehouse`. Nothing after this in the coroutine is needed.
			yield return Next("s6_kamehouse", 1, Direction.Right);
		}
	}
	
	public IEnumerator Event22()
	{
		yield return FindBall();
	}
	public IEnumerator Event23()
	{
		yield return FindBall();
	}
	public IEnumerator Event24()
	{
		yield return FindBall();
	}
	public IEnumerator Event25()
	{
		yield return FindBall();
	}
	
	IEnumerator FindBall()
	{
		yield return goku.MoveTarget(Target,.2f);
		//無限ループ対策
		if(Mathf.Abs (goku.TileX - Target.TileX) + Mathf.Abs (goku.TileY - Target.TileY) > 1 )
			yield break;
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		// Before this step the count is 1–4, so after it the count is 2–5, and each value picks
		// its own Bulma line. The fifth find is the one that triggers the reward in PriseBall.
		stage6.lostball++;
		if(stage6.lostball == 2)
			yield return Dialogue("lostball1-1", CharacterName.Bulma, Face.ConfuseL);
		else if(stage6.lostball == 3)
			yield return Dialogue("lostball1-2", CharacterName.Bulma, Face.ConfuseL);
		else if(stage6.lostball == 4)
			yield return Dialogue("lostball1-3", CharacterName.Bulma, Face.NormalL);
		else if(stage6.lostball == 5)
			yield return Dialogue("lostball1-4", CharacterName.Bulma, Face.NormalL);
		
		yield return GokuComment();

		yield return PriseBall();
	}
	
	IEnumerator GokuComment()
	{
		// Goku's line depends on which of the four balls was touched, not on how many have been
		// found.
		if(Target.EventIndex == 22)
			yield return Dialogue("lostball2-2", goku, Face.NormalL);
		else if(Target.EventIndex == 23)
			yield return Dialogue("lostball2-3", goku, Face.NormalL);
		else if(Target.EventIndex == 24)
			yield return Dialogue("lostball2-5", goku, Face.LaughL);
		else if(Target.EventIndex == 25)
			yield return Dialogue("lostball2-6", goku, Face.NormalL);
	}
	
	IEnumerator PriseBall()
	{
		// The reward, the respawn of `chichi` and `boss`, and the invention achievement happen
		// only on the fifth find.
		if(stage6.lostball == 5)
		{
			
			yield return Dialogue("priseball0-0", CharacterName.Bulma,Face.LaughL);
			
			yield return Dialogue("priseball0-1", CharacterName.Uron, Face.NormalR);
			
			SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue("priseball0-2",false);
			
			yield return Dialogue("priseball0-3", CharacterName.Bulma, Face.AngryL);
			
			yield return Dialogue("priseball0-4", CharacterName.Uron, Face.NormalR);
			
			SoundPlayer.PlayBGM("Sounds/jgl/j_levelup",false);
			// The jingle is played with `false` and the dialogue is held for 0.8 s before the
			// field BGM comes back.
			yield return Dialogue("priseball0-5",true);
			yield return Wait(.8f);
			CloseDialogue();
			SoundPlayer.PlayBGM("Sounds/bgm/b_field");

			ItemBag.Add(ItemName.Dress1);
			@global.OpenTreasure(2);

			// The same parameters as in Event0 are used, which puts back the characters that
			// Event11 talks to and removes.
			chichi = Character(CharacterName.Chichi,2,Direction.Left, -1);
			boss = Character(CharacterName.Tyrannosaur,3, Direction.Down, -1);
			if(! @global.invention_event[2] )
			{
				@global.invention_event[2] = true;
				@global.num_invention_event++;
				Achievement.Unlock(@global.num_invention_event, "invention_event");
			}
		}
		// Every found ball is removed and progress is saved after each one, so a partial search
		// survives a reload.
		Target.RemoveSelf();
		SaveData.Write();
	}
	
	public IEnumerator Event30(){
		yield return Dialogue("hostage0", CharacterName.Gyousyounin, Face.None);
		// A shop with three items opens after the shopkeeper's line.
		yield return Shop(new ItemName[]{ItemName.Hp_simple_0, ItemName.Mp_simple_0,ItemName.Grenade});
	}
	
	
	public IEnumerator Event50()
	{
		if(@global.ExistsTreasure(44))
		{
			yield return Dialogue("goku5-0", goku, Face.NormalL);
			yield return goku.Move(54);
			goku.Dir = Direction.Up;
			yield return Wait(0.2f);
			yield return Dialogue("goku5-1", goku, Face.NormalL);
			yield return Wait(0.2f);
			// Each pass moves Goku one tile and back, then plays a hit sound, a flash and a shake.
			// After three passes he ends on his starting tile.
			for(int i = 0; i < 3; i++)
			{
				yield return goku.PositionMove(goku.TileX, goku.TileY + 1, .4f, Easing.Linear);
				yield return Wait(.2f);
				yield return goku.PositionMove(goku.TileX, goku.TileY - 1, .2f, Easing.Linear);
				SoundPlayer.PlaySE("Sounds/se/s_boxing");
				Parallel(Effect.Flash(1,1,1,.1f,1));
				Parallel(Effect.Vibrate(.1f,1f));
				yield return Wait(.7f);
			}
			
			SoundPlayer.PlayBGM("Sounds/jgl/j_levelup",false);
			yield return Dialogue("narration5-0",true);
			yield return Wait(.8f);
			CloseDialogue();
			SoundPlayer.PlayBGM("Sounds/bgm/b_field");
			// The four invisible blockers are removed together. Opening treasure 44 afterwards
			// stops Event0 from spawning them again and stops this event from running again.
			invisible50.RemoveSelf();
			invisible51.RemoveSelf();
			invisible52.RemoveSelf();
			invisible53.RemoveSelf();
			ItemBag.Add(ItemName.Summon_otokoookami);
			@global.OpenTreasure(44);
			SaveData.Write();
		}
	}
}
