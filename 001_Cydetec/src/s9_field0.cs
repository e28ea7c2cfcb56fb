/*
 * Scripts one field map whose Event0 plays one of two cutscenes, chosen by stage9.rescue_launch.
 * When the flag is set, it plays a scene with Launch, Kamesennin and Kuririn, with music and flash
 * effects, and ends with ClearStage. Otherwise it plays a scene with Kamesennin, fades out to
 * bring Kuririn in, and adds Kuririn to the party once, guarded by @global.add_kuririn. That
 * branch then moves on to s9_field1.
 */
using System.Collections;
using UnityEngine;
using Cydetec;

//
//  Assembly-CSharp.s9_field0
public class s9_field0 : FieldScript
{
	//以下は編集不要

	public	IEnumerator	Event0()
	{
		// When the flag is set, this branch ends the stage instead of moving to another field.
		if (stage9.rescue_launch) {
			goku.Dir = Direction.Left;
			// All three characters are placed at numbered tile points and pass -1 as the last
			// argument.
			FieldCharacter	kuririn		= Character (CharacterName.Kuririn, 3, Direction.Right, -1);
			FieldCharacter	sennin		= Character (CharacterName.Kamesennin, 2, Direction.Left, -1);
			FieldCharacter	launch		= Character (CharacterName.Launch, 1, Direction.Right, -1);

			yield return SetCameraPoint (5, 0.0f);
			Cydetec.SoundPlayer.PlayBGM ("Sounds/bgm/b_town");

			yield return Wait (1f);

			yield return Dialogue ("launch0", sennin, Face.NormalR);
			yield return Dialogue ("launch1", launch, Face.NormalL);
			yield return Dialogue ("launch2", sennin, Face.NormalR);
			yield return Dialogue ("launch3", goku, Face.NormalR);
			yield return Dialogue ("launch4", sennin, Face.NormalR);
			yield return Dialogue ("launch5", launch, Face.NormalL);
			yield return Dialogue ("launch6", sennin, Face.NormalR);
			yield return Dialogue ("launch7", launch, Face.NormalL);
			yield return Dialogue ("launch8", sennin, Face.NormalR);
			yield return Dialogue ("launch9", launch, Face.NormalL);
			yield return Dialogue ("launch10", kuririn, Face.NormalL);
			yield return Dialogue ("launch11", launch, Face.NormalL);
			yield return Dialogue ("launch12", kuririn, Face.ConfuseL);
			yield return Dialogue ("launch13", launch, Face.NormalL);
			yield return Dialogue ("launch14", kuririn, Face.ConfuseL);
			yield return Dialogue ("launch15", launch, Face.NormalL);

			// The special animation is swapped in mid-conversation, between two of Launch's lines.
			launch.SetSpecialAnimation ("launch_waru_right", 0);

			yield return Dialogue ("launch16", launch, Face.NormalL);
			yield return Dialogue ("launch17", sennin, Face.NormalR);
			yield return Dialogue ("launch18", launch, Face.NormalL);

			// The boss jingle starts, and then the b_boss track replaces it.
			Cydetec.SoundPlayer.PlayBGM ("Sounds/jgl/j_boss");
			yield return 1.5f;
			Cydetec.SoundPlayer.PlayBGM ("Sounds/bgm/b_boss");

			// The flash runs in parallel while the two gun sounds play half a second apart.
			Parallel (Effect.Flash (1f, 1f, 1f, 0.2f, 4));
			Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_gun2");
			yield return Wait (0.5f);
			Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_gun2");
			yield return Wait (0.5f);

			yield return Dialogue ("launch19", sennin, Face.NormalR);
			yield return Dialogue ("launch20", launch, Face.NormalL);

			// After the boss exchange, the music returns to the town track and Launch turns right.
			Cydetec.SoundPlayer.PlayBGM ("Sounds/bgm/b_town");
			launch.Dir = Direction.Right;

			yield return Wait (0.5f);

			yield return Dialogue ("launch21", launch, Face.NormalL);
			yield return Dialogue ("launch22", sennin, Face.NormalR);
			// This line has no speaker argument, unlike the lines around it.
			yield return Dialogue ("launch23");

			//  ステージクリア
			yield return ClearStage ();
		} else {
			// Here Goku faces right, and the screen is faded out before Kamesennin is placed and
			// the camera is set.
			goku.Dir = Direction.Right;
			yield return Effect.FadeOut (0.0f, 0f, 0f, 1f, 0.0f);

			Cydetec.SoundPlayer.PlayBGM ("Sounds/bgm/b_town");
			yield return Wait (0.5f);

			yield return Dialogue ("event0-0");

			FieldCharacter	sennin	= Character (CharacterName.Kamesennin, 2, Direction.Left, -1);

			yield return SetCameraPoint (5, 0.0f);
			yield return Effect.FadeIn (0.5f, 0.5f);

			yield return Dialogue ("event0-1", goku, Face.LaughL);
			yield return Dialogue ("event0-2", sennin, Face.NormalR);
			yield return Dialogue ("event0-3", goku, Face.LaughL);
			yield return Dialogue ("event0-4", sennin, Face.NormalR);
			yield return Dialogue ("event0-5", goku, Face.NormalL);
			yield return Dialogue ("event0-6", sennin, Face.NormalR);
			yield return Dialogue ("event0-7", goku, Face.NormalL);

			yield return Wait (0.5f);
			goku.Dir = Direction.Down;
			yield return Wait (0.5f);

			yield return Dialogue ("event0-71", goku, Face.NormalL);
			yield return Dialogue ("event0-8", sennin, Face.NormalR);
			yield return Dialogue ("event0-9", goku, Face.NormalL);

			// While the screen is dark, Kuririn is added, Goku turns right and Kamesennin moves to
			// tile 3 facing right; the fade-in then shows the new layout.
			yield return Effect.FadeOut (0.0f, 0f, 0f, 1f, 0.5f);

			FieldCharacter	kuririn	= Character (CharacterName.Kuririn, 4, Direction.Left, -1);
			goku.Dir = Direction.Right;
			sennin.SetTilePosition (3, Direction.Right);

			yield return Effect.FadeIn (0.5f, 0.5f);

			yield return Wait (0.5f);

			yield return Dialogue ("event0-10", kuririn, Face.NormalR);
			yield return Dialogue ("event0-11", sennin, Face.NormalL);
			yield return Dialogue ("event0-12", kuririn, Face.NormalR);

			yield return Wait (0.5f);

			// The jingle plays while dialogue event0-13 is called with true. After 0.8 seconds
			// that dialogue is closed with CloseDialogue, and SoundPlayer.LastBGM is passed to
			// PlayBGM.
			SoundPlayer.PlayBGM ("Sounds/jgl/j_levelup", false);
			yield return Dialogue ("event0-13", true);
			yield return Wait (0.8f);
			CloseDialogue ();
			SoundPlayer.PlayBGM (SoundPlayer.LastBGM);

			yield return Dialogue ("event0-14", sennin, Face.NormalL);
			yield return Wait (0.5f);
			// The short waits on either side make the turn visible between lines.
			sennin.Dir = Direction.Left;
			yield return Wait (0.5f);
			yield return Dialogue ("event0-141", sennin, Face.NormalL);

			yield return Dialogue ("event0-15", kuririn, Face.NormalR);
			yield return Dialogue ("event0-16", goku, Face.NormalL);
			yield return Dialogue ("event0-17", kuririn, Face.NormalR);
			yield return Dialogue ("event0-18", goku, Face.NormalL);
			yield return Dialogue ("event0-19", kuririn, Face.NormalR);
			yield return Dialogue ("event0-20", goku, Face.LaughL);
			yield return Dialogue ("event0-21", kuririn, Face.AngryR);

			yield return Wait (0.5f);
			sennin.Dir = Direction.Right;
			yield return Wait (0.5f);

			yield return Dialogue ("event0-22", sennin, Face.NormalL);
			yield return Dialogue ("event0-23", kuririn, Face.NormalR);
			yield return Dialogue ("event0-24", sennin, Face.NormalL);
			yield return Dialogue ("event0-25", kuririn, Face.NormalR);

			// The flag is set only after Party.Add, so replaying this scene later does not add
			// Kuririn a second time.
			if (!@global.add_kuririn) {
				//  亀仙人の場のクリリン追加
				SoundPlayer.StopBGM ();
				yield return Wait (0.5f);
				SoundPlayer.PlaySE ("Sounds/se/s_notice");

				yield return Dialogue ("addkuririn0-0");
				Party.Add (StatusName.Kuririn);
				@global.add_kuririn = true;
			}

			// This is the only exit from this branch, and it runs whether or not Kuririn was just
			// added.
			yield return Next ("s9_field1", 1, Direction.Down);
		}
	}


}
