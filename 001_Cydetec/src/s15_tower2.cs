/*
 * Plays one scripted, linear cutscene for this tower field as a single coroutine, Event0. Each
 * yielded call must finish before the next line runs, so the sequence keeps a strict order: fades,
 * camera moves, dialogue lines, three scripted battles through Encount, and finally ClearStage.
 * Characters are spawned into local FieldCharacter variables and repositioned, hidden or removed,
 * mostly while the screen is faded out. The only persistent state it touches is the @global
 * adventure flags, when the achievement condition near the end is met.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class s15_tower2 : FieldScript
{
	/// <summary>
	/// Returns an enumerator that the FieldScript runner steps through. Nothing after a yielded
	/// call runs until that call's own enumerator ends, so the line order is the playback order.
	/// </summary>
	public IEnumerator Event0()
	{
		// A fade-out is yielded before any character is spawned or turned, so the setup below
		// happens between this fade-out and the fade-in on the next yielded FadeIn.
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
		goku.Dir = Direction.Up;
		// Spawns by a single integer and a facing. The same integer form is used by
		// SetTilePosition below, unlike the two-coordinate overload used for the ball near the
		// end.
		FieldCharacter white = Character(CharacterName.Rr_white, 3, Direction.Right, -1);
		
		FieldCharacter soncho = Character(CharacterName.Sontyou, 4, Direction.Right, -1);
		yield return Wait(0.5f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		// Parallel's result is not yielded, so the camera move starts and this method goes
		// straight on to goku's Move. The two therefore overlap instead of running one after the
		// other.
		Parallel(SetCameraPoint(6, 0.8f));
		yield return goku.Move(7, 0.2f);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		
		FieldCharacter hachan = Character(CharacterName.Hatchan, 2, Direction.Left, -1);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("goku0-0", goku, Face.AngryR, false, false, new string[0]);
		yield return Dialogue("white0-0", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("hachi0-0", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("white0-1", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("goku0-1", goku, Face.NormalR, false, false, new string[0]);
		
		// The two Pit characters exist only briefly. They appear, then goku and hachan are hidden
		// after a 0.1 second wait, and the pits are removed after the next fade-out.
		FieldCharacter pit1 = Character(CharacterName.Pit, 5, Direction.Down, -1);
		
		FieldCharacter pit2 = Character(CharacterName.Pit, 2, Direction.Down, -1);
		yield return Wait(0.1f);
		goku.Visible = false;
		hachan.Visible = false;
		SoundPlayer.PlaySE("Sounds/se/s_dodon");
		yield return Wait(0.5f);
		yield return Dialogue("goku0-2", goku, Face.ConfuseR, false, false, new string[0]);
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		pit1.RemoveSelf();
		pit2.RemoveSelf();
		// Nulling the locals after RemoveSelf keeps later lines from reaching the removed
		// characters through these names.
		pit2 = null;
		pit1 = null;
		goku.Visible = true;
		hachan.Visible = true;
		// goku and hachan are made visible and moved while the screen is still faded out. The
		// camera is also set with a time of 0 before the fade-in, so the new positions appear at
		// once.
		goku.SetTilePosition(8, Direction.Right);
		hachan.SetTilePosition(9, Direction.Left);
		yield return SetCameraPoint(10, 0f);
		SoundPlayer.PlaySE("Sounds/se/s_dodon");
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("goku1-0", goku, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("white1-0", white, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("goku1-1", goku, Face.AngryL, false, false, new string[0]);
		yield return Dialogue("white1-1", white, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("hachi1-0", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("goku1-2", goku, Face.ConfuseL, false, false, new string[0]);
		yield return Dialogue("hachi1-1", hachan, Face.NormalR, false, false, new string[0]);
		SoundPlayer.PlaySE("Sounds/se/s_blast");
		// Vibrate is yielded here, so the wait and camera move run only after the shake ends.
		// Compare the later Parallel Vibrate, which runs together with the fade-in.
		yield return Effect.Vibrate(0.2f, 0.8f);
		yield return Wait(1f);
		yield return SetCameraPoint(11, 0.4f);
		yield return Wait(1f);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		goku.SetTilePosition(12, Direction.Right);
		hachan.SetTilePosition(13, Direction.Left);
		
		// buyon is kept in a local because later steps set its "ice" animation, flash it and
		// remove it.
		FieldCharacter buyon = Character(CharacterName.Rr_buyon, 14, Direction.Right, -1);
		yield return SetCameraPoint(16, 0f);
		SoundPlayer.PlaySE("Sounds/se/s_blast");
		Parallel(Effect.Vibrate(0.1f, 0.5f));
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Wait(0.5f);
		goku.Dir = Direction.Left;
		yield return Dialogue("white1-2", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("goku1-4", goku, Face.AngryR, false, false, new string[0]);
		yield return Dialogue("hachi1-2", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("goku1-5", goku, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("white1-3", white, Face.NormalL, false, false, new string[0]);
		// This is the first of three scripted battles. After this one and boss_05, WaitScreenFade
		// is yielded before dialogue resumes, but after boss_04 the script goes straight to a
		// sound effect and buyon's flash.
		yield return Encount("stage15_field01_boss_03", "j_boss", true);
		yield return WaitScreenFade();
		yield return Dialogue("white2-0", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("goku2-0", goku, Face.AngryR, false, false, new string[0]);
		yield return Dialogue("white2-1", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("hachi2-0", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("goku2-1", goku, Face.AngryR, false, false, new string[0]);
		yield return Dialogue("goku2-2", goku, Face.ConfuseR, false, false, new string[0]);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		// This overload names a CharacterName instead of a spawned FieldCharacter, so Suno speaks
		// without a character on the field.
		yield return Dialogue("suno0", CharacterName.Suno, Face.None, false, false, new string[0]);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("goku2-3", goku, Face.LaughR, false, false, new string[0]);
		yield return Dialogue("white2-2", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("goku2-4", goku, Face.NormalR, false, false, new string[0]);
		yield return SetCameraPoint(17, 0.2f);
		SoundPlayer.PlaySE("Sounds/se/s_kame2");
		yield return Effect.FadeOut(1f, 1f, 1f, 1f, 0.4f);
		// The Tower_hole character is not stored in a variable, so this method has no reference
		// with which to remove it later.
		Character(CharacterName.Tower_hole, 15, Direction.Down, -1);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Wait(2f);
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		yield return Wait(1f);
		yield return SetCameraPoint(16, 0.4f);
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_snpower");
		yield return Effect.FadeOut(0.8f, 0.9f, 1f, 0.7f, 0.4f);
		yield return Wait(0.2f);
		yield return Effect.FadeIn(0.4f, 0.5f);
		yield return Wait(1f);
		buyon.SetSpecialAnimation("ice", 0);
		yield return Wait(1f);
		yield return Dialogue("goku2-5", goku, Face.NormalR, false, false, new string[0]);
		yield return Encount("stage15_field01_boss_04", "j_boss", true);
		SoundPlayer.PlaySE("Sounds/se/s_dodon");
		// Flash is yielded, so buyon is removed only after its four-count flash finishes.
		yield return buyon.Flash(4);
		buyon.RemoveSelf();
		buyon = null;
		yield return SetCameraPoint(12, 0.4f);
		// Runs only when exactly one party member is active and adventure flag 16 is still false.
		// Setting the flag first means replaying this scene cannot unlock again. For example, if
		// num_adventure is 3, it becomes 4 and Unlock receives 4 along with the "goku" tag.
		if (Party.ActiveCount == 1 && !@global.adventure[16])
		{
			@global.adventure[16] = true;
			@global.num_adventure = @global.num_adventure + 1;
			Achievement.Unlock(@global.num_adventure, new string[]{"goku"});
		}
		yield return Dialogue("goku2-6", goku, Face.LaughR, false, false, new string[0]);
		yield return Dialogue("goku2-7", goku, Face.NormalR, false, false, new string[0]);
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		goku.SetSpecialAnimation("jump", 0);
		yield return Wait(0.5f);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		goku.Dir = Direction.Up;
		// goku and hachan are returned to tiles 7 and 2 and the camera to point 6, the same values
		// the scene opened with, before the next battle.
		goku.SetTilePosition(7, Direction.Up);
		hachan.SetTilePosition(2, Direction.Left);
		yield return SetCameraPoint(6, 0f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("white3-0", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("goku3-0", goku, Face.AngryR, false, false, new string[0]);
		yield return Dialogue("white3-1", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("goku3-1", goku, Face.AngryR, false, false, new string[0]);
		yield return Dialogue("white3-2", white, Face.NormalL, false, false, new string[0]);
		yield return Encount("stage15_field01_boss_05", "j_boss", true);
		yield return WaitScreenFade();
		yield return Dialogue("white3-3", white, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("goku3-2", goku, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("soncho0", soncho, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("goku3-3", goku, Face.ConfuseR, false, false, new string[0]);
		yield return Effect.FadeOut(1f, 1f, 1f, 1f, 0.1f);
		white.SetTilePosition(18, Direction.Right);
		soncho.SetTilePosition(3, Direction.Right);
		// After being placed on tile 3, soncho is nudged 25 units down on X. This gives an offset
		// that a tile index alone cannot express.
		soncho.X = soncho.X - 25f;
		yield return Effect.FadeIn(0.1f, 0.5f);
		yield return Dialogue("white3-5", white, Face.AngryL, false, false, new string[0]);
		yield return Dialogue("goku3-4", goku, Face.AngryR, false, false, new string[0]);
		yield return Dialogue("hachi3-0", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("white3-6", white, Face.AngryL, false, false, new string[0]);
		yield return Dialogue("goku3-5", goku, Face.AngryR, false, false, new string[0]);
		yield return Dialogue("white3-7", white, Face.AngryL, false, false, new string[0]);
		SoundPlayer.PlaySE("Sounds/se/s_gun");
		// The gun sound is started just before the yielded screen flash, so the two begin
		// together.
		yield return Effect.Flash(1f, 0.5f, 0.5f, 0.1f, 1);
		yield return Dialogue("goku3-6", goku, Face.DownR, false, false, new string[0]);
		yield return Dialogue("hachi3-1", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("white3-9", white, Face.AngryL, false, false, new string[0]);
		yield return Dialogue("hachi3-2", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("white3-10", white, Face.AngryL, false, false, new string[0]);
		yield return Dialogue("hachi3-3", hachan, Face.NormalR, false, false, new string[0]);
		SoundPlayer.PlaySE("Sounds/se/s_dodon");
		yield return Effect.FadeOut(1f, 1f, 0.8f, 1f, 0.1f);
		// white is removed during the fade-out but its local is not nulled. No later line uses
		// white.
		white.RemoveSelf();
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("hachi3-4", hachan, Face.NormalR, false, false, new string[0]);
		yield return Wait(0.5f);
		goku.Dir = Direction.Right;
		yield return Wait(0.5f);
		yield return Dialogue("goku3-7", goku, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("hachi3-5", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("goku3-8", goku, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("hachi3-6", hachan, Face.NormalR, false, false, new string[0]);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		
		// Uses the two-coordinate Character overload, reading hachan's current tile. The ball
		// appears at an X one less than hachan's, on the same Y.
		FieldCharacter ball = Character(CharacterName.Dragonball2, hachan.TileX - 1, hachan.TileY, Direction.Down, -1);
		yield return Dialogue("goku3-9", goku, Face.ConfuseL, false, false, new string[0]);
		yield return Dialogue("hachi3-7", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("soncho0-1", soncho, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("hachi3-8", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("soncho0-2", soncho, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("hachi3-9", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("goku3-10", goku, Face.NormalL, false, false, new string[0]);
		yield return Dialogue("hachi3-10", hachan, Face.NormalR, false, false, new string[0]);
		yield return Dialogue("goku3-11", goku, Face.NormalL, false, false, new string[0]);
		// These waits and repeated s_decide sounds between goku's lines are timed pauses with no
		// characters moving.
		yield return Wait(1f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(1f);
		yield return Dialogue("goku3-12", goku, Face.ConfuseL, false, false, new string[0]);
		yield return Wait(1f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(1f);
		yield return Dialogue("goku3-13", goku, Face.NormalL, false, false, new string[0]);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		// This Dialogue overload takes no speaker. It runs after a yielded fade-out, so the
		// epilogue plays over the faded screen.
		yield return Dialogue("epilogue", false, false, new string[0]);
		// The ball is removed only after the epilogue ends and just before ClearStage, so it stays
		// on the field for the whole closing exchange.
		ball.RemoveSelf();
		yield return ClearStage();
	}
}
