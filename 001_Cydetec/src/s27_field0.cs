/*
 * Drives the first field of stage 27. Event0 sets the music, random encounters and the field's
 * characters; the other events handle two story battles, clearing the ivy, a merchant, a treasure
 * chest and the exit to s27_field1. Progress lives in the stage27 flags (init, battle0, battle1,
 * removeivy) and in global treasure and adventure records. Each flagged event checks its flag
 * first, then sets it and calls SaveData.Write at the end, so finished scenes are skipped later.
 * The ivy is created in Event0 and kept in fields so Event20 can remove it, and removing it makes
 * Event23's shop available.
 */
using Cydetec;
using System.Collections;
using UnityEngine;

public class s27_field0 : FieldScript {
	/// <summary>
	/// Assigned by Event0 only while stage27.removeivy is false; Event20 flashes and removes both.
	/// </summary>
	private FieldCharacter ivy1;
	private FieldCharacter ivy2;
	private FieldCharacter treasure27_0;

	/// <summary>
	/// 初期化時
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event0() {
		SoundPlayer.PlayBGM("Sounds/bgm/b_field");
		FieldEncount.Set("stage27_field01", 1);
		// ギミック用透明キャラ
		Character(CharacterName.Invisible, 28, 24, Direction.Down);
		// 宝箱
		treasure27_0 = Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		// Treasure id 24 is the one Event40 opens. Once it no longer exists, the chest is shown
		// already open on every later visit.
		if (!@global.ExistsTreasure(24)) {
			// 取得済宝箱を開けておく
			treasure27_0.SetSpecialAnimation("open", 1);
		}
		// 行商人
		Character(CharacterName.Gyousyounin, 23, Direction.Left, 23);

		// ツタ
		if (!stage27.removeivy) {
			// The last argument, 20, matches Event20, which cuts this ivy, just as 23 and 40 match
			// the merchant and chest events.
			ivy1 = Character(CharacterName.Tuta, 20, Direction.Right, 20);
			ivy2 = Character(CharacterName.Tuta, 21, Direction.Right, 20);
		}

		// initフラグがfalse(初めてここに来た)場合のみ会話
		if (!stage27.init) {
			// First-arrival intro: a zero-length fade-out starts with the screen covered. yajirobe
			// is spawned for one exchange, and the camera returns to goku behind a fade before
			// init is set.
			yield return Effect.FadeOut(0,0,0,1,0);
			yield return Wait(1f);
			yield return Dialogue("narration0-0");
			goku.Dir = Direction.Right;
			var yajirobe = Character(CharacterName.Yajirobe, 2, Direction.Left);
			yield return SetCameraPoint(3);
			yield return Wait(1f);
			yield return Effect.Eyecatch(4.1f);
			yield return Effect.FadeIn(0,0);
			yield return Wait(2f);
			yield return Dialogue("yajirobe1-0", yajirobe, Face.NormalR);
			yield return Dialogue("goku1-0", goku, Face.NormalL);
			yield return Wait(0.5f);
			yield return Effect.FadeOut(0,0,0,1,0.5f);
			yield return SetCamera(goku);
			yajirobe.RemoveSelf();
			yield return Effect.FadeIn(0.5f, 0.5f);
			stage27.init = true;
		}
		// Saved on every entry, whether or not the intro ran.
		SaveData.Write();
	}
	/// <summary>
	/// 悟空初戦前
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event1() {
		// 会話
		if (!stage27.battle0) {
			// The battle is fought once; afterwards the exchange plays and battle0 is set and
			// saved, so later runs of this event do nothing. Yajirobe is named directly here
			// because no character is spawned for him.
			yield return Encount("stage27_field01_sboss_01", "j_battle");
			yield return WaitScreenFade();
			yield return Dialogue("yajirobe2-0", CharacterName.Yajirobe, Face.NormalR);
			yield return Dialogue("goku2-0", goku, Face.NormalL);
			stage27.battle0 = true;
			SaveData.Write();
		}
	}
	/// <summary>
	/// コカトリス戦前
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event2() {
		// 会話
		if (!stage27.battle1) {
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(8, Direction.Left);
			var yajirobe = Character(CharacterName.Yajirobe, 9, Direction.Left);
			var tanbarin = Character(CharacterName.Tanbarin, 10, Direction.Right);
			yield return SetCameraPoint( 11, 0f );
			yield return Effect.FadeIn( 0.5f, 0.5f );
			yield return Dialogue("yajirobe3-0", yajirobe, Face.NormalR);
			yield return Dialogue("tanbarin3-0", tanbarin, Face.NormalL);
			yield return Dialogue("goku3-0", goku, Face.AngryR);
			yield return Dialogue("yajirobe3-1", yajirobe, Face.NormalR);
			yield return Dialogue("tanbarin3-1", tanbarin, Face.NormalL);
			yield return Dialogue("goku3-1", goku, Face.AngryR);
			yield return Encount("stage27_field01_boss_01", "j_boss");
			yield return WaitScreenFade();
			yield return Dialogue("goku3-2", goku, Face.AngryR);
			// The charge pose and sound go between the post-battle lines, and the attack pose
			// follows only after tanbarin has stepped one tile diagonally.
			goku.SetSpecialAnimation("tame", 0);
			SoundPlayer.PlaySE("Sounds/se/s_kame1");
			yield return Dialogue("goku3-3", goku, Face.AngryR);
			yield return Dialogue("tanbarin3-2", tanbarin, Face.NormalL);
			tanbarin.Dir = Direction.Left;
			yield return Wait(0.5f);
			tanbarin.Shadow = false;
			yield return tanbarin.PositionMove(tanbarin.TileX - 1, tanbarin.TileY - 1, 0.15f, Easing.Linear);
			SoundPlayer.PlaySE("Sounds/se/s_kame2");
			// ScaleX -1 mirrors goku for the attack animation. It is set back to 1 after the fade,
			// before he is turned left.
			goku.ScaleX = -1f;
			goku.SetSpecialAnimation("tame_kamehame1", 1);
			// The flash and the 1.5-second drift two tiles left run alongside the held dialogue
			// line and the 0.8-second fade-out.
			Parallel(tanbarin.Flash(3));
			Parallel(tanbarin.PositionMove(tanbarin.TileX - 2, tanbarin.TileY, 1.5f, Easing.Linear));
			yield return Dialogue("goku3-4", goku, Face.AngryR, remain:true);
			yield return Effect.FadeOut(1f,1f,1f,1f,0.8f);
			yield return Wait(1f);
			CloseDialogue();
			tanbarin.RemoveSelf();
			goku.ScaleX = 1f;
			goku.Dir = Direction.Left;
			yield return Effect.FadeIn(0.8f, 0.5f);
			yield return Wait(2f);
			yield return Dialogue("yajirobe3-2", yajirobe, Face.NormalR);
			yield return Dialogue("goku3-5", goku, Face.ConfuseL);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			yajirobe.RemoveSelf();
			yield return SetCamera(goku);
			yield return Effect.FadeIn(0.5f, 0.5f);
			// Same one-time reward pattern as the other stage, keyed by adventure[39].
			if( Party.ActiveCount == 1 && !global.adventure[ 39 ] ) {
				global.adventure[ 39 ] = true;
				global.num_adventure++;
				Achievement.Unlock( global.num_adventure, "goku" );
			}
			stage27.battle1 = true;
			SaveData.Write();
		}
	}
	/// <summary>
	/// コカトリス戦後
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event3() {
		// Exit to s27_field1 at 1; that field's Event1 returns here at 12.
		yield return Next("s27_field1", 1);
	}

