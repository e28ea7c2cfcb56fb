/*
 * Scripts one stage's closing sequence as Unity coroutines on a FieldScript: Event0 does nothing,
 * Event1 plays the whole cutscene and boss battle, and Event2 warps back to s26_field0 at position
 * 2. Event1 runs strictly in order, because each yield return waits for a fade, dialogue line,
 * camera move or battle to finish before the next step starts. Only the Parallel call lets a
 * movement overlap what follows it. Characters are spawned at numbered positions, removed with
 * RemoveSelf once a scene cut hides them, and the sequence ends in ClearStage.
 */
using Cydetec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s26_field1 : FieldScript {
	// 初期化時
	public IEnumerator Event0() {
		yield break;
	}
	// シンバル戦開始
	public IEnumerator Event1() {
		yield return Dialogue( "goku0-0", goku, Face.NormalL );
		// Each scene cut uses the same order: fade out, reposition characters and camera while the
		// screen is covered, then fade in, so the rearranging is never seen.
		yield return Effect.FadeOut( 0f, 0f, 0f, 1f, 0.5f );
		goku.SetTilePosition( 1, Direction.Left );
		var yajirobe = Character( CharacterName.Yajirobe, 2, Direction.Left );
		var sinbaru = Character( CharacterName.Sinbaru, 3, Direction.Right );
		yield return SetCameraPoint( 4, 0f );
		yield return Effect.FadeIn( 0.5f, 0.5f );
		yield return Wait( 0.5f );
		yield return Dialogue( "sinbaru0-0", sinbaru, Face.NormalL );
		yield return Dialogue( "yajirobe0-0", yajirobe, Face.NormalR );
		yield return Dialogue( "sinbaru0-1", sinbaru, Face.NormalL );
		yield return Dialogue( "goku0-1", goku, Face.AngryR );
		yield return Dialogue( "yajirobe0-1", yajirobe, Face.NormalR );
		yield return Dialogue( "sinbaru0-2", sinbaru, Face.NormalL );
		yield return Dialogue( "yajirobe0-2", yajirobe, Face.NormalR );
		// Encount runs the battle and the script resumes only after it returns. sinbaru is removed
		// at once, before WaitScreenFade holds for the screen transition back.
		yield return Encount( "stage26_boss_02_sinbaru", "j_boss" );
		sinbaru.RemoveSelf();
		yield return WaitScreenFade();
		// One-time reward guarded by adventure[38], so clearing the stage again counts nothing.
		// With exactly one active party member and the flag unset, the flag is set, num_adventure
		// goes up by one (say 4 to 5), and that new count is passed to Achievement.Unlock.
		if( Party.ActiveCount == 1 && !global.adventure[ 38 ] ) {
			global.adventure[ 38 ] = true;
			global.num_adventure++;
			Achievement.Unlock( global.num_adventure, "goku" );
		}
		yield return Wait( 0.5f );
		yield return Dialogue( "yajirobe0-3", yajirobe, Face.NormalR );
		yield return Effect.FadeOut( 0f, 0f, 0f, 1f, 0.5f );
		yield return Wait( 0.5f );
		// Three rounds follow, each made of two sound-and-flash pairs and then one narration line.
		SoundPlayer.PlaySE( "Sounds/se/s_evade" );
		yield return Effect.Flash( 1f, 0.8f, 0.4f, 0.05f, 1 );
		SoundPlayer.PlaySE( "Sounds/se/s_evade" );
		yield return Effect.Flash( 1f, 0.8f, 0.4f, 0.05f, 1 );
		// remain:true keeps the box up after Dialogue returns, so the short wait and CloseDialogue
		// decide when it goes, just before the next flash round.
		yield return Dialogue( "narration0-1", remain:true );
		yield return Wait( 0.1f );
		CloseDialogue();
		SoundPlayer.PlaySE( "Sounds/se/s_evade" );
		yield return Effect.Flash( 1f, 0.8f, 0.4f, 0.05f, 1 );
		SoundPlayer.PlaySE( "Sounds/se/s_evade" );
		yield return Effect.Flash( 1f, 0.8f, 0.4f, 0.05f, 1 );
		yield return Dialogue( "narration0-2", remain:true );
		yield return Wait( 0.1f );
		CloseDialogue();
		SoundPlayer.PlaySE( "Sounds/se/s_evade" );
		yield return Effect.Flash( 1f, 0.8f, 0.4f, 0.05f, 1 );
		SoundPlayer.PlaySE( "Sounds/se/s_evade" );
		yield return Effect.Flash( 1f, 0.8f, 0.4f, 0.05f, 1 );
		yield return Dialogue( "narration0-3", remain:true );
		yield return Wait( 0.1f );
		CloseDialogue();
		yield return Effect.FadeIn( 0.5f, 0.5f );
		yield return Dialogue( "yajirobe0-4", yajirobe, Face.NormalR );
		yield return Dialogue( "goku0-2", goku, Face.NormalR );
		yield return Dialogue( "yajirobe0-5", yajirobe, Face.NormalR );
		yield return Wait( 0.5f );
		yield return Effect.FadeOut( 0f, 0f, 0f, 1f, 0.5f );
		yajirobe.RemoveSelf();
		// New scene at another camera point with its own music. These five characters appear for
		// one line only and are all removed at the next cut.
		var piccolo = Character( CharacterName.Piccolo_sit, 5, Direction.Right );
		var piano = Character( CharacterName.Piano, 6, Direction.Right );
		var pirafu = Character( CharacterName.Pirafu, 7, Direction.Left );
		var mai = Character( CharacterName.Mai, 8, Direction.Left );
		var shu = Character( CharacterName.Syu, 9, Direction.Left );
		yield return SetCameraPoint( 10, 0f );
		SoundPlayer.PlayBGM( "Sounds/bgm/b_castle" );
		yield return Effect.FadeIn( 0.5f, 0.5f );
		yield return Wait( 0.5f );
		yield return Dialogue( "piccolo1-0", piccolo, Face.NormalL );
		yield return Effect.FadeOut( 0f, 0f, 0f, 1f, 0.5f );
		piccolo.RemoveSelf();
		piano.RemoveSelf();
		pirafu.RemoveSelf();
		mai.RemoveSelf();
		shu.RemoveSelf();
		var tanbarin = Character( CharacterName.Tanbarin, 11, Direction.Left );
		var cloud = Character( CharacterName.Cloud, 11, Direction.Down );
		// tanbarin and cloud share position 11. tanbarin's Z is set one above the cloud's so their
		// depths differ, and its shadow is turned off.
		tanbarin.Z = cloud.Z + 1f;
		tanbarin.Shadow = false;
		yield return SetCameraPoint( 11, 0f );
		yield return Effect.FadeIn( 0.5f, 0.5f );
		yield return Wait( 0.5f );
		yield return Dialogue( "piccolo2-0", piccolo, Face.NormalL );
		yield return Dialogue( "tanbarin2-0", tanbarin, Face.NormalR );
		yield return Dialogue( "piccolo2-1", piccolo, Face.NormalL );
		yield return Dialogue( "tanbarin2-1", tanbarin, Face.NormalR );
		yield return Dialogue( "piccolo2-2", piccolo, Face.NormalL );
		yield return Dialogue( "tanbarin2-2", tanbarin, Face.NormalR );
		yield return Wait( 0.5f );
		// Departure path: a tilt of -10, then moves whose offsets are read from TileX and TileY at
		// the moment each call is made. Each step is therefore relative to where tanbarin stands
		// at that point, and tanbarin turns right before the third move.
		tanbarin.RotateZ = -10f;
		yield return tanbarin.PositionMove( tanbarin.TileX - 2, tanbarin.TileY, 0.2f, Easing.Linear );
		yield return tanbarin.PositionMove( tanbarin.TileX - 1, tanbarin.TileY - 1, 0.15f, Easing.Linear );
		tanbarin.Dir = Direction.Right;
		yield return tanbarin.PositionMove( tanbarin.TileX + 1, tanbarin.TileY - 1, 0.15f, Easing.Linear );
		// Not yielded: the final 0.3-second dash of nine tiles starts together with the 0.5-second
		// fade-out, so tanbarin leaves while the screen darkens.
		Parallel( tanbarin.PositionMove( tanbarin.TileX + 9, tanbarin.TileY - 1, 0.3f, Easing.Linear ) );
		yield return Effect.FadeOut( 0f, 0f, 0f, 1f, 0.5f );
		yield return Wait( 0.5f );
		yield return Dialogue( "narration3-0" );
		yield return Wait( 0.5f );
		yield return ClearStage();
	}
	// ワープ
	public IEnumerator Event2() {
		yield return Next( "s26_field0", 2, Direction.None );
	}
}
