/*
 * Plays one field stage's opening cutscene and then three boss fights in sequence, each as a
 * coroutine on the FieldScript base that yields on fades, waits, dialogue, moves and battles.
 * Event0 builds the opening scene while the screen is covered, restores the stored party and
 * writes save data. Event1 is entered again on each visit: it stores the party, replaces it with
 * Goku alone, raises stage24.fight and runs Fight1, Fight2 or Fight3 by that count. Fight1 and
 * Fight2 end by loading the party and saving, and Fight3 ends with ClearStage. player0 and player1
 * always hold the pair placed by SetCharacter, and shikai is created in Fight1 and reused by the
 * later fights.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cydetec;

public class s24_field0 : FieldScript {

	/// <summary>
	/// Left figure of the current pair, placed by SetCharacter facing right; these fields keep
	/// their values across the event coroutines of this instance.
	/// </summary>
	private FieldCharacter player0;
	/// <summary>
	/// Right figure of the pair, placed by SetCharacter facing left.
	/// </summary>
	private FieldCharacter player1;
	/// <summary>
	/// Assigned only in Fight1; Fight2 toggles it back to Active and Fight3 speaks through it, so
	/// both rely on Fight1 having run first on this instance.
	/// </summary>
	private FieldCharacter shikai;

	/// <summary>
	/// Kept in a field so that Event0 can switch it to its open animation.
	/// </summary>
	private FieldCharacter treasure24_0;

	public IEnumerator Event0 () {
		// イベント0
		
		SoundPlayer.PlayBGM ("Sounds/bgm/b_temple");
		// The screen starts covered with zero duration, so every character below is placed out of
		// sight until the FadeIn further down.
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0f);

		// 宝箱
		treasure24_0 = Character (CharacterName.Takarabako, 40, Direction.Down, 40);
		// ExistsTreasure(46) is false once chest 46 has been taken through Event40, so a chest
		// that was already looted is shown open from the start.
		if (!@global.ExistsTreasure (46)) {
			treasure24_0.SetSpecialAnimation ("open", 1);
		}

		// カメラ
		yield return SetCameraPoint (7, 0.0f);
		yield return Wait (1.0f);
		// Goku stays hidden through the opening talk and is only placed and shown when he walks in
		// later in this event.
		goku.Visible = false;

		yield return Dialogue ("narration0-0");
		
		// The cast are held in locals because they exist only for this first scene and are removed
		// together before the pair scenes begin.
		FieldCharacter yamcha = Character(CharacterName.Yamcha, 1, Direction.Right, -1);
		yamcha.SetSpecialAnimation("tati_right", 0);
		FieldCharacter bulma = Character(CharacterName.Bulma, 2, Direction.Right, -1);
		FieldCharacter kame = Character(CharacterName.Kamesennin, 3, Direction.Left, -1);
		FieldCharacter kuririn = Character(CharacterName.Kuririn, 4, Direction.Left, -1);
		FieldCharacter uketsuke = Character(CharacterName.Hito4, 6, Direction.Right, -1);
		yield return Wait(1);

		yield return Effect.Eyecatch(4.1f);
		yield return Effect.FadeIn(0f,0f);
		yield return Wait(2.0f);

		yield return Dialogue("kuririn0-0", kuririn, Face.NormalR);
		yield return Dialogue("yamcha0-0", yamcha, Face.NormalL);

		yield return Dialogue("kame0-0", kame, Face.NormalR);
		yield return Dialogue("uketsuke0-0", uketsuke, Face.None);

		yield return Dialogue("kame0-1", kame, Face.NormalR);

		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		// Tsuru is added while the screen is covered and removed under a later fade, so she never
		// pops in or out on screen.
		FieldCharacter tsuru = Character (CharacterName.Tsuru, 5, Direction.Left, -1);
		yield return SetCameraPoint (4, 0.0f);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (0.5f);
		yield return Dialogue ("tsuru0-0", tsuru, Face.NormalR);

		kame.Dir = Direction.Right;
		kuririn.Dir = Direction.Right;
		yield return Dialogue ("kame0-2", kame, Face.NormalL);
		yield return Dialogue ("tsuru0-1", tsuru, Face.NormalR);

		yield return Dialogue ("tsuru0-2", tsuru, Face.NormalR);
		yield return Dialogue ("kame0-3", kame, Face.NormalL);
		yield return Dialogue ("tsuru0-3", tsuru, Face.NormalR);

		yield return Dialogue ("kame0-4", kame, Face.NormalL);
		yield return Dialogue ("tsuru0-4", tsuru, Face.NormalR);

		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		// Removed under cover of the fade, with the two listeners turned back to face left before
		// the screen returns.
		tsuru.RemoveSelf ();
		kame.Dir = Direction.Left;
		kuririn.Dir = Direction.Left;
		yield return Effect.FadeIn (0.5f, 0.5f);

		yield return Dialogue ("yamcha0-1", yamcha, Face.NormalL);
		yield return Dialogue ("kame0-5", kame, Face.NormalR);
		yield return Wait (0.5f);

		yield return Dialogue ("goku0-0", goku, Face.NormalR);

		// 悟空が帰ってきた
		goku.SetTilePosition (9, Direction.Left);
		goku.Visible = true;
		yield return goku.Move (5, 0.2f);
		kame.Dir = Direction.Right;
		kuririn.Dir = Direction.Right;

		yield return Wait (0.5f);
		yield return Dialogue ("goku0-1", goku, Face.NormalR);
		yield return Dialogue ("yamcha0-2", yamcha, Face.LaughL);
		yield return Dialogue ("kame0-6", kame, Face.NormalL);
		yield return Dialogue ("narration0-1");

		yield return Dialogue ("kame0-7", kame, Face.NormalL);

		// The opening cast is cleared while the screen is covered, before the camera moves to the
		// pair scenes.
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		yamcha.RemoveSelf ();
		bulma.RemoveSelf ();
		kame.RemoveSelf ();
		kuririn.RemoveSelf ();
		uketsuke.RemoveSelf ();
		// Clearing the locals after RemoveSelf keeps any later line in this method from reaching
		// characters that are already gone from the field.
		yamcha = bulma = kame = kuririn = uketsuke = null;
		yield return SetCameraPoint (12, 0.0f);
		// On this first call both fields are still null unless an event ran earlier on this
		// instance, so SetCharacter skips its removals and only creates the pair.
		SetCharacter (CharacterName.Yamcha, 10, CharacterName.Tenshinhan, 11);
		player0.SetSpecialAnimation ("tati_right", 0);
		player1.SetSpecialAnimation ("tati_left", 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (0.5f);

		yield return Dialogue ("narration1-0");
		yield return Dialogue ("ten1-0", player1, Face.LaughR);

		yield return Dialogue ("yamcha1-0", player0, Face.LaughL);
		yield return Dialogue ("ten1-1", player1, Face.LaughR);

		yield return Wait (0.5f);
		player0.Dir = Direction.Right;
		yield return Wait (0.5f);
		yield return Dialogue ("yamcha1-1", player0, Face.LaughL);
		yield return Dialogue ("ten1-2", player1, Face.LaughR);

		yield return Wait (0.5f);
		player1.Dir = Direction.Left;
		yield return Wait (0.5f);
		
		yield return Dialogue ("narration1-1");
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);

		// Each SetCharacter call removes the previous pair, so Yamcha and Tenshinhan are gone when
		// this pair appears.
		SetCharacter (CharacterName.Jackie_chun, 10, CharacterName.Manwolf, 11);
		player0.SetSpecialAnimation ("tati", 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("narration2-0");
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);

		// A separate Kuririn is placed at point 12 for this short beat and removed again before
		// Kuririn becomes player0 in the next pair.
		FieldCharacter kuri = Character (CharacterName.Kuririn, 12, Direction.Left, -1);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("kuririn2-0", CharacterName.Kuririn, Face.NormalL);
		yield return Dialogue ("narration2-1");
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		kuri.RemoveSelf ();

		SetCharacter (CharacterName.Kuririn, 10, CharacterName.Chaozu, 11);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("narration3-0");
		yield return Dialogue ("chaozu3-0", player1, Face.NormalR);
		yield return Dialogue ("kuririn3-0", player0, Face.AngryL);
		yield return Dialogue ("chaozu3-1", player1, Face.NormalR);
		yield return Dialogue ("kuririn3-1", player0, Face.AngryL);
		yield return Dialogue ("chaozu3-2", player1, Face.NormalR);

		player0.SetSpecialAnimation ("kick_right", 0);
		SoundPlayer.PlaySE ("Sounds/se/s_boxing");
		
		// The kick runs as two steps: player0 slides 3 tiles right in 0.3 s, and only when that
		// finishes does the flash play.
		yield return player0.PositionMove (player0.TileX + 3, player0.TileY, 0.3f, Easing.Linear);
		yield return Effect.Flash (1.0f, 1.0f, 1.0f, 0.05f, 1);

		player0.Dir = Direction.Right;
		// Shadow is switched off before player1 is knocked 4 tiles right and 2 tiles up the tile
		// grid, so no ground shadow trails the airborne figure.
		player1.Shadow = false;
		yield return player1.PositionMove (player1.TileX + 4, player1.TileY - 2, 0.3f, Easing.Linear);
		
		yield return Wait (0.5f);
		yield return Dialogue ("sikai3-0", CharacterName.Sikai, Face.NormalR);
		yield return Dialogue ("kuririn3-2", player0, Face.NormalL);
		yield return Wait (0.5f);
		yield return Dialogue ("tsuru3-0", CharacterName.Tsuru, Face.NormalR);
		yield return Dialogue ("narration3-1");
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		// Goku returns at point 30 with the camera on him, which hands control back to field
		// movement once the screen is shown.
		goku.Visible = true;
		yield return SetCamera (goku, 0f);
		goku.SetTilePosition (30, Direction.Down);
		yield return Effect.FadeIn (0.5f, 0.5f);

		// ロード(パーティ情報)
		Party.LoadParty ();
		SaveData.Write (true);
	}

	public IEnumerator Event1 () {
		// パーティ情報を保存して、一時的に変更する
		Party.SaveParty ();
		// With Goku as the only active member, Party.ActiveCount is 1 in the later achievement
		// checks unless something else changes the party before them.
		Party.Init ();
		Party.AddActive (StatusName.Goku);
		// The counter is raised before it is tested: 0 becomes 1 and runs Fight1, the next entry
		// gives 2 and Fight2, then 3 and Fight3. Any value above 3 matches no branch, and nothing
		// further runs here.
		stage24.fight++;
		
		if (stage24.fight == 1) {
			yield return Fight1 ();
		} else if (stage24.fight == 2) {
			yield return Fight2 ();
		} else if (stage24.fight == 3) {
			yield return Fight3 ();
		}
	}

	// パンプー戦
	public IEnumerator Fight1 () {
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		goku.Visible = false;
		yield return SetCameraPoint (12, 0.0f);
		// The only place shikai is created; Fight2 and Fight3 depend on this reference.
		shikai = Character (CharacterName.Sikai, 13, Direction.Left, -1);
		SetCharacter (CharacterName.Panputto, 10, CharacterName.Goku, 11);
		// SetCharacter has just created a new player1, so the Shadow set to false on the old
		// figure in Event0 does not carry over.
		player1.Shadow = true;
		yield return Effect.FadeIn (0.5f, 0.5f);

		yield return Wait (0.5f);
		yield return Dialogue ("shikai4-0", shikai, Face.NormalR);
		yield return Dialogue ("pamput4-0", player0, Face.NormalL);

		// The battle runs inside this yield; the lines up to WaitScreenFade then rearrange the
		// field for the scene that follows it.
		yield return Encount ("stage24_boss_01_panputto", "j_boss", true);
		shikai.Active = false;

		// ジャッキーと天津飯
		SetCharacter (CharacterName.Jackie_chun, 10, CharacterName.Tenshinhan, 11);
		player1.SetSpecialAnimation ("tati_left", 0);

		// 戦闘開始
		yield return WaitScreenFade ();

		// 該当キャラのみパーティの時に、初回戦闘に勝利するとアチーブメントを獲得
		if (Party.ActiveCount == 1 && !@global.adventure [33]) {
			@global.adventure [33] = true;
			@global.num_adventure ++;
			Achievement.Unlock (@global.num_adventure, "goku");
		}

		yield return Wait (0.5f);

		yield return Dialogue ("narration5-0");
		yield return Dialogue ("ten5-0", player1, Face.NormalR);
		yield return Wait (0.5f);
		player1.Dir = Direction.Left;
		yield return Dialogue ("ten5-1", player1, Face.AngryR);

		SoundPlayer.PlaySE ("Sounds/se/s_snpower");
		yield return Effect.FadeOut (1.0f, 1.0f, 1.0f, 1.0f, 0.1f);

		// Tenshinhan is placed one tile left of and one tile above player0, then moves +1,+1 onto
		// player0's own tile: with player0 at (10,4) he appears at (9,3) and lands on (10,4).
		player1.SetTilePosition (player0.TileX - 1, player0.TileY - 1, Direction.Right);
		player1.SetSpecialAnimation ("jump_right", 0);
		yield return Effect.FadeIn (0.1f, 0.5f);
		yield return player1.PositionMove (player1.TileX + 1, player1.TileY + 1, 0.2f, Easing.Linear);

		SoundPlayer.PlaySE ("Sounds/se/s_boxing");
		yield return Effect.Flash (1.0f, 1.0f, 1.0f, 0.05f, 1);
		
		player0.Dir = Direction.Left;
		// The shadow is hidden during the knock-back and restored once player0 has landed and the
		// next lines follow.
		player0.Shadow = false;
		player0.SetSpecialAnimation ("yarare", 0);
		// The knocked-back figure slides 2 tiles right in 0.2 s while playing its hit pose.
		yield return player0.PositionMove (player0.TileX + 2, player0.TileY, 0.2f, Easing.Linear);
		player1.Dir = Direction.Right;
		yield return Wait (0.5f);
		yield return Dialogue ("sikai5-0", CharacterName.Sikai, Face.NormalR);
		yield return Wait (1f);

		yield return Dialogue ("jacky5-0", player0, Face.None);

		yield return Wait (1f);
		
		player0.Shadow = true;

		player0.Dir = Direction.Right;
		yield return Wait (1f);
		player0.Dir = Direction.Left;
		yield return Wait (0.5f);
		yield return Dialogue ("jacky5-1", player0, Face.NormalR);
		yield return Dialogue ("ten5-2", player1, Face.ConfuseL);
		yield return Dialogue ("jacky5-2", player0, Face.NormalR);
		yield return Dialogue ("ten5-3", player1, Face.NormalL);
		yield return Wait (0.5f);

		player0.SetSpecialAnimation ("tati", 0);
		yield return Dialogue ("jacky5-3", player0, Face.NormalR);
		yield return Dialogue ("ten5-4", player1, Face.AngryL);
		yield return Dialogue ("jacky5-4", player0, Face.NormalR);
		
		yield return Wait (0.5f);
		player0.Dir = Direction.Right;
		player0.SetSpecialAnimation ("tati", 0);
		yield return Wait (0.5f);
		
		SoundPlayer.PlaySE("Sounds/se/s_wind");

		player0.Shadow = false;
		// The three moves form a hop: up-right, down-right, then 5 tiles down the grid, a net
		// change of TileX+2 and TileY+5 with the shadow off for the whole path.
		yield return player0.PositionMove (player0.TileX + 1, player0.TileY - 1, 0.3f, Easing.Linear);
		yield return player0.PositionMove (player0.TileX + 1, player0.TileY + 1, 0.2f, Easing.Linear);
		yield return player0.PositionMove (player0.TileX, player0.TileY + 5, 0.3f, Easing.Linear);
		player0.Shadow = true;
		yield return Dialogue ("shikai5-0", CharacterName.Sikai, Face.None);
		yield return Wait (0.5f);
		player1.SetSpecialAnimation ("tati_right", 0);
		yield return Wait (0.5f);
		yield return Dialogue ("narration5-1");
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		goku.Visible = true;
		yield return SetCamera (goku, 0f);
		goku.SetTilePosition (30, Direction.Down);
		yield return Effect.FadeIn (0.5f, 0.5f);

		// ロード(パーティ情報)
		Party.LoadParty ();
		SaveData.Write (true);
	}

	// クリリン戦
	public IEnumerator Fight2 () {
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		goku.Visible = false;
		yield return SetCameraPoint (12, 0.0f);
		// Reactivates the shikai made in Fight1 and hidden after that fight's battle.
		shikai.Active = true;
		SetCharacter (CharacterName.Kuririn, 10, CharacterName.Goku, 11);
		yield return Effect.FadeIn (0.5f, 0.5f);

		yield return Dialogue ("shikai6-0", CharacterName.Sikai, Face.NormalR);
		yield return Dialogue ("kuririn6-0", player0, Face.AngryL);
		yield return Dialogue ("goku6-0", player1, Face.AngryR);

		yield return Encount ("stage24_boss_02_kuririn", "j_boss", true);

		// 戦闘開始
		yield return WaitScreenFade ();

		// 該当キャラのみパーティの時に、初回戦闘に勝利するとアチーブメントを獲得
		if (Party.ActiveCount == 1 && !@global.adventure [34]) {
			@global.adventure [34] = true;
			@global.num_adventure ++;
			Achievement.Unlock (@global.num_adventure, "goku");
		}

		yield return Wait (0.5f);
		yield return Dialogue ("goku6-1", player1, Face.LaughR);
		yield return Dialogue ("kuririn6-1", player0, Face.NormalL);

		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		goku.Visible = true;
		yield return SetCamera (goku, 0f);
		goku.SetTilePosition (30, Direction.Down);
		yield return Effect.FadeIn (0.5f, 0.5f);

		// ロード(パーティ情報)
		Party.LoadParty ();
		SaveData.Write (true);
	}

	// 天津飯戦
	public IEnumerator Fight3 () {
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 0.5f);
		goku.Visible = false;
		yield return SetCameraPoint (12, 0.0f);
		SetCharacter (CharacterName.Tenshinhan, 10, CharacterName.Goku, 11);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (0.5f);
		// 天津飯戦前会話
		yield return Dialogue ("shikai7-0", shikai, Face.NormalR);
		yield return Dialogue ("kame7-0", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("kuririn7-0", CharacterName.Kuririn, Face.NormalR);
		yield return Dialogue ("chaozu7-0", CharacterName.Chaozu, Face.NormalL);
		yield return Dialogue ("tsuru7-0", CharacterName.Tsuru, Face.NormalR);
		yield return Wait (0.5f);
		yield return Dialogue ("narration7-0");
		yield return Dialogue ("ten7-0", player0, Face.AngryL);
		yield return Dialogue ("goku7-0", player1, Face.AngryR);
		yield return Wait (1f);
		yield return Dialogue ("shikai7-1", shikai, Face.NormalR);

		yield return Encount ("stage24_boss_03_tenshinhan", "j_boss", true);
		// Set right after the battle, so player1 is already shown down and shadowless when the
		// screen returns.
		player1.SetSpecialAnimation ("taore_left", 0);
		player1.Shadow = false;

		// 戦闘開始
		yield return WaitScreenFade ();

		// 天津飯戦後会話
		yield return Wait (0.5f);
		yield return Dialogue ("goku8-0", player1, Face.AngryR);
		yield return Dialogue ("shikai8-0", shikai, Face.NormalR);
		yield return Dialogue ("ten8-0", player0, Face.ConfuseL);
		yield return Dialogue ("shikai8-1", shikai, Face.NormalR);
		yield return Dialogue ("goku8-1", player1, Face.AngryR);
		yield return Dialogue ("shikai8-2", shikai, Face.NormalR);
		yield return Dialogue ("tsuru8-0", CharacterName.Tsuru, Face.NormalR);
		player0.SetSpecialAnimation ("tati_right", 0);
		yield return Dialogue ("ten8-1", player0, Face.NormalL);
		yield return Dialogue ("chaozu8-0", CharacterName.Chaozu, Face.NormalR);
		yield return Dialogue ("ten8-2", player0, Face.NormalL);
		yield return Dialogue ("chaozu8-1", CharacterName.Chaozu, Face.NormalR);
		yield return Dialogue ("shikai8-3", shikai, Face.NormalR);
		yield return Dialogue ("ten8-3", player0, Face.NormalL);
		yield return Dialogue ("shikai8-4", shikai, Face.NormalR);
		yield return Dialogue ("tsuru8-1", CharacterName.Tsuru, Face.NormalR);
		yield return Dialogue ("shikai8-5", shikai, Face.NormalR);
		yield return Dialogue ("tsuru8-2", CharacterName.Tsuru, Face.NormalR);
		yield return Dialogue ("ten8-4", player0, Face.AngryL);
		yield return Dialogue ("chaozu8-2", CharacterName.Chaozu, Face.NormalR);
		yield return Dialogue ("shikai8-6", shikai, Face.NormalR);
		yield return Wait (0.2f);
		SoundPlayer.PlaySE ("Sounds/se/s_wind");
		// Shadow is restored together with the new pose, after player1 was left shadowless while
		// down.
		player1.SetSpecialAnimation ("yowari_left", 0);
		yield return Wait (0.2f);
		player1.Dir = Direction.Left;
		player1.Shadow = true;
		
		yield return Wait (0.5f);
		yield return Dialogue ("shikai8-7", shikai, Face.NormalR);
		yield return Dialogue ("tsuru8-3", CharacterName.Tsuru, Face.NormalR);
		yield return Dialogue ("ten8-5", player0, Face.ConfuseL);
		yield return Dialogue ("tsuru8-4", CharacterName.Tsuru, Face.NormalR);
		yield return Dialogue ("ten8-6", player0, Face.ConfuseL);
		yield return Dialogue ("tsuru8-5", CharacterName.Tsuru, Face.NormalR);
		yield return Dialogue ("chaozu8-3", CharacterName.Chaozu, Face.NormalR);
		yield return Dialogue ("tsuru8-6", CharacterName.Tsuru, Face.NormalR);
		yield return Dialogue ("ten8-7", player0, Face.ConfuseL);
		// Each Dialogue call given a trailing true here is paired with a Wait and a CloseDialogue,
		// so those lines close on a timer rather than staying open into later steps.
		yield return Dialogue ("kame8-0", CharacterName.Kamesennin, Face.NormalL, true);

		SoundPlayer.PlaySE("Sounds/se/s_kame2");
		// The covered screen hides the scene while the timed lines play; FadeIn then reveals it
		// again.
		yield return Effect.FadeOut (1f, 1f, 1f, 1f, 0.5f);
		yield return Wait (0.5f);
		CloseDialogue ();
		yield return Dialogue ("tsuru8-7", CharacterName.Tsuru, Face.NormalR, true);
		yield return Wait (0.5f);
		CloseDialogue ();
		yield return Dialogue ("narration8-0", true);
		yield return Wait (1.5f);
		CloseDialogue ();
		yield return Effect.FadeIn (0f, 1f);

		yield return Wait (0.5f);
		yield return Dialogue ("kame8-1", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("ten8-8", player0, Face.NormalL);
		yield return Dialogue ("goku8-2", player1, Face.NormalR);
		yield return Dialogue ("ten8-9", player0, Face.NormalL);
		// Second battle against Tenshinhan, with its own battle id.
		yield return Encount ("stage24_boss_04_tenshinhan", "j_boss", true);
		
		// 戦闘開始
		yield return WaitScreenFade ();

		// 天津飯戦後会話:二回戦
		yield return Wait (0.5f);

		yield return Dialogue ("ten9-0", player0, Face.LaughL);
		yield return Dialogue ("ten9-01", player0, Face.AngryL);
		yield return Dialogue ("kame9-0", CharacterName.Kamesennin, Face.NormalR);
		yield return Dialogue ("chaozu9-0", CharacterName.Chaozu, Face.NormalR);
		yield return Dialogue ("kame9-1", CharacterName.Kamesennin, Face.NormalR);
		yield return Dialogue ("goku9-0", player1, Face.ConfuseR);
		yield return Dialogue ("kame9-2", CharacterName.Kamesennin, Face.NormalR);
		yield return Dialogue ("chaozu9-1", CharacterName.Chaozu, Face.NormalR);
		yield return Dialogue ("ten9-1", player0, Face.LaughL);

		SoundPlayer.PlaySE ("Sounds/se/s_wind");
		// Tweens the sprite's y offset by a full VirtualScreen.Height over 1 s with OutExpo, and
		// the 1.5 s wait below lets the tween finish. CharaSprite.Y is put back to 0 after he is
		// moved to point 14.
		player0.CharaSprite.To (Easing.OutExpo, "y", -VirtualScreen.Height, "time", 1);
		player0.SetSpecialAnimation ("jump_right", 0);
		yield return Wait (1.5f);
		SoundPlayer.PlaySE ("Sounds/se/s_snpower");
		yield return Dialogue ("ten9-2", player0, Face.NormalL);
		yield return Dialogue ("goku9-1", player1, Face.AngryR);
		yield return Dialogue ("ten9-3", player0, Face.AngryL);
		
		SoundPlayer.PlaySE("Sounds/se/s_lightning");
		yield return Effect.FadeOut (1f, 1f, 1f, 1f, 1f);

		// カメラ移動
		SoundPlayer.PlaySE("Sounds/se/s_blast");
		// The new positions, poses and camera point 16 are all set while the screen is white, so
		// the cut to the new scene is hidden.
		player1.SetTilePosition (15, Direction.Left);
		player1.SetSpecialAnimation ("jump_stop_left", 0);
		player0.SetTilePosition (14, Direction.Right);
		player0.SetSpecialAnimation ("jump_right", 0);
		yield return SetCameraPoint (16, 0f);
		// Both fighters lose their shadows for the rest of this stretch.
		player0.Shadow = false;
		player1.Shadow = false;
		player0.CharaSprite.Y = 0;
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (0.5f);
		yield return Dialogue ("ten10-0", player0, Face.LaughL);
		yield return Dialogue ("goku10-0", player1, Face.AngryR);

		yield return Dialogue ("ten10-1", player0, Face.LaughL);
		SoundPlayer.PlaySE("Sounds/se/s_kame1");
		player1.SetSpecialAnimation ("tame", 0);
		yield return Dialogue ("goku10-1", player1, Face.AngryR, true);
		yield return Wait (0.4f);
		CloseDialogue ();
		yield return Dialogue ("ten10-2", player0, Face.LaughL);
		yield return Dialogue ("goku10-2", player1, Face.AngryR, true);
		yield return Wait (0.4f);
		CloseDialogue ();

		// ScaleX -1 mirrors player1 horizontally for this exchange, and ScaleX is set back to 1
		// before the attack.
		player1.ScaleX = -1;
		yield return Wait (0.2f);
		yield return Dialogue ("ten10-3", player0, Face.ConfuseL, true);
		yield return Wait (0.3f);
		CloseDialogue ();
		yield return Dialogue ("goku10-3", player1, Face.AngryR, true);
		yield return Wait (0.3f);
		CloseDialogue ();

		// かめはめ波を撃つ
		player1.ScaleX = 1;
		SoundPlayer.PlaySE("Sounds/se/s_kame2");
		player1.SetSpecialAnimation ("tame_kamehame1", 1);
		// The 0.8 s tween aims at 80 to the right of and 32 above player0's position. The 0.6 s
		// wait switches the pose before the tween ends, and the 0.2 s wait that follows covers the
		// remainder.
		player1.To (Easing.InExpo, "x", player0.X + 80, "y", player0.Y - 32, "time", 0.8f);
		yield return Wait (0.6f);
		player1.SetSpecialAnimation ("jump_stop_left", 0);
		player1.ScaleX = 1;
		// Turning the sprite 270 degrees gives the lunge pose used until the next cut.
		player1.RotateZ = 270;
		yield return Wait (0.2f);

		SoundPlayer.PlaySE("Sounds/se/s_blast");
		yield return Effect.FadeOut (1f, 1f, 1f, 1f, 0.5f);
		yield return Wait (0.5f);
		// The car and the new placements are set up while the screen is white from the blast.
		FieldCharacter car = Character (CharacterName.Car, 24, Direction.Left, -1);
		player1.SetTilePosition (18, Direction.Right);
		player1.RotateZ = 140;
		// Both fighters get Z 300, and the hit effect below uses 301, one higher.
		player1.Z = 300;
		player1.SetSpecialAnimation ("jump_stop_left", 0);
		player0.SetTilePosition (19, Direction.Right);
		player0.ScaleX = 1;
		player0.RotateZ = 140;
		player0.Z = 300;
		player0.SetSpecialAnimation ("jump_right", 0);
		yield return SetCameraPoint (22, 0f);

		yield return Dialogue ("sikai11-0", shikai, Face.NormalR);
		yield return Effect.FadeIn (0.5f, 0.5f);
		// Parallel starts the car and player0 moves without waiting. Only player1's 2.1 s move is
		// yielded on, so player0's 2.5 s move is still running for about 0.4 s after it.
		Parallel (car.PositionMove (17, 2.1f, Easing.InExpo));
		Parallel (player0.PositionMove (20, 2.5f, Easing.InExpo));
		yield return player1.PositionMove (23, 2.1f, Easing.InExpo);
		SoundPlayer.PlaySE("Sounds/se/s_lightning");
		// The hit effect exists only during player1's final 0.2 s move and is removed as both
		// fighters fall.
		FieldCharacter hitef = Character (CharacterName.Item, 17, Direction.Down, -1);
		hitef.ScaleX = 0.6f;
		hitef.Z = 301;
		hitef.RotateZ = 340;
		yield return player1.PositionMove (21, 0.2f, Easing.InExpo);
		SoundPlayer.PlaySE("Sounds/se/s_boxing");
		player1.SetSpecialAnimation ("taore_left", 0);
		// Rotation is reset to 0 so that the fallen poses are drawn upright.
		player1.RotateZ = 0;
		hitef.RemoveSelf ();
		SoundPlayer.PlaySE("Sounds/se/s_boxing");
		player0.SetSpecialAnimation ("taore_right", 0);
		player0.RotateZ = 0;
		yield return Wait (1f);

		yield return Dialogue ("sikai11-1", shikai, Face.NormalR);
		yield return Dialogue ("narration11-0");
		yield return Dialogue ("chaoz11-0", CharacterName.Chaozu, Face.LaughL);
		yield return Dialogue ("bulma11-0", CharacterName.Bulma, Face.LaughR);
		yield return Dialogue ("kuririn11-0", CharacterName.Kuririn, Face.LaughL);
		yield return Dialogue ("kame11-0", CharacterName.Kamesennin, Face.LaughR);

		// 終了
		yield return Effect.FadeOut (0f, 0f, 0f, 1f, 1f);

		// 該当キャラのみパーティの時に、初回戦闘に勝利するとアチーブメントを獲得
		if (Party.ActiveCount == 1 && !@global.adventure [35]) {
			@global.adventure [35] = true;
			@global.num_adventure ++;
			Achievement.Unlock (@global.num_adventure, "goku");
		}

		yield return Dialogue ("narration12-0");
		yield return Wait (0.5f);
		// add_ten_chaozu makes the two party joins and their notices happen on the first clear
		// only.
		if (!@global.add_ten_chaozu) {
			SoundPlayer.StopBGM ();
			yield return Wait (0.5f);
			SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue ("narration12-1");
			SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue ("narration12-2");
			Party.Add (StatusName.Tenshinhan);
			Party.Add (StatusName.Chaozu);
			// ２回目以降は会話しないように
			@global.add_ten_chaozu = true;
		}
		// This fight ends with ClearStage and not with the LoadParty and SaveData.Write used in
		// the other fights.
		yield return ClearStage ();
	}

	/// <summary>
	/// Removes whichever of the pair exists and creates both again, left at index1 facing right and
	/// right at index2 facing left. Both figures are rebuilt even when one is unchanged, such as
	/// Goku on the right in Fight1 and Fight2, so any pose or Shadow change on the old figure is
	/// lost.
	/// </summary>
	void SetCharacter (CharacterName left, int index1, CharacterName right, int index2) {
		if (player0 != null) {
			player0.RemoveSelf ();
		}
		if (player1 != null) {
			player1.RemoveSelf ();
		}
		player0 = Character(left, index1, Direction.Right, -1);
		player1 = Character(right, index2, Direction.Left, -1);
	}

	/// <summary>
	/// Uses the same chest id 46 that Event0 checks to decide whether the chest is shown open.
	/// </summary>
	public IEnumerator Event40 () {
		// 宝箱を開ける
		yield return OpenTreasure(46, ItemName.Sunglasses1);
	}
		
}
