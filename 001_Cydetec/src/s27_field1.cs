/*
 * Runs the stage's last field: entering it saves the game, Event1 sends the player back to
 * s27_field0 at 12, and Event2 plays the arrival scene, the boss battle and ClearStage in one
 * sequence.
 */
using Cydetec;
using System.Collections;
using UnityEngine;

public class s27_field1 : FieldScript {
	/// <summary>
	/// 初期化時
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event0() {
		SaveData.Write();
		yield break;
	}
	/// <summary>
	/// ワープ帰還
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event1() {
		yield return Next("s27_field0", 12, Direction.None);
	}
	/// <summary>
	/// スライム戦
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event2() {
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		goku.SetTilePosition(2, Direction.Left);
		var yajirobe = Character(CharacterName.Yajirobe, 3, Direction.Left);
		yield return SetCameraPoint( 7, 0f );
		yield return Effect.FadeIn( 0.5f, 0.5f );
		yield return Wait(0.5f);
		yield return Dialogue("goku0-0", goku, Face.NormalL);
		yield return Dialogue("yajirobe0-0", yajirobe, Face.NormalL);
		// The ship is spawned after the first exchange at double scale, Z 200 and no shadow. It
		// glides to position 5 over 3 seconds after the camera pans to point 8.
		FieldCharacter ship = Character(CharacterName.Piccolo_ship, 4, Direction.Right);
		ship.ScaleX = 2f;
		ship.ScaleY = 2f;
		ship.Z = 200f;
		ship.Shadow = false;
		yield return SetCameraPoint( 8, 1f);
		SoundPlayer.PlayBGM("Sounds/bgm/b_castle");
		yield return ship.PositionMove(5, 3f, Easing.Linear);
		// Pirafu and Piccolo_old speak by name; the on-field piccolo is spawned only after the
		// camera pans back.
		yield return Dialogue("pirafu0-0", CharacterName.Pirafu, Face.NormalL);
		yield return Dialogue("piccolo0-0", CharacterName.Piccolo_old, Face.NormalL);
		yield return SetCameraPoint( 7, 1f);
		FieldCharacter piccolo = Character(CharacterName.Piccolo_old, 5, Direction.Right);
		piccolo.Shadow = false;
		// piccolo moves from 5 to 6 without a shadow. A smoke puff at his tile lasts 0.3 seconds,
		// then his shadow is restored as the puff is removed.
		yield return piccolo.PositionMove(6, 0.5f, Easing.Linear);
		SoundPlayer.PlaySE("Sounds/se/s_boxing");
		FieldCharacter smoke = Character(CharacterName.Kemuri, piccolo.TileX, piccolo.TileY, Direction.Down);
		yield return Wait(0.3f);
		piccolo.Shadow = true;
		smoke.RemoveSelf();
		yield return Wait(1f);
		yield return Dialogue("goku0-1", goku, Face.AngryR);
		yield return Dialogue("piccolo0-1", piccolo, Face.NormalL );
		yield return Dialogue("goku0-2", goku, Face.AngryR);
		yield return Encount("stage27_field01_boss_02", "j_boss");
		// goku's fallen pose, the hidden shadow and yajirobe's removal are all set right after the
		// battle, before WaitScreenFade.
		goku.SetSpecialAnimation("taore_left", 0);
		yajirobe.RemoveSelf();
		goku.Shadow = false;
		yield return WaitScreenFade();
		yield return Dialogue("piccolo0-2", piccolo, Face.NormalL);
		yield return Wait(0.5f);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return Wait(0.5f);
		yield return Dialogue("narration0-0");
		yield return Wait(0.5f);
		yield return ClearStage();
	}
}
