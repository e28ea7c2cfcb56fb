/*
 * Plays a field scene as a coroutine that starts music, places four characters, steps through
 * dialogue, fades out and clears the stage.
 */
using System.Collections.Generic;
using Cydetec;

public class s20_kame : FieldScript {
	/// <summary>
	/// Each yield return hands one step back to the caller, so the scene moves on only as the
	/// enumerator is resumed.
	/// </summary>
	public System.Collections.IEnumerator Event0 () {
        Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_town");

        FieldCharacter bulma = Character(CharacterName.Bulma, 2, Direction.Left);
		FieldCharacter sennin = Character(CharacterName.Kamesennin, 3, Direction.Left);
		FieldCharacter uron = Character(CharacterName.Uron, 4, Direction.Left);
		FieldCharacter yamcha = Character(CharacterName.Yamcha, 5, Direction.Right);
		// Only Yamcha gets a special animation before the scene begins.
		yamcha.SetSpecialAnimation("tati_right", 0);

		yield return SetCameraPoint(6, 0);
		yield return Wait(1);
		yield return Dialogue("bulma0-0", bulma, Face.NormalR);
		yield return Dialogue("goku0-0", goku, Face.NormalL);
		yield return Dialogue("bulma0-1", bulma, Face.NormalR);
		yield return Dialogue("uron0-0", uron, Face.NormalR);
		yield return Dialogue("bulma0-2", bulma, Face.NormalR);
		yield return Dialogue("goku0-1", goku, Face.NormalL);
		yield return Dialogue("sennin0-0", sennin, Face.NormalR);
		yield return Dialogue("goku0-2", goku, Face.LaughL);
		yield return Dialogue("sennin0-1", sennin, Face.NormalR);
		yield return Dialogue("goku0-3", goku, Face.NormalL);

		yield return Dialogue("yamcha0-0", yamcha, Face.NormalL);
		yield return Wait(.5f);
		yield return Effect.FadeOut(0, 0, 0, 1, .5f);
		// This narration line names no speaker and runs after the fade.
		yield return Dialogue("narration0-0");

		// The stage is cleared last, once all dialogue has finished.
		yield return ClearStage();
	}
}
