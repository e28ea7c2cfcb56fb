/*
 * Plays a single stage-28 cutscene in the temple. Yajirobe and Karin are placed, the hero argues
 * with Karin, is struck twice and collapses, and the stage is cleared after a closing narration.
 * Only Event0 exists, so everything runs in one fixed order with no saved state of its own.
 */
using Cydetec;
using System.Collections;

public class s28_field2 : FieldScript {

	public s28_field2(){
	}

	public IEnumerator Event0(){
		SoundPlayer.PlayBGM("Sounds/bgm/b_temple");
		yield return Effect.FadeOut(0,0,0,1,0);
		yield return Wait(1);
		FieldCharacter yajirobe = Character(CharacterName.Yajirobe, 2, Direction.Left, -1);
		FieldCharacter karin = Character(CharacterName.Karin, 3, Direction.Right, -1);
		yield return SetCameraPoint(4, 0.0f);
		yield return Effect.FadeIn(0.5f,0.5f);
		yield return Wait(0.5f);
		yield return Dialogue("goku0-0", goku, Face.NormalR, false, false);
		yield return Dialogue("karin0-0", karin, Face.NormalL, false, false);
		yield return Dialogue("goku0-1", goku, Face.NormalR, false, false);
		yield return Dialogue("karin0-1", karin, Face.NormalL, false, false);
		yield return Dialogue("goku0-2", goku, Face.AngryR, false, false);
		yield return Dialogue("karin0-2", karin, Face.NormalL, false, false);
		yield return Dialogue("goku0-3", goku, Face.AngryR, false, false);
		yield return Dialogue("karin0-3", karin, Face.NormalL, false, false);
		yield return Wait(1);
		yield return Dialogue("goku0-4", goku, Face.AngryR, false, false);
		yield return Dialogue("yajirobe0-0", yajirobe, Face.NormalR, false, false);
		yield return Dialogue("karin0-4", karin, Face.NormalL, false, false);
		yield return Dialogue("goku0-5", goku, Face.AngryR, false, false);
		// Here the call to the sound effect is itself yielded before the pause, unlike the plain
		// PlaySE calls elsewhere.
		yield return SoundPlayer.PlaySE("Sounds/se/s_cancel");
		yield return Wait(0.5f);
		// Each white flash is followed by a worse pose: first the weakened pose, then the fallen
		// one.
		yield return Effect.Flash(1,0.9f,1,0.1f,1);
		goku.SetSpecialAnimation("yowari_left", 0);
		yield return Dialogue("goku0-6", goku, Face.ConfuseR, false, false);
		yield return Wait(0.5f);
		yield return Effect.Flash(1,0.9f,1,0.1f,1);
		goku.SetSpecialAnimation("taore_left", 0);
		// Shadow goes off with the fallen pose, as it does in the s28_field1 opening.
		goku.Shadow = false;
		yield return Dialogue("goku0-61", goku, Face.AngryR, false, false);
		yield return Effect.FadeOut(0,0,0,1,0.5f);
		yield return Dialogue("narration0-0", false, false);
		yield return Wait(0.5f);
		// ClearStage runs only after the screen is black and the narration has finished.
		yield return ClearStage();
	}
}
