/*
 * Scripts one stage-3 field map: Event0 rebuilds the map from the saved stage3 flags, and the
 * other EventN coroutines run the cutscenes, boss fights, encounter switches, rock breaking and a
 * treasure chest. Progress is kept in stage3 flags: Event9 sets arrival, Event10 sets field_uron1,
 * Event1 to Event3 set field_enemy0 to field_enemy2, and each is followed by SaveData.Write(true).
 * Event0 reads arrival and field_uron1 to pick which uron character to spawn, and Event12 runs
 * only once Event10 has set field_uron1, then clears the stage. The uron field carries the
 * character spawned by Event0 or Event9 into Event10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cydetec;

public class s3_field : FieldScript {
    /// <summary>
    /// Shared across events: Event0 or Event9 spawns it and Event10 replaces it twice. It stays
    /// null when Event0 runs with arrival false.
    /// </summary>
    FieldCharacter uron;
	FieldCharacter treasure3_1;

	public IEnumerator Event0() { // 开始事件
		// The chest is spawned with 63 as its last argument, the same number as Event63, which
		// opens treasure 34. When that treasure no longer exists, the chest is shown open.
		treasure3_1 = Character(CharacterName.Takarabako, 63, Direction.Down, 63);
	    if (!global.ExistsTreasure(34)) {
	        treasure3_1.SetSpecialAnimation("open", 1);
	    }

		// Each of the eight rock slots 0 to 7 is spawned only while stage3 still reports it. Slot
		// n is created with last argument 34+n, matching Event34 to Event41, which each call
		// DestroyRock(n).
		if (stage3.ExistsRock(0)) {
			Character(CharacterName.Rock, 8, Direction.Down, 34);
		}
		if (stage3.ExistsRock(1)) {
			Character(CharacterName.Rock, 9, Direction.Down, 35);
		}
		if (stage3.ExistsRock(2)) {
			Character(CharacterName.Rock, 10, Direction.Down, 36);
		}
		if (stage3.ExistsRock(3)) {
			Character(CharacterName.Rock, 11, Direction.Down, 37);
		}
		if (stage3.ExistsRock(4)) {
			Character(CharacterName.Rock, 12, Direction.Down, 38);
		}
		if (stage3.ExistsRock(5)) {
			Character(CharacterName.Rock, 13, Direction.Down, 39);
		}
		if (stage3.ExistsRock(6)) {
			Character(CharacterName.Rock, 14, Direction.Down, 40);
		}
		if (stage3.ExistsRock(7)) {
			Character(CharacterName.Rock, 15, Direction.Down, 41);
		}

		// arrival without field_uron1 gives Uron_usi at the spot Event9 uses; field_uron1 gives
		// Uron at the spot Event10 leaves it. With neither flag, uron stays null.
		if (stage3.arrival && !stage3.field_uron1) {
			uron = Character(CharacterName.Uron_usi, 4, Direction.Right, 10);
		} else if (stage3.field_uron1) {
			uron = Character(CharacterName.Uron, 6, Direction.Right, 12);
		}

		// Random encounters start enabled on every entry, with the same call as Event7.
		FieldEncount.Set("stage03_field01", 1);
	    SaveData.Write(true);
		yield break;
	}
	public IEnumerator Event1() { // ボス石像1
		// The flag is checked before the battle and set only after WaitScreenFade returns, so the
		// statue fight repeats until this sequence finishes. Event2 and Event3 follow the same
		// pattern with their own flags.
		if (!stage3.field_enemy0) {
			yield return SystemDialogue("battle0");
			yield return Encount("stage03_field01_sboss_01" , "j_battle", true);
			yield return WaitScreenFade();
			stage3.field_enemy0 = true;
		    SaveData.Write(true);
		}
	}
	public IEnumerator Event2() { // ボス石像2
		if (!stage3.field_enemy1) {
			yield return SystemDialogue("battle0");
			yield return Encount("stage03_field01_sboss_02" , "j_battle", true);
			yield return WaitScreenFade();
			stage3.field_enemy1 = true;
		    SaveData.Write(true);
		}
	}
	public IEnumerator Event3() { // ボス石像3
		if (!stage3.field_enemy2) {
			yield return SystemDialogue("battle0");
			yield return Encount("stage03_field01_sboss_03" , "j_battle", true);

		    // goku and bulma are placed before waiting on the screen fade, so they are already in
		    // position when the scene is shown.
		    goku.SetTilePosition(64, Direction.Right);
		    FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX + 2, goku.TileY, Direction.Left);

		    yield return WaitScreenFade();
		    yield return Wait(1f);

		    yield return Dialogue("event3-0", goku, Face.NormalL);
		    yield return Dialogue("event3-1", bulma, Face.NormalR);
		    yield return Dialogue("event3-2", goku, Face.NormalL);
		    yield return Wait(0.5f);

		    // The camera pans to tile (39, 14) over 3 seconds, then returns to goku over 2
		    // seconds.
		    yield return SetCamera(39, 14, 3f);
		    yield return Wait(2f);

		    yield return SetCamera(goku.TileX, goku.TileY, 2f);
		    yield return Wait(1f);

		    yield return Dialogue("event3-3", bulma, Face.NormalR);
		    yield return Wait(0.5f);

		    yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		    bulma.RemoveSelf();
		    yield return SetCamera(goku, 0f);
		    yield return Effect.FadeIn(0.5f, 0.5f);

			stage3.field_enemy2 = true;
		    SaveData.Write(true);
		}
	}
	
	public IEnumerator Event5() { // 次のマップ
		yield return Next("s3_field0", 2);
	}
	/// <summary>
	/// Event7 and Event8 switch random encounters on and off.
	/// </summary>
	public IEnumerator Event7() { // 雑魚敵戦闘あり
		FieldEncount.Set("stage03_field01", 1);
		yield break;
	}
	public IEnumerator Event8() { // 雑魚敵戦闘なし
		FieldEncount.Clear();
		yield break;
	}

	public IEnumerator Event9() { // ブルマ会話
		// Three cases: after arrival but before the uron fight, Bulma speaks one line and goku
		// steps back one tile; before arrival the full intro plays; once field_uron1 is set
		// nothing happens.
		if (!stage3.field_uron1 && stage3.arrival) {
			yield return Wait(0.5f);
			// Bulma is created at (0, 0) only to be the speaker and is removed straight after the
			// line.
			FieldCharacter bulma = Character(CharacterName.Bulma, 0, 0, Direction.Left);
			yield return Dialogue("event9-26", bulma, Face.NormalR);

			bulma.RemoveSelf();
			yield return goku.Move(goku.TileX, goku.TileY - 1, 0.2f);
		} else if (!stage3.arrival) {
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(1, Direction.Right);
			FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX + 2, goku.TileY, Direction.Left);
			yield return SetCamera(goku.TileX + 1, goku.TileY, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);

			yield return Dialogue("event9-0", bulma, Face.NormalR);
			yield return Dialogue("event9-1", goku, Face.AngryL);
			yield return Dialogue("event9-2", bulma, Face.NormalR);
			yield return Dialogue("event9-3", goku, Face.AngryL);
			yield return Dialogue("event9-4", bulma, Face.NormalR);
		    yield return Wait(0.5f);

			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(2, Direction.Up);
			bulma.SetTilePosition(goku.TileX + 2, goku.TileY, Direction.Left);
			yield return SetCamera(goku.TileX, goku.TileY, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Wait(0.5f);

			yield return Dialogue("event9-5", goku, Face.NormalL);
			yield return Dialogue("event9-6", bulma, Face.NormalR);
			yield return Dialogue("event9-7", goku, Face.NormalL);
			// PositionMove is given the walk animation by hand, and the idle animation is set back
			// once goku has moved 2 tiles down over 2 seconds.
			goku.SetAnimation(goku.Data.GetMoveAnim(Direction.Up));
			yield return goku.PositionMove(goku.TileX, goku.TileY + 2, 2f);
			goku.SetAnimation(goku.Data.GetStayAnim(Direction.Up));
		    yield return Wait(0.5f);

			// The quick 0.1-second move back up, together with the boxing sound, forms the punch.
			yield return goku.Move(goku.TileX, goku.TileY - 2, 0.1f);
			yield return SoundPlayer.PlaySE("Sounds/se/s_boxing");
		    yield return Wait(0.5f);

			yield return Dialogue("event9-8", bulma, Face.NormalR);
			yield return Dialogue("event9-9", goku, Face.LaughL);
		    yield return Wait(0.5f);

		    // Neither the sound nor the vibration is awaited, so the screen shakes while the next
		    // line is shown.
		    SoundPlayer.PlaySE("Sounds/se/s_boxing");
		    Parallel(Effect.Vibrate(0.05f, 0.5f));
		    yield return Dialogue("event9-10", CharacterName.Sontyou);
			yield return Dialogue("event9-11", goku, Face.AngryL);
		    yield return Dialogue("event9-12", CharacterName.Sontyou);
			yield return Dialogue("event9-13", goku, Face.AngryL);
		    yield return Dialogue("event9-14", CharacterName.Sontyou);
			yield return Dialogue("event9-15", goku, Face.NormalL);

		    yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		    goku.SetTilePosition(3, Direction.Left);
		    bulma.SetTilePosition(goku.TileX, goku.TileY + 2, Direction.Left);
		    FieldCharacter soncho = Character(CharacterName.Sontyou, goku.TileX - 2, goku.TileY + 1, Direction.Right);
		    yield return SetCamera(goku.TileX - 1, goku.TileY + 1, 0f);
		    yield return Effect.FadeIn(0.5f, 0.5f);

		    yield return Dialogue("event9-16", soncho);
		    yield return Dialogue("event9-17", goku, Face.NormalL);
		    yield return Dialogue("event9-18", soncho);
		    yield return Dialogue("event9-19", bulma, Face.NormalR);
		    yield return Wait(0.5f);

            SoundPlayer.PlaySE("Sounds/se/s_select");
		    // The ball appears one tile left of Bulma and is removed after event9-20.
		    FieldCharacter ball1 =  Character(CharacterName.Dragonball4, bulma.TileX - 1, bulma.TileY, Direction.Down);
		    yield return Wait(0.5f);
		    yield return Dialogue("event9-20", soncho);
		    ball1.RemoveSelf();
		    yield return Dialogue("event9-21", bulma, Face.NormalR);
		    yield return Dialogue("event9-22", soncho);
            SoundPlayer.PlaySE("Sounds/se/s_burst");
		    yield return Effect.Vibrate(0.05f, 0.5f);

		    yield return Dialogue("event9-23", goku, Face.NormalL);
		    yield return Dialogue("event9-24", soncho);
		    yield return Dialogue("event9-25", goku, Face.LaughL);
		    yield return Wait(0.5f);

		    yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		    bulma.RemoveSelf();
		    soncho.RemoveSelf();
		    // Uron_usi is spawned with the same arguments Event0 uses when arrival is set, so the
		    // map looks the same after a reload.
		    uron = Character(CharacterName.Uron_usi, 4, Direction.Right, 10);
		    yield return SetCamera(goku, 0f);
		    yield return Effect.FadeIn(0.5f, 0.5f);

		    stage3.arrival = true;
		    SaveData.Write(true);
		}
	}
	public IEnumerator Event10() { // うろん1
		// If uron is null here, which happens when arrival was never set, the calls below that
		// read uron will fail.
		if (!stage3.field_uron1) {
			yield return Wait(0.5f);

			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(5, Direction.Left);
			FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX, goku.TileY + 2, Direction.Left);
		    FieldCharacter soncho = Character(CharacterName.Sontyou, goku.TileX + 2, goku.TileY + 1, Direction.Left);
		    yield return SetCamera(goku.TileX - 1, goku.TileY + 1, 0f);
		    yield return Effect.FadeIn(0.5f, 0.5f);
		    yield return Wait(0.5f);

		    // This relies on the uron field set at the end of Event9 or on map entry in Event0;
		    // Event10 never creates it itself.
		    yield return Dialogue("event10-0", uron);
		    yield return Dialogue("event10-1", goku, Face.AngryR);
		    yield return Wait(0.5f);
		    yield return Encount("stage03_field01_boss_02" , "j_boss", true);
		    yield return WaitScreenFade();
		    yield return Wait(0.5f);
		    // The last argument keeps the dialogue open, and CloseDialogue closes it after a
		    // one-second wait.
		    yield return Dialogue("event10-2", uron, Face.None, true);
		    yield return Wait(1f);
		    CloseDialogue();
			// The tile is read before the field is reassigned, and uron_usi keeps the old
			// character so it can still be flashed and removed.
			int tx = uron.TileX;
			int ty = uron.TileY;
			FieldCharacter uron_usi = uron;
			// The old character flashes in parallel, and 0.5 seconds later the new Uron appears on
			// the same tile and flashes too, giving a cross-fade.
			Parallel(Flash(uron_usi, 5));
			yield return Wait(0.5f);
		    uron = Character(CharacterName.Uron, tx, ty, Direction.Right);
		    yield return Flash(uron, 5);
		    // Flash ends with the last fade having taken alpha to 0, so it is reset to make Uron
		    // visible.
		    uron.ColorA = 1f;
		    uron_usi.RemoveSelf();
		    yield return Dialogue("event10-3", goku, Face.NormalR);
		    yield return Dialogue("event10-4", uron, Face.NormalL);
		    yield return Dialogue("event10-5", bulma, Face.NormalR);
		    yield return Dialogue("event10-6", uron, Face.NormalL);
			// Uron hops one tile right, drops 10 tiles and is removed. It is then respawned at the
			// spot Event0 uses when field_uron1 is set.
			yield return uron.PositionMove(uron.TileX + 1, uron.TileY, 0.2f, Easing.OutExpo);
			yield return uron.PositionMove(uron.TileX, uron.TileY + 10, 0.4f, Easing.OutExpo);
		    uron.RemoveSelf();
		    uron = Character(CharacterName.Uron, 6, Direction.Right, 12);
		    yield return Wait(0.5f);
		    yield return Dialogue("event10-7", goku, Face.NormalR);
		    yield return Dialogue("event10-8", bulma, Face.AngryR);
		    yield return Wait(0.5f);

		    yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		    bulma.RemoveSelf();
		    soncho.RemoveSelf();
		    yield return SetCamera(goku, 0f);
		    yield return Effect.FadeIn(0.5f, 0.5f);

		    stage3.field_uron1 = true;
		    SaveData.Write(true);
		}
	}

	public IEnumerator Event11() { // ブルマ会話(戻る方向)
		// As in Event9, Bulma is created at (0, 0) only as the speaker. goku is then pushed one
		// tile right, the opposite way to Event9's push.
		FieldCharacter bulma = Character(CharacterName.Bulma, 0, 0, Direction.Left);
		yield return Dialogue("event11-0",	bulma, Face.NormalR);
		bulma.RemoveSelf();
		yield return goku.Move(goku.TileX + 1, goku.TileY, 0.2f);
	}

	public IEnumerator Event12() { // うろん会話2
		if (stage3.field_uron1) {
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		    goku.SetTilePosition(7, Direction.Left);
		    FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX, goku.TileY + 2, Direction.Left);
		    // This local hides the class field, so the Uron moved here is a new character, not the
		    // one held by the field.
		    FieldCharacter uron = Character(CharacterName.Uron, 0, 0, Direction.Left);
		    yield return SetCamera(goku.TileX - 1, goku.TileY + 1, 0f);
		    yield return Effect.FadeIn(0.5f, 0.5f);

		    yield return Dialogue("event12-17",	uron, Face.NormalL);
		    yield return Dialogue("event12-0", goku, Face.NormalR);
		    yield return Dialogue("event12-1", uron, Face.NormalL);

		    yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		    goku.SetTilePosition(3, Direction.Left);
		    bulma.SetTilePosition(goku.TileX, goku.TileY + 2, Direction.Left);
		    uron.SetTilePosition(goku.TileX - 1, goku.TileY + 1, Direction.Left);
		    // The scene is reset to tile 3, the place Event9 uses, with Sontyou three tiles left
		    // of goku and Uron between them.
		    FieldCharacter soncho = Character(CharacterName.Sontyou, goku.TileX - 3, goku.TileY + 1, Direction.Right);
		    yield return SetCamera(goku.TileX - 1, goku.TileY + 1, 0f);
		    yield return Effect.FadeIn(0.5f, 0.5f);

		    yield return Dialogue("event12-2", goku, Face.NormalR);
		    yield return Dialogue("event12-3", uron, Face.NormalL);
		    yield return Dialogue("event12-4", soncho);
            SoundPlayer.PlaySE("Sounds/se/s_decide");
		    FieldCharacter ball =  Character(CharacterName.Dragonball6, soncho.TileX + 1, soncho.TileY, Direction.Down);
		    yield return Wait(0.5f);
		    yield return Dialogue("event12-5", bulma, Face.NormalR);
		    yield return Dialogue("event12-6", goku, Face.LaughR);
		    ball.RemoveSelf();
		    uron.Dir = Direction.Right;
		    yield return Wait(0.5f);
		    yield return Dialogue("event12-7", uron, Face.NormalL);
		    yield return Dialogue("event12-8", bulma, Face.NormalR);
		    yield return Dialogue("event12-9", uron, Face.NormalL);
		    yield return Dialogue("event12-10", goku, Face.NormalR);
		    yield return Dialogue("event12-11", uron, Face.NormalL);
		    yield return Dialogue("event12-12", bulma, Face.NormalR);
		    yield return Dialogue("event12-13", uron, Face.NormalL);
		    yield return Dialogue("event12-14", bulma, Face.NormalR);
		    yield return Wait(1f);
		    yield return Dialogue("event12-15", uron, Face.NormalL);
		    yield return Wait(1f);
		    yield return Dialogue("event12-16");

			// ClearStage runs only inside the field_uron1 branch, so the stage cannot be cleared
			// before Event10 has finished.
			yield return ClearStage();
		}
	}

	IEnumerator Flash(FieldCharacter character, int number) {
		// number is captured by the lambda and drops only when a tween's callback runs, so the
		// loop counts finished fades rather than passes. Each pass sets alpha to 1, tweens it to 0
		// with 0.2 as the time value, then waits 0.25 seconds.
		while (number > 0) {
			character.ColorA = 1f;
			character.To(o => {number--;}, Easing.OutExpo, "time", 0.2f, "alpha", 0);
			yield return Wait(0.25f);
		}
	}

	public IEnumerator Event34() { // ボルダー1
		yield return DestroyRock(0);
	}
	public IEnumerator Event35() { // ボルダー2
		yield return DestroyRock(1);
	}
	public IEnumerator Event36() { // ボルダー3
		yield return DestroyRock(2);
	}
	public IEnumerator Event37() { // ボルダー4
		yield return DestroyRock(3);
	}
	public IEnumerator Event38() { // ボルダー5
		yield return DestroyRock(4);
	}
	public IEnumerator Event39() { // ボルダー6
		yield return DestroyRock(5);
	}
	public IEnumerator Event40() { // ボルダー7
		yield return DestroyRock(6);
	}
	public IEnumerator Event41() { // ボルダー8
		yield return DestroyRock(7);
	}
	protected override ItemName GetRockItem() {
		// r picks the item by range: 2 to 11 gives Recovercapsule, 12 to 26 Mp_simple_0, and 27 to
		// 51 Hp_simple_0. For example, r = 20 fails the first three tests and returns Mp_simple_0;
		// any other value returns None.
		int r = Cydetec.Random.GetIntAbs(100);
		var item = ItemName.None;
		if (r < 1) {
		} else if (r < 2) {
		} else if (r < 12) {
			item = ItemName.Recovercapsule;
		} else if (r < 27) {
			item = ItemName.Mp_simple_0;
		} else if (r < 52) {
			item = ItemName.Hp_simple_0;
		}
		return item;
	}

	public IEnumerator Event63() { // エピソード開始宝箱
	    // Opening treasure 34 is what makes ExistsTreasure(34) false, so the next Event0 shows
	    // this chest open.
	    yield return OpenTreasure(34, ItemName.Dress);
	}
}
