/*
 * Two cutscene scripts run as coroutines on FieldScript. In each Event0, every yielded step
 * (dialogue, fade, move, wait) finishes before the next one starts. Plain calls such as sound
 * playback or RemoveSelf take effect at once. s22_karin0 plays one scene and then hands off to
 * s22_uranai through Next. s22_uranai branches on the shared stage22.init flag: the first run
 * plays the intro, sets the flag and moves on to s22_field0, and a later run plays the closing
 * scene and calls ClearStage.
 */
using UnityEngine;
using System.Collections;

public class s22_karin0 : FieldScript {
	public IEnumerator Event0() {
		Cydetec.SoundPlayer.PlayBGM ("Sounds/bgm/b_temple");
		goku.Dir = Direction.Right;

		FieldCharacter upa = Character (CharacterName.Upa, 2, Direction.Left);

		yield return SetCameraPoint (3, 0);
		yield return Wait (1);
		yield return Dialogue ("goku0-0", goku, Face.NormalL);
		yield return Dialogue ("upa0-0", upa, Face.NormalR);

		Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_cancel");
		// This four-argument overload places shenron at explicit tile coordinates, one tile right
		// of goku's current tile, so it appears beside him wherever he stands.
		FieldCharacter shenron = Character (CharacterName.Shenron, goku.TileX + 1, goku.TileY, Direction.Down);
        shenron.Z = 800;
		yield return Dialogue ("goku0-1", goku, Face.NormalL);
		yield return Effect.FadeOut (0, 0, 0, 0.3f, 2);
		yield return Effect.FadeOut (0, 0, 0, 0.3f, 2);
		yield return Dialogue ("goku0-2", goku, Face.NormalL);
		yield return Dialogue ("upa0-1", upa, Face.NormalR);
		yield return Effect.FadeOut (1, 1, 0.9f, 1, 0.5f);

		Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_snpower");
		shenron.SetSpecialAnimation ("shenron_1");
		yield return Effect.FadeIn (0.6f, 0.5f);
		yield return Effect.FadeIn (0.2f, 0.5f);
	
		yield return Dialogue ("goku0-3", goku, Face.NormalL);
		yield return Dialogue ("upa0-2", upa, Face.NormalR);
		yield return Dialogue ("shenron0-0", shenron, Face.NormalR);
		yield return Dialogue ("goku0-4", goku, Face.NormalL);
		yield return Dialogue ("upa0-3", upa, Face.NormalR);
		yield return Dialogue ("goku0-5", goku, Face.NormalL);
		yield return Dialogue ("shenron0-1", shenron, Face.NormalR);

		Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_snpower");
		FieldCharacter bora = Character (CharacterName.Bora, 4, Direction.Right);

		// ColorA is forced to 1 after Flash, so bora ends fully opaque whatever alpha Flash leaves
		// behind.
		yield return bora.Flash (4);
        bora.ColorA = 1;
		yield return Wait (0.5f);

		yield return Dialogue ("upa0-4", upa, Face.NormalR);
		yield return Dialogue ("bora0-0", bora, Face.NormalL);
		yield return Dialogue ("upa0-5", upa, Face.NormalR);
		yield return Dialogue ("bora0-1", bora, Face.NormalL);
		yield return Dialogue ("upa0-6", upa, Face.NormalR);
		yield return Dialogue ("bora0-2", bora, Face.NormalL);

		yield return Dialogue ("shenron0-2", shenron, Face.NormalR);
		yield return Dialogue ("goku0-6", goku, Face.NormalL);

		// The jump animation and the hidden shadow last only for this move of four tiles up (TileY
		// - 4), run with linear easing at 0.13.
		goku.SetSpecialAnimation ("jump_stop_right");
		goku.Shadow = false;
		yield return goku.PositionMove (goku.TileX, goku.TileY - 4, 0.13f, Cydetec.Easing.Linear);

		Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_snpower");
		yield return Effect.FadeOut (1, 1, 1, 1, 0.5f);
		// Removing shenron, moving goku to index 5 and restoring his shadow all happen while the
		// screen is faded out to white, so the jump from the raised spot to the new one is not
		// seen.
		shenron.RemoveSelf ();
		goku.SetTilePosition (5, Direction.Down);
		goku.Shadow = true;
		Parallel (Effect.FadeIn (0.5f, 0.5f));
		yield return Effect.FadeIn (0.5f, 0.5f);

		yield return Dialogue ("upa0-7", upa, Face.NormalR);
		yield return Dialogue ("goku0-7", goku, Face.NormalL);
		yield return Dialogue ("bora0-3", bora, Face.NormalL);
		yield return Dialogue ("goku0-8", goku, Face.NormalL);
		yield return Dialogue ("upa0-8", upa, Face.NormalR);
		yield return Dialogue ("goku0-9", goku, Face.NormalL);
		yield return Dialogue ("upa0-9", upa, Face.NormalR);
		yield return Wait (0.5f);
		// Hands control to s22_uranai with index 6 facing left; that script's Event0 then picks
		// the intro or the ending from stage22.init.
		yield return Next ("s22_uranai", 6, Direction.Left);
	}
}