	/// <summary>
	/// ツタ処理
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event20() {
		// goku first walks toward Target, and the ivy is cut only if he ends within one column of
		// it and goku.TileY minus Target.TileY is at most 1. For example, goku at (6, 9) with
		// Target at (5, 7) gives a row difference of 2, so the event exits and the ivy stays.
		yield return goku.MoveTarget(Target, 0.2f);
		if (Mathf.Abs(goku.TileX - Target.TileX) > 1 
			|| goku.TileY - Target.TileY > 1) {
			yield break;
		}
		SoundPlayer.PlaySE("Sounds/se/s_snpower");
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_sword");
		yield return Effect.Flash(1f, 1f, 1f, 0.05f, 1);
		yield return Wait(0.3f);
		SoundPlayer.PlaySE("Sounds/se/s_sword");
		yield return Effect.Flash(1f, 1f, 1f, 0.05f, 1);
		yield return Wait(0.5f);
		// ivy1 flashes in parallel while the yield waits on ivy2's flash, then both are removed.
		// Saving removeivy stops Event0 from creating them again and opens Event23's shop.
		Parallel(ivy1.Flash(2));
		yield return ivy2.Flash(2);
		ivy1.RemoveSelf();
		ivy2.RemoveSelf();
		stage27.removeivy = true;
		SaveData.Write();
	}

	/// <summary>
	/// 行商人
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event23() {
		// Until the ivy is cleared, the merchant event does nothing.
		if (stage27.removeivy) {
			yield return Dialogue("hostage0", CharacterName.Gyousyounin);
			yield return Shop(
				ItemName.Hp_simple_2,
				ItemName.Hp_all_2,
				ItemName.Mp_simple_2,
				ItemName.Recovercapsule,
				ItemName.Flashcapsule,
				ItemName.Sleepcapsule,
				ItemName.Groggycapsule,
				ItemName.Bigbomb,
				ItemName.Kamehamecapsule_2
			);
		}
	}
	/// <summary>
	/// 宝箱
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator Event40() {
		yield return OpenTreasure(24, ItemName.Katana);

	}
}
