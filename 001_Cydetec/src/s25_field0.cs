/*
 * Scripted cutscenes for this stage, written as coroutines where each yield waits for a fade,
 * move, dialogue or battle to finish. Event0 plays several scenes in a row and changes scene while
 * the screen is black by moving, spawning and removing characters and the camera, then saves. It
 * stores the enemy it spawns at the end in a field. Event1 reads that field, so it relies on
 * Event0 having run first on the same instance. Event1 runs a battle, then a further scene, and
 * then hands off to s25_field1.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class s25_field0 : FieldScript
{
	/// <summary>
	/// Set near the end of Event0 and read by Event1 for its dialogue, flash and removal; it is
	/// null until Event0 has assigned it.
	/// </summary>
	private FieldCharacter enemy;
	private FieldCharacter crack;
	private FieldCharacter rader;
	
	public IEnumerator Event0()
	{
		// Fades out before any character is placed, so the setup below stays hidden until the
		// fade-in.
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_temple");
		goku.Dir = Direction.Right;
		// The last argument passed is -1 in every Character call in this file.
		FieldCharacter kuririn = Character (CharacterName.Kuririn, 2, Direction.Right, -1);
		FieldCharacter sennin = Character (CharacterName.Kamesennin, 3, Direction.Right, -1);
		FieldCharacter yamcha = Character (CharacterName.Yamcha, 4, Direction.Right, -1);
		yamcha.SetSpecialAnimation("tati_right");
		FieldCharacter ten = Character (CharacterName.Tenshinhan, 9, Direction.Left, -1);
		ten.SetSpecialAnimation("tati_left");
		Character (CharacterName.Chaozu, 10, Direction.Left, -1);
		yield return SetCameraPoint (11, 0f);
		yield return Dialogue ("narration0-0");
		yield return Wait (1f);
		yield return Effect.Eyecatch (4.1f);
		yield return Effect.FadeIn (0f, 0f);
		yield return Wait (2f);
		yield return Dialogue ("kuririn0-0", kuririn, Face.NormalL);
		yield return Dialogue ("goku0-0", goku, Face.NormalL);
		yield return Dialogue ("ten0-0", ten, Face.NormalR);
		yield return Dialogue ("goku0-1", goku, Face.NormalL);
		yield return Dialogue ("ten0-1", ten, Face.NormalR);
		yield return Dialogue ("sennin0-0", sennin, Face.NormalL);
		yield return Dialogue ("goku0-2", goku, Face.NormalL);
		yield return Dialogue ("kuririn0-1", kuririn, Face.LaughL);
		yield return Wait (0.5f);
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		// Removed while the screen is black, so the scene after the fade-in no longer shows this
		// Kuririn.
		kuririn.RemoveSelf();
		yield return Wait (1f);
		yield return Effect.FadeIn (0.5f, 0.5f);
		Cydetec.SoundPlayer.StopBGM();
		yield return Wait (0.2f);
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_castle");
		yield return Dialogue ("kuririn0-2", kuririn, Face.None);
		yield return Dialogue ("sennin0-1", sennin, Face.NormalL);
		yield return Dialogue ("goku0-3", goku, Face.AngryL);
		yield return goku.Move(12, 0.12f);
		// Starts a scene change: under this fade, characters from the last scene are moved to new
		// points instead of respawned, and only Kuririn is created again.
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		yield return SetCameraPoint (29, 0f);
		goku.SetTilePosition (20, Direction.Up);
		// Kuririn is created again and the variable now holds the new character, because the
		// earlier one was removed.
		kuririn = Character (CharacterName.Kuririn, 22, Direction.Left, -1);
		kuririn.SetSpecialAnimation("taore_left");
		kuririn.Shadow = false;
		sennin.SetTilePosition (24, Direction.Left);
		FieldCharacter uron = Character (CharacterName.Uron, 25, Direction.Left, -1);
		FieldCharacter bulma = Character (CharacterName.Bulma, 26, Direction.Left, -1);
		yamcha.SetTilePosition (27, Direction.Left);
		yamcha.SetSpecialAnimation("tati_left");
		ten.SetTilePosition (28, Direction.Left);
		ten.SetSpecialAnimation("tati_left");
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (0.5f);
		yield return Dialogue ("goku0-4", goku, Face.AngryL);
		yield return Dialogue ("kuririn0-3", kuririn, Face.DownR);
		yield return Dialogue ("sennin0-2", sennin, Face.NormalR);
		yield return Dialogue ("goku0-5", goku, Face.AngryL);
		yield return Wait (0.5f);
		yield return goku.Move(21, 0.1f);
		yield return Wait (0.5f);
		// A nonzero time here, unlike the 0f used during fades, makes the camera move to point 26
		// over 1 second in view.
		yield return SetCameraPoint (26, 1f);
		yield return Dialogue ("uron0-0", uron, Face.NormalR);
		yield return Dialogue ("bulma0-0", bulma, Face.ConfuseR);
		yield return Wait (0.2f);
		sennin.Dir = Direction.Right;
		yield return Wait (0.2f);
		yield return Dialogue ("sennin0-4", sennin, Face.AngryL);
		yield return Dialogue ("ten0-2", ten, Face.NormalR);
		yield return Dialogue ("yamcha0-0", yamcha, Face.ConfuseR);
		yield return Dialogue ("sennin0-5", sennin, Face.NormalL);
		yield return Wait (0.5f);
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		yield return Wait (1f);
		// Sets up the third scene under the fade. The earlier cast is removed only after the
		// camera has moved, and all of it before the fade-in.
		goku.SetTilePosition(30, Direction.Left);
		goku.SetSpecialAnimation("kintoun");
		goku.Shadow = false;
		FieldCharacter tanbarin = Character (CharacterName.Tanbarin, 34, Direction.Left, -1);
		tanbarin.Shadow = false;
		FieldCharacter cloud = Character(CharacterName.Cloud, 35, Direction.Down, -1);
		// Moves the cloud 10 units back along Z from where it spawned.
		cloud.Z -= 10f;
		yield return SetCameraPoint (35, 0f);
		kuririn.RemoveSelf();
		sennin.RemoveSelf();
		bulma.RemoveSelf();
		yamcha.RemoveSelf();
		uron.RemoveSelf();
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("goku1-0", goku, Face.AngryR);
		yield return goku.PositionMove(31, 0.3f, Cydetec.Easing.Linear);
		yield return Wait (0.5f);
		tanbarin.Dir = Direction.Right;
		yield return Wait (0.5f);
		yield return Dialogue ("tanbarin1-0", tanbarin, Face.NormalL);
		yield return Dialogue ("goku1-1", goku, Face.AngryR);
		yield return Dialogue ("tanbarin1-1", tanbarin, Face.NormalL);
		// Dialogues given true are each followed here by a Wait and then CloseDialogue, so the
		// line stays on screen for a timed pause before the action goes on.
		yield return Dialogue ("goku1-2", goku, Face.AngryR, true);
		yield return Wait (0.2f);
		CloseDialogue();
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_evade");
		// Lands on the tile just right of Tanbarin on the same row: with Tanbarin at (10, 4), Goku
		// moves to (11, 4).
		yield return goku.PositionMove(tanbarin.TileX + 1, tanbarin.TileY, 0.2f, Cydetec.Easing.Linear);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
		tanbarin.RotateZ = 315f;
		goku.SetSpecialAnimation("yowari_left");
		goku.RotateZ = 45f;
		// Spawned on Goku's current tile, so it starts where Goku sat before he is knocked away.
		FieldCharacter kintoun = Character(CharacterName.Kintoun, goku.TileX, goku.TileY, Direction.Left, -1);
		kintoun.Shadow = false;
		// Parallel calls are not awaited and run alongside each other. Only Tanbarin's move at 121
		// is yielded, so the 0.5 s Kintoun move is still going when the next lines run.
		Parallel (Effect.Flash(1f, 1f, 0.8f, 0.2f));
		Parallel (kintoun.PositionMove (goku.TileX + 3, goku.TileY + 1, 0.5f, Cydetec.Easing.Linear));
		Parallel (goku.PositionMove (goku.TileX + 2, goku.TileY - 3, 0.25f, Cydetec.Easing.Linear));
		// This hop and the one at 128 cancel out (+1,-2 then -1,+2), so Tanbarin ends on the tile
		// it started from.
		yield return tanbarin.PositionMove (tanbarin.TileX + 1, tanbarin.TileY - 2, 0.25f, Cydetec.Easing.Linear);
		FieldCharacter kick = Character(CharacterName.Item, 36, Direction.Left, -1);
		kick.Shadow = false;
		kick.RotateY = 30f;
		kick.RotateZ = 90f;
		// Undoes the 315 degree tilt set at 113 before Tanbarin moves back.
		tanbarin.RotateZ = 0f;
		// If the hop at 120 has finished, this reads Goku's new tile. The two hops together (+2,-3
		// then +1,+3) leave him three tiles right on his starting row, and 132 then moves him down
		// one more.
		Parallel (goku.PositionMove (goku.TileX + 1, goku.TileY + 3, 0.25f, Cydetec.Easing.Linear));
		yield return tanbarin.PositionMove (tanbarin.TileX - 1, tanbarin.TileY + 2, 0.25f, Cydetec.Easing.Linear);
		kick.RemoveSelf();
		kintoun.RemoveSelf();
		goku.RotateZ = 0f;
		goku.SetTilePosition(goku.TileX, goku.TileY + 1, Direction.Left);
		goku.SetSpecialAnimation("kintoun");
		yield return Wait (0.5f);
		yield return Dialogue ("goku1-3", goku, Face.DownR);
		yield return Dialogue ("tanbarin1-2", tanbarin, Face.NormalL);
		yield return Dialogue ("goku1-4", goku, Face.AngryR);
		yield return Dialogue ("tanbarin1-3", tanbarin, Face.NormalL);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_lightning");
		yield return Wait (0.7f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_dodon");
		yield return Effect.Flash(1f, 1f, 0.5f, 0.1f, 2);
		goku.SetSpecialAnimation("yowari_left");
		goku.RotateZ = 315f;
		// Created on Goku's tile before he moves, so the smoke stays where he was hit.
		FieldCharacter smoke = Character(CharacterName.Kemuri, goku.TileX, goku.TileY, Direction.Left);
		yield return goku.PositionMove(goku.TileX - 1, goku.TileY - 2, 0.15f, Cydetec.Easing.Linear);
		goku.SetSpecialAnimation("jump_stop_left");
		yield return Dialogue ("goku1-5", goku, Face.ConfuseR, true);
		yield return Wait (0.3f);
		smoke.RemoveSelf();
		yield return Wait (0.3f);
		CloseDialogue();
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
		tanbarin.RotateZ = 315f;
		Parallel (Effect.Flash(1f, 1f, 0.8f, 0.2f));
		// Unlike the earlier attack, this hop (+2,-1) is not undone, and the kick at 161 is placed
		// on Tanbarin's new tile.
		yield return tanbarin.PositionMove (tanbarin.TileX + 2, tanbarin.TileY - 1, 0.25f, Cydetec.Easing.Linear);
		goku.SetSpecialAnimation("yowari_left");
		goku.RotateZ = 90f;
		// This 1.5 s move is not awaited; the waits at 160, 165 and 167 add up to 1.76 s, which
		// covers it before the next dialogue.
		Parallel (goku.PositionMove(33, 1.5f, Cydetec.Easing.Linear));
		yield return Wait (0.01f);
		kick = Character(CharacterName.Item, tanbarin.TileX, tanbarin.TileY, Direction.Left, -1);
		kick.Shadow = false;
		kick.RotateY = 30f;
		kick.RotateZ = 90f;
		yield return Wait (0.25f);
		kick.RemoveSelf();
		yield return Wait (1.5f);
		yield return Dialogue ("tanbarin1-4", tanbarin, Face.NormalL, true);
		yield return Wait (0.7f);
		CloseDialogue();
		yield return Dialogue ("goku1-6", goku, Face.ConfuseR, true);
		yield return Wait (0.7f);
		CloseDialogue();
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.7f);
		Cydetec.SoundPlayer.StopBGM();
		tanbarin.RemoveSelf();
		cloud.RemoveSelf();
		// Builds the last scene of Event0 while the screen is black. Rotation is reset here
		// because the earlier knockback left it at 90 degrees.
		goku.SetTilePosition(40, Direction.Up);
		goku.RotateZ = 0f;
		goku.SetSpecialAnimation("taore_left");
		// The camera follows Goku from here, not a fixed point.
		yield return SetCamera (goku, 0f);
		yield return Wait (2f);
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_desert");
		// Kept in a field, not a local, so that Event1 can use it.
		enemy = Character (CharacterName.Saaberutaiga, 42, Direction.Left, -1);
		yield return Effect.FadeIn (0.7f, 0.5f);
		yield return Wait (2f);
		yield return Dialogue ("goku2-0", goku, Face.DownL);
		goku.Shadow = true;
		goku.SetSpecialAnimation("yowari_left");
		yield return Wait (1f);
		goku.Dir = Direction.Down;
		yield return Dialogue ("goku2-1", goku, Face.AngryL);
		yield return Wait (2f);
		yield return Dialogue ("goku2-2", goku, Face.AngryL);
		yield return Dialogue ("goku2-3", goku, Face.ConfuseL);
		yield return Dialogue ("goku2-4", goku, Face.AngryL);
		// Saves once Event0 has finished.
		SaveData.Write(true);
	}
	
	public IEnumerator Event1()
	{
		// Moves Goku and the camera while the screen is black, then fades back in for the battle
		// lead-in.
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		goku.SetTilePosition(41, Direction.Right);
		yield return SetCameraPoint (43, 0f);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("goku3-0", goku, Face.DownL);
		yield return Dialogue ("saaberu3-0", enemy);
		// Play continues from here once the encounter has finished.
		yield return Encount ("stage25_field01_sboss_01", "j_battle");
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
		yield return Effect.Flash(1f, 1f, 0.7f, 0.1f, 1);
		crack = Character(CharacterName.Crack, 45, Direction.Left, -1);
		crack.RotateZ = 180f;
		// Spawned on Goku's tile, and the camera follows it as it flies off.
		rader = Character(CharacterName.Dragonradar, goku.TileX, goku.TileY, Direction.Down, -1);
		yield return SetCamera (rader, 0f);
		Parallel (enemy.Flash(4));
		enemy.RemoveSelf();
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
		// The radar first takes one diagonal step (-1,+1) and then moves to point 44.
		yield return rader.PositionMove(rader.TileX - 1, rader.TileY + 1, 0.3f, Cydetec.Easing.Linear);
		yield return rader.PositionMove(44, 0.3f, Cydetec.Easing.Linear);
		// Fixes the camera on the radar's final tile before the radar is faded and removed.
		yield return SetCamera (rader.TileX, rader.TileY, 0f);
		// Fades the radar in two steps, 0.6 and then 0.3 alpha, 0.1 s apart, then removes it.
		rader.ColorA = 0.6f;
		yield return Wait(0.1f);
		rader.ColorA = 0.3f;
		yield return Wait(0.1f);
		rader.RemoveSelf();
		yield return Dialogue ("goku3-1", goku, Face.ConfuseL);
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		FieldCharacter piccoro = Character(CharacterName.Piccolo_sit, 50, Direction.Right, -1);
		FieldCharacter densijya = Character(CharacterName.Densizya, 51, Direction.Right, -1);
		FieldCharacter pirafu = Character(CharacterName.Pirafu, 52, Direction.Left, -1);
		Character(CharacterName.Mai, 53, Direction.Left, -1);
		Character(CharacterName.Syu, 54, Direction.Left, -1);
		yield return SetCameraPoint (51, 0f);
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_castle");
		yield return Wait (0.5f);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (0.5f);
		yield return Dialogue ("piccoro4-0", piccoro, Face.NormalL);
		yield return Dialogue ("pirafu4-0", pirafu, Face.NormalR);
		yield return Dialogue ("piccoro4-1", piccoro, Face.NormalL);
		yield return Dialogue ("pirafu4-1", pirafu, Face.NormalR);
		yield return Dialogue ("piccoro4-2", piccoro, Face.NormalL);
		yield return Dialogue ("pirafu4-2", pirafu, Face.NormalR);
		yield return Dialogue ("piccoro4-3", piccoro, Face.NormalL);
		yield return Wait (0.5f);
		// Densizya is removed during the flash, and smoke appears at point 56, flashes once and is
		// removed.
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
		yield return Effect.Flash(1f, 1f, 1f, 0.1f, 1);
		densijya.RemoveSelf();
		FieldCharacter smoke = Character(CharacterName.Kemuri, 56, Direction.Down, -1);
		yield return Wait (0.5f);
		yield return smoke.Flash(1);
		smoke.RemoveSelf();
		yield return Dialogue ("piccoro4-4", piccoro, Face.NormalL);
		yield return Wait (1f);
		// Leaves this map for s25_field1.
		yield return Next ("s25_field1", 1, Direction.Down);
	}
}
