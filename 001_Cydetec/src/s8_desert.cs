/*
 * Plays one scripted cutscene as a single coroutine. Event0 yields each fade, camera move,
 * dialogue line, sound cue and character move in turn, so each step starts only after the yielded
 * one has finished. Characters are created with Character, either by a number or by tile
 * coordinates, and kept in locals so later steps can turn, move, flash or remove them. A removed
 * character is re-created into the same local before it is used again. Scene cuts follow one
 * pattern: fade out, reposition the cast and camera, then fade in. The coroutine ends by yielding
 * ClearStage.
 */
using Cydetec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s8_desert : FieldScript {
	/// <summary>
	/// Steps taken with yield return hold the sequence, while calls wrapped in Parallel or made
	/// without yield do not. Order matters because later steps read the TileX, TileY and Dir values
	/// and the locals set by earlier ones.
	/// </summary>
	public IEnumerator Event0() {
		// Covers the screen before the cast is placed, so placement stays hidden until the FadeIn
		// after the one-second Wait.
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.0f);

		FieldCharacter pirafu = Character(CharacterName.Pirafu, 6, Direction.Right);
		// The CharacterName.Mai character is not kept in a local, so this script never moves or
		// addresses it again.
		Character(CharacterName.Mai, 7, Direction.Left);
		FieldCharacter shu = Character(CharacterName.Syu, 8, Direction.Left);
		yield return SetCameraPoint(9);

		yield return Wait(1.0f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("pirafu0-0", pirafu, Face.NormalL);
		yield return Dialogue("shu0-0", shu, Face.NormalR);
		yield return Dialogue("pirafu0-1", pirafu, Face.NormalL);

		// Cut to a second group: four characters are placed and the camera moves while the screen
		// is covered, and the first yamcha line plays before the FadeIn.
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);

		FieldCharacter yamcha = Character(CharacterName.Yamcha, 2, Direction.Left);
		FieldCharacter bulma = Character(CharacterName.Bulma, 3, Direction.Left);
		FieldCharacter puar = Character(CharacterName.Puar, 4, Direction.Right);
		FieldCharacter uron = Character(CharacterName.Uron, 33, Direction.Right);
		yield return SetCameraPoint(5);

		yield return Dialogue("yamcha1-0", yamcha, Face.NormalR);
		SoundPlayer.PlaySE("Sounds/se/s_boxing");
		yield return Effect.Vibrate(0.05f, 0.3f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("yamcha1-1", yamcha, Face.NormalR);
		yield return Dialogue("bulma1-0", bulma, Face.ConfuseR);
		yield return Dialogue("yamcha1-2", yamcha, Face.NormalR);

		// goku is not created in this method; only its facing is changed here before it speaks.
		goku.Dir = Direction.Up;
		yield return Dialogue("goku1-0", goku, Face.NormalL);
		SoundPlayer.PlaySE("Sounds/se/s_kame1");
		// Dialogue lines passed true are followed by a Wait and an explicit CloseDialogue rather
		// than going straight to the next line. The same pattern recurs below.
		yield return Dialogue("goku1-01", goku, Face.NormalL, true);
		yield return Wait(1.5f);
		CloseDialogue();
		yield return Dialogue("goku1-02", goku, Face.NormalL, true);
		SoundPlayer.PlaySE("Sounds/se/s_kame2");
		yield return Effect.FadeOut(1.0f, 1.0f, 1.0f, 1.0f, 0.2f);
		// Pirafu_hole is placed at 34 while the FadeOut covers the screen, so it is already there
		// when the FadeIn runs.
		Character(CharacterName.Pirafu_hole, 34, Direction.Down);
		yield return Wait(0.5f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Wait(0.5f);
		CloseDialogue();

		yield return Dialogue("goku1-1", goku, Face.NormalL);
		yield return Dialogue("yamcha1-3", yamcha, Face.NormalR);
		yield return Dialogue("puar1-0", puar, Face.NormalL);
		// Arguments are read when each line runs, after the previous move has finished. From tile
		// (x, y), puar goes up to (x, y-1), then one tile right of wherever the first move left
		// it, before RemoveSelf.
		yield return puar.PositionMove(puar.TileX, puar.TileY - 1, 0.2f, Easing.Linear);
		yield return puar.PositionMove(puar.TileX + 1, puar.TileY, 0.2f, Easing.Linear);
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		puar.RemoveSelf();
		yield return Dialogue("bulma1-1", bulma, Face.NormalR);
		// Same two-leg exit as puar's, but two tiles per leg in 0.4 seconds, which keeps the 0.2
		// seconds per tile pace.
		yield return uron.PositionMove(uron.TileX, uron.TileY - 2, 0.4f, Easing.Linear);
		yield return uron.PositionMove(uron.TileX + 2, uron.TileY, 0.4f, Easing.Linear);
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		uron.RemoveSelf();

		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);

		yield return SetCameraPoint(25);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("pirafu2-0", pirafu, Face.NormalL);

		SoundPlayer.PlaySE("Sounds/se/s_select");
		// shenron is created before the fades and flashes, so it is already in place when
		// SetSpecialAnimation switches it to shenron_1 under the tinted FadeOut.
		FieldCharacter shenron = Character(CharacterName.Shenron, 10, Direction.Down);
		shenron.Z = 800.0f;

		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 0.3f, 2.0f);
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 0.3f, 2.0f);
		SoundPlayer.PlaySE("Sounds/se/s_lightning");
		yield return Effect.Flash(1.0f, 1.0f, 1.0f, 0.2f, 2);
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_lightning");
		yield return Effect.Flash(1.0f, 1.0f, 1.0f, 0.2f, 2);
		yield return Wait(0.5f);
		yield return Effect.FadeOut(1.0f, 1.0f, 0.9f, 1.0f, 0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_snpower");
		shenron.SetSpecialAnimation("shenron_1");

		yield return Effect.FadeIn(0.6f, 0.5f);
		yield return Effect.FadeIn(0.2f, 0.5f);
		// The earlier uron and puar were removed with RemoveSelf, so new ones are created at 11
		// and 12 and stored in the same locals. Every later uron or puar call refers to these.
		uron = Character(CharacterName.Uron, 11, Direction.Right);
		puar = Character(CharacterName.Puar, 12, Direction.Right);
		// Both walk two tiles in 0.6 seconds through Parallel while the yielded SetCameraPoint(26,
		// 0.3f) runs.
		Parallel(uron.PositionMove(uron.TileX + 2, uron.TileY, 0.6f, Easing.Linear));
		Parallel(puar.PositionMove(puar.TileX + 2, puar.TileY, 0.6f, Easing.Linear));
		yield return SetCameraPoint(26, 0.3f);
		yield return Dialogue("uron2-0", uron, Face.NormalL);
		yield return Dialogue("puar2-0", puar, Face.NormalL);
		yield return Dialogue("uron2-1", uron, Face.NormalL);
		yield return Dialogue("puar2-1", puar, Face.NormalL);
		yield return Dialogue("uron2-2", uron, Face.NormalL);
		yield return Dialogue("pirafu2-1", pirafu, Face.NormalL, true);
		yield return Wait(0.7f);
		CloseDialogue();
		SoundPlayer.PlayBGM("Sounds/se/s_boxing", false);
		yield return Effect.Flash(1.0f, 1.0f, 1.0f, 0.05f, 1);
		// This Dialogue runs through Parallel so the line shows while the yielded Cutin plays.
		// CloseDialogue follows once Cutin returns.
		Parallel(Dialogue("uron2-3", true));
		yield return Effect.Cutin("event09", 3.0f, 500.0f);
		CloseDialogue();
		SoundPlayer.PlaySE("Sounds/se/s_snpower");

		yield return Effect.FadeOut(1.0f, 1.0f, 0.9f, 1.0f, 0.5f);
		yield return Wait(0.5f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Wait(0.5f);

		SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
		yield return Dialogue("narration2-0", true);
		yield return Wait(0.8f);
		CloseDialogue();
		yield return Dialogue("shenron2-0", shenron, Face.NormalR);
		SoundPlayer.PlaySE("Sounds/se/s_snpower");
		yield return Effect.FadeOut(1.0f, 1.0f, 1.0f, 1.0f, 0.5f);
		shenron.RemoveSelf();
		Parallel(Effect.FadeIn(0.5f, 0.5f));
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Wait(2.0f);

		// The s_boxing and j_levelup tracks were started with false; this call passes
		// SoundPlayer.LastBGM to go back to the track SoundPlayer recorded.
		SoundPlayer.PlayBGM(SoundPlayer.LastBGM);
		yield return Wait(1.0f);
		pirafu.Dir = Direction.Left;
		yield return Wait(0.5f);
		yield return Dialogue("pirafu2-2", pirafu, Face.NormalL);

		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);

		// Repositions the existing locals rather than creating new ones, so the uron and puar
		// created for the shenron scene are the ones moved.
		goku.SetTilePosition(16, Direction.Down);
		yamcha.SetTilePosition(15, Direction.Left);
		bulma.SetTilePosition(17, Direction.Left);
		uron.SetTilePosition(13, Direction.Right);
		puar.SetTilePosition(14, Direction.Left);
		yield return SetCameraPoint(18);

		yield return Dialogue("yamcha3-0", yamcha, Face.NormalR);

		yield return Effect.FadeIn(0.5f, 0.5f);

		yield return Dialogue("uron3-0", uron, Face.NormalL);
		yield return Dialogue("yamcha3-1", yamcha, Face.NormalR);
		yield return Dialogue("bulma3-0", bulma, Face.NormalR);
		yield return Dialogue("pirafu3-0", pirafu, Face.NormalL);
		yield return Dialogue("bulma3-1", bulma, Face.ConfuseR);
		yield return Dialogue("uron3-1", uron, Face.NormalL);
		yield return Dialogue("puar3-0", puar, Face.NormalL);
		yield return Dialogue("goku3-0", goku, Face.NormalR);
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_evade");
		// Three moves go through Parallel and only bulma's is yielded. Because all four take 0.2
		// seconds, waiting on bulma's move lasts about as long as the others.
		Parallel(uron.PositionMove(uron.TileX - 1, uron.TileY, 0.2f, Easing.Linear));
		puar.Dir = Direction.Right;
		Parallel(puar.PositionMove(puar.TileX - 1, puar.TileY, 0.2f, Easing.Linear));
		Parallel(yamcha.PositionMove(yamcha.TileX + 1, yamcha.TileY, 0.2f, Easing.Linear));
		yield return bulma.PositionMove(bulma.TileX + 1, bulma.TileY, 0.2f, Easing.Linear);
		yield return Wait(1.0f);
		yield return Dialogue("bulma3-2", bulma, Face.ConfuseR);
		yield return Dialogue("goku3-1", goku, Face.NormalR);
		yield return Dialogue("bulma3-3", bulma, Face.ConfuseR);
		yield return Dialogue("goku3-2", goku, Face.NormalR);
		yield return Wait(0.3f);
		goku.Dir = Direction.Up;
		yield return Wait(1.0f);
		goku.Dir = Direction.Down;
		yield return Wait(0.3f);
		yield return Dialogue("goku3-21", goku, Face.NormalR);
		yield return Dialogue("uron3-2", uron, Face.NormalL);
		yield return Dialogue("goku3-2", goku, Face.NormalR);
		yield return Dialogue("goku3-3", goku, Face.NormalR);
		yield return Dialogue("uron3-3", uron, Face.NormalL);
		yield return Dialogue("bulma3-4", bulma, Face.NormalR);
		yield return Dialogue("goku3-4", goku, Face.NormalR);
		yield return Wait(0.5f);
		SoundPlayer.StopBGM();
		yield return Wait(1.0f);
		SoundPlayer.PlaySE("Sounds/se/s_cancel");
		// Three identical rounds follow: s_cancel, a FadeOut started in Parallel, a held goku3-41
		// line, then a FadeIn back. The dialogue does not wait for the fade.
		Parallel(Effect.FadeOut(1.0f, 1.0f, 1.0f, 0.5f, 0.2f));
		yield return Dialogue("goku3-41", goku, Face.NormalR, true);
		yield return Wait(0.5f);
		CloseDialogue();
		yield return Effect.FadeIn(0.2f, 0.5f);
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_cancel");
		Parallel(Effect.FadeOut(1.0f, 1.0f, 1.0f, 0.5f, 0.2f));
		yield return Dialogue("goku3-41", goku, Face.NormalR, true);
		yield return Wait(0.5f);
		CloseDialogue();
		yield return Effect.FadeIn(0.2f, 0.5f);
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_cancel");
		Parallel(Effect.FadeOut(1.0f, 1.0f, 1.0f, 0.5f, 0.2f));
		yield return Dialogue("goku3-41", goku, Face.NormalR, true);
		yield return Wait(0.5f);
		CloseDialogue();
		yield return Effect.FadeIn(0.2f, 0.5f);
		yield return Wait(1.0f);
		yield return Dialogue("uron3-4", uron, Face.NormalL);
		yield return Dialogue("bulma3-5", bulma, Face.NormalR);
		SoundPlayer.PlaySE("Sounds/se/s_dodon");
		// Four rounds of the same shape use s_dodon, a different fade colour, 0.05 fades and 0.1
		// waits, so they pulse faster than the s_cancel rounds.
		Parallel(Effect.FadeOut(1.0f, 0.3f, 0.3f, 0.7f, 0.05f));
		yield return Dialogue("goku3-5", goku, Face.AngryR, true);
		yield return Wait(0.1f);
		CloseDialogue();
		yield return Effect.FadeIn(0.1f, 0.5f);
		yield return Wait(0.1f);
		SoundPlayer.PlaySE("Sounds/se/s_dodon");
		Parallel(Effect.FadeOut(1.0f, 0.3f, 0.3f, 0.7f, 0.05f));
		yield return Dialogue("goku3-5", goku, Face.AngryR, true);
		yield return Wait(0.1f);
		CloseDialogue();
		yield return Effect.FadeIn(0.1f, 0.5f);
		yield return Wait(0.1f);
		SoundPlayer.PlaySE("Sounds/se/s_dodon");
		Parallel(Effect.FadeOut(1.0f, 0.3f, 0.3f, 0.7f, 0.05f));
		yield return Dialogue("goku3-5", goku, Face.AngryR, true);
		yield return Wait(0.1f);
		CloseDialogue();
		yield return Effect.FadeIn(0.1f, 0.5f);
		yield return Wait(0.1f);
		SoundPlayer.PlaySE("Sounds/se/s_dodon");
		Parallel(Effect.FadeOut(1.0f, 0.3f, 0.3f, 0.7f, 0.05f));
		yield return Dialogue("goku3-5", goku, Face.AngryR, true);
		yield return Wait(0.1f);
		CloseDialogue();
		yield return Effect.FadeIn(0.1f, 0.5f);
		yield return Wait(1.0f);
		yield return goku.Flash(1);

		SoundPlayer.PlaySE("Sounds/se/s_burst");
		// saru is placed on tile 16, where goku was set earlier. goku flashes three times through
		// Parallel while the method waits for saru's four flashes.
		FieldCharacter saru = Character(CharacterName.Oozaru, 16, Direction.Right);
		Parallel(goku.Flash(3));
		yield return saru.Flash(4);
		// Once the flashing ends, ColorA is set to 1 so saru finishes at that alpha whatever value
		// the flashes left.
		saru.ColorA = 1.0f;

		SoundPlayer.PlayBGM("Sounds/bgm/b_boss");
		yield return Dialogue("yamcha3-2", yamcha, Face.NormalR);
		yield return Effect.FadeOut(1.0f, 1.0f, 1.0f, 1.0f, 0.5f);
		yield return SetCameraPoint(41);
		Parallel(Effect.Cutin("event02", 7.0f, 300.0f));
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_blast");
		yield return Effect.FadeIn(0.5f, 0.5f);
		// The five Vibrate calls of 0.1 and 0.1 run one after another because each is yielded,
		// while the Cutin started through Parallel goes on.
		for (int i = 0; i < 5; ++i)
			yield return Effect.Vibrate(0.1f, 0.1f);
		yield return Wait(4.0f);
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);

		yield return SetCameraPoint(24);
		saru.SetTilePosition(19, Direction.Right);
		yamcha.SetTilePosition(22, Direction.Right);
		puar.SetTilePosition(23, Direction.Right);
		bulma.SetTilePosition(20, Direction.Left);
		uron.SetTilePosition(21, Direction.Left);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Wait(0.5f);

		yield return Dialogue("yamcha4-0", yamcha, Face.NormalL);
		yield return Dialogue("puar4-0", puar, Face.NormalL);
		yield return Dialogue("yamcha4-1", yamcha, Face.NormalL);
		yield return Dialogue("puar4-1", puar, Face.NormalL);
		// The smoke is placed by coordinates one tile above puar. It is removed together with puar
		// after puar's single flash.
		FieldCharacter smoke = Character(CharacterName.Kemuri, puar.TileX, puar.TileY - 1, Direction.Down);
		yield return Wait(0.5f);
		yield return puar.Flash(1);
		puar.RemoveSelf();
		smoke.RemoveSelf();
		yield return yamcha.PositionMove(yamcha.TileX + 1, yamcha.TileY, 0.3f, Easing.Linear);

		SoundPlayer.PlaySE("Sounds/se/s_sword");
		yield return Effect.Flash(1.0f, 1.0f, 1.0f, 0.2f, 2);
		SoundPlayer.StopBGM();
		yield return saru.Flash(2);

		// goku takes saru's tile and the taore_right animation before saru is removed. No yield
		// comes between these three lines, so the swap completes before the Wait.
		goku.SetTilePosition(saru.TileX, saru.TileY, Direction.Down);
		goku.SetSpecialAnimation("taore_right");
		saru.RemoveSelf();
		yield return Wait(1.0f);
		yield return Dialogue("uron4-0", uron, Face.NormalR);

		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);

		// While hidden, goku returns to tile 16 and the closing group is placed, including a new
		// puar, since the last one was removed.
		goku.SetTilePosition(16, Direction.Down);
		FieldCharacter goku2 = Character(CharacterName.Goku, 38, Direction.Left);
		bulma.SetTilePosition(36, Direction.Right);
		yamcha.SetTilePosition(35, Direction.Left);
		yamcha.SetSpecialAnimation("tati_left");
		uron.SetTilePosition(37, Direction.Right);
		puar = Character(CharacterName.Puar, 39, Direction.Right);
		yield return SetCameraPoint(40);

		SoundPlayer.PlayBGM("Sounds/bgm/b_desert");
		yield return Wait(3.0f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("uron4-1", uron, Face.NormalL);
		yield return Dialogue("bulma4-0", bulma, Face.NormalR);
		yield return Wait(0.5f);
		bulma.Dir = Direction.Left;
		yield return Wait(0.5f);
		yield return Dialogue("yamcha4-2", yamcha, Face.NormalL);
		yield return Wait(0.5f);
		yamcha.Dir = Direction.Right;
		yamcha.SetSpecialAnimation("tati_right");
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_heart");
		yield return Effect.Flash(1.0f, 0.65f, 0.65f, 0.2f, 1);
		yield return Dialogue("narration4-0");
		yield return Dialogue("bulma4-1", bulma, Face.NormalR);
		yield return Dialogue("goku4-0", goku, Face.NormalR);

		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);
		yield return Dialogue("epilogue");
		// ClearStage is yielded last, after the epilogue dialogue has played with the screen
		// covered.
		yield return ClearStage();
	}
}