public class s22_uranai : FieldScript {
	public IEnumerator Event0() {
		Cydetec.SoundPlayer.PlayBGM ("Sounds/bgm/b_temple");
		FieldCharacter bulma = Character (CharacterName.Bulma, 2, Direction.Right);
		FieldCharacter yamcha = Character (CharacterName.Yamcha, 3, Direction.Right);
		yamcha.SetSpecialAnimation ("tati_right");
		FieldCharacter sennin = Character (CharacterName.Kamesennin, 4, Direction.Right);
		FieldCharacter kuririn = Character (CharacterName.Kuririn, 5, Direction.Right);
		FieldCharacter baba = Character (CharacterName.Uranaibaba, 6, Direction.Left);
		Character (CharacterName.Puar, 7, Direction.Right);
		yield return SetCameraPoint (10, 0);

		// stage22.init is false only until this branch finishes. It is set just before Next, so
		// any later run of this script takes the else branch instead of replaying the intro.
		if (!stage22.init) {
			goku.Dir = Direction.Right;
			yield return Effect.FadeOut (0, 0, 0, 1, 0);
			yield return Wait (1);
			yield return Dialogue ("narration0");
			yield return Wait (1);
			yield return Effect.Eyecatch (4.1f);
			yield return Effect.FadeIn ();
			yield return Wait (2);
			yield return Dialogue ("baba0-0", baba, Face.NormalR);
			// Plays the sound-and-fade pair three times. Each FadeOut is matched by a FadeIn, so
			// the screen is clear when the loop ends.
			for (int i = 0; i < 3; i++) {
				Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_snpower");
				yield return Effect.FadeOut (1, 1, 0.7f, 0.7f, 0.7f);
				yield return Effect.FadeIn (0.5f, 0.5f);
			}
			yield return Wait (0.5f);
			yield return Dialogue ("baba0-1", baba, Face.NormalR);
			yield return Dialogue ("bulma0-0", bulma, Face.NormalL);
			yield return Dialogue ("baba0-2", baba, Face.NormalR);
			yield return Dialogue ("bulma0-1", bulma, Face.NormalL);

			yield return Dialogue ("goku0-0", goku, Face.NormalL);
			yield return Dialogue ("baba0-3", baba, Face.NormalR);
			yield return Dialogue ("goku0-1", goku, Face.NormalL);
			stage22.init = true;
			yield return Next ("s22_field0", 1, Direction.Left);
		} else {
			// In the ending, baba is moved to index 1 facing right before anyone speaks.
			baba.SetTilePosition (1, Direction.Right);
			yield return Wait (1);
			yield return Dialogue ("kuririn1-0", kuririn, Face.NormalL);
			yield return Dialogue ("goku1-0", goku, Face.NormalR);
			yield return Dialogue ("kuririn1-1", kuririn, Face.NormalL);
			yield return Dialogue ("yamcha1-0", yamcha, Face.NormalL);
			yield return Dialogue ("goku1-1", goku, Face.NormalR);
			yield return Dialogue ("sennin1-0", sennin, Face.NormalL);
			yield return Dialogue ("goku1-2", goku, Face.LaughR);
			yield return Dialogue ("bulma1-0", bulma, Face.NormalL);
			yield return Dialogue ("goku1-3", goku, Face.NormalR);
			yield return Dialogue ("bulma1-1", bulma, Face.NormalL);
			yield return Dialogue ("kuririn1-2", kuririn, Face.NormalL);
			yield return Dialogue ("goku1-4", goku, Face.NormalR);
			yield return Dialogue ("sennin1-1", sennin, Face.NormalL);
			yield return Dialogue ("goku1-5", goku, Face.NormalR);
			yield return Dialogue ("sennin1-2", sennin, Face.NormalL);
			yield return Dialogue ("goku1-6", goku, Face.NormalR);
			yield return Dialogue ("yamcha1-1", yamcha, Face.NormalL);
			yield return Dialogue ("goku1-9", goku, Face.NormalR);
			yield return Dialogue ("bulma1-2", bulma, Face.NormalL);

            yield return Wait(0.5f);

			// goku walks eight tiles down (TileY + 8) at 0.15 before the fade to the epilogue
			// text. ClearStage then ends the stage instead of calling Next.
			yield return goku.Move (goku.TileX, goku.TileY + 8, 0.15f);
			yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
			yield return Dialogue ("epilogue");
			yield return ClearStage ();
		}
	}
}
