/*
 * Base class for a map's event script. Subclasses define public coroutines named Event0, Event1
 * and so on, which FieldScriptExecutor calls by reflection, and they use the helpers here to place
 * characters, move the camera, show dialogue, start battles, change maps and open shops. The
 * constructor binds the script to the FieldScreen found at that moment and copies that screen's
 * map and camera. The executor sets CanEvent false while an event runs, and DestroyRock and
 * OpenTreasure set it back to true, which lets OnCharacterMoved react again during them. Write and
 * Read store the effect state ahead of the fields that FieldScriptWriter saves.
 */
using Cydetec;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class FieldScript : AbstractScript {
	//--------------------------------------------------------------
	//プロパティ
	//--------------------------------------------------------------

	/// <summary>
	/// Screenクラス
	/// </summary>
	public FieldScreen Field { get; private set; }

	/// <summary>
	/// マップクラス
	/// </summary>
	protected UIUniMap Map { get; set; }

	/// <summary>
	/// プレイヤーキャラクター
	/// </summary>
	protected FieldCharacter goku { get { return this.Field.Player; } }

	/// <summary>
	/// シナリオ汎用エフェクト
	/// </summary>
	protected FieldEffect Effect { get; set; }

	/// <summary>
	/// フィールドのカメラ
	/// </summary>
	private Camera2D FieldCamera { get; set; }

	/// <summary>
	/// インスペクタ以外の予備対象オブジェクト
	/// </summary>
	public FieldCharacter Target { get; set; }

	/// <summary>
	/// イベント中か
	/// </summary>
	public bool CanEvent { get; set; }

	//-----------------------------------------------------------------
	//パブリックメソッド
	//-----------------------------------------------------------------

	public FieldScript() {
		this.Field = UnityEngine.Object.FindObjectOfType(typeof(FieldScreen)) as FieldScreen;
		this.FieldCamera = this.Field.FieldCamera;
		this.Map = this.Field.Map;
		this.Effect = new FieldEffect();
		this.CanEvent = true;
	}

	//--------------------------------------------------------------
	//プロテクトメソッド
	//--------------------------------------------------------------

	/// <summary>
	/// キャラクター作成
	/// </summary>
	protected FieldCharacter Character(CharacterName name, int tx, int ty, Direction dir = Direction.Down, int eventIndex = -1) {
		FieldCharacter character = FieldCharacter.CreateCharacter(name, this.Map, this.Field, tx, ty, eventIndex);
		character.Dir = dir;
		// Adding the character to LayerPanel lets it take part in collision and clicks, and gives
		// it an index for saving.
		this.Field.LayerPanel.Add(character);
		return character;
	}

	/// <summary>
	/// キャラクター作成
	/// </summary>
	protected FieldCharacter Character(CharacterName name, int point, Direction dir = Direction.Down, int eventIndex = -1) {
		// The point is one-based and looks for Switch-layer value point - 1. A zero vector counts
		// as not found and throws ArgumentException.
		Vector2 t = this.Map.GetLayer(FieldLayer.Switch).Find(point - 1);
		if (t != Vector2.zero) {
			return Character(name, (int)t.x, (int)t.y, dir, eventIndex);
		}
		throw new ArgumentException(string.Format("[{0}]指定したタイル番号が存在しません。", point));
	}

	/// <summary>
	/// カメラの位置を変更する
	/// </summary>
	protected IEnumerator SetCamera(int tx, int ty, float time = 0f) {
		// The camera is moved off whatever it was following and parented to the screen, which
		// GetScreenBuffer records as the detached flag.
		this.FieldCamera.SetParent(this.Field.transform, false);
		this.FieldCamera.Z = 9000f;
		// The target x is the tile's horizontal centre and y is the tile's edge. With 32-pixel
		// tiles, tile (3, 2) gives x 112 and y 64. The loop advances the tween once per frame.
		this.FieldCamera.To(Easing.Linear, "time", time, "x", tx * this.Map.TileSize.x + this.Map.TileSize.x / 2, "y", ty * this.Map.TileSize.y);
		while (this.FieldCamera.IsTransition) {
			this.FieldCamera.RunTransition();
			yield return 0;
		}
	}

	/// <summary>
	/// カメラの位置を変更する
	/// </summary>
	/// <returns>対象のキャラクター</returns>
	protected IEnumerator SetCamera(FieldCharacter character, float time = 0f) {
		// After moving to the character's tile, the camera is parented to the character at the (0,
		// -32, 9000) offset that the field camera starts with, so it follows that character again.
		yield return SetCamera(character.TileX, character.TileY, time);
		this.FieldCamera.SetParent(character.transform, false);
		this.FieldCamera.Position = new Vector3(0f, -32f, 9000f);
	}

	/// <summary>
	/// カメラの位置を変更する
	/// </summary>
	/// <returns>対象の位置</returns>
	protected IEnumerator SetCameraPoint(int point, float time = 0f) {
		Vector2 position = this.Map.GetLayer(FieldLayer.Switch).Find(point - 1);
		yield return SetCamera((int)position.x, (int)position.y, time);
	}

	/// <summary>
	/// 対話を表示する
	/// </summary>
	/// <param name="text">シナリオID</param>
	/// <param name="character">話しかけたキャラクター</param>
	/// <param name="face">表情</param>
	/// <param name="remain">何か処理をさせたいときにtrue</param>
	/// <param name="autoskip">自動スキップを行うか</param>
	/// <param name="replaces">置き換え</param>
	protected IEnumerator Dialogue(string text, FieldCharacter character, Face face = Face.None, bool remain = false, bool autoskip = false, params string[] replaces) {
		// The speaker name is taken from the character's data.
		yield return base.Dialogue(text, character.Data.characterName, face, remain, autoskip, replaces);
	}

	/// <summary>
	/// エンカウント
	/// </summary>
	/// <param name="encount">エンカウントIDのリスト</param>
	/// <param name="jingle">BGM</param>
	public IEnumerator Encount(string encount, string jingle = "j_battle", bool recovery = true) {
		bool result = false;
		EncountData data = EncountData.GetRandom(encount);
		FieldEffect.EncountEffect("Sounds/jgl/" + jingle, "Sounds/bgm/" + data.Bgm, delegate() {
			result = true;
			this.Field.ConnectLevel(BattleScreen.CreateScreen(data));
		});
		// result becomes true in the effect callback that connects the battle. The loop waits for
		// that and for the field status to stop being Closed, then unloads resources and
		// optionally recovers the party.
		while (!result || this.Field.Status == ScreenStatus.Closed) {
			yield return 0;
		}
		CydetecResources.Unload();
		if (recovery) {
			Party.Recovery();
		}
	}

	/// <summary>
	/// フィールドを抜ける
	/// </summary>
	protected IEnumerator WaitScreenOut() {
		while (this.Field.Status == ScreenStatus.Closed) {
			yield return 0;
		}
	}

	/// <summary>
	/// フェードインまで待つ
	/// </summary>
	protected IEnumerator WaitScreenFade() {
		// Waits until the field reaches the Update status. WaitScreenOut above waits only while
		// the status is Closed.
		while (this.Field.Status != ScreenStatus.Update) {
			yield return 0;
		}
	}

	/// <summary>
	/// ステージをクリアする
	/// </summary>
	public IEnumerator ClearStage() {
		// The stage is marked cleared, and an achievement is unlocked when it is the last stage of
		// its chapter. The next stage is then revealed.
		StageData stageData = Variables.ActiveStageData;
		stageData.IsClear = true;
		if (stageData.IsLast) {
			Achievement.Unlock(1, "chapter" + stageData.Chapter);
		}
		StageData.Appear(stageData.NextStage);
		// The field buffer is cleared before saving so that a later load does not restore this
		// finished field. The game then moves to the stage screen for the next stage's chapter.
		SaveData.ClearFieldBuffer();
		SaveData.Write(false);
		this.Field.NextLevel(StageScreen.CreateScreen(StageData.Get(stageData.NextStage).Chapter));
		yield break;
	}

	/// <summary>
	/// マップを変更する
	/// </summary>
	/// <param name="map">マップ名</param>
	/// <param name="point">座標</param>
	/// <param name="dir">向き</param>
	protected IEnumerator Next(string map, int point, Direction dir = Direction.None) {
		// The player's tap-move is stopped before leaving. Direction.None keeps the player's
		// current facing on the new map.
		this.goku.StopLimitMove();
		if (dir == Direction.None) {
			dir = this.goku.Dir;
		}
		this.Field.NextLevel(FieldScreen.CreateScreen(map, point, dir));
		yield return WaitScreenFade();
	}

	/// <summary>
	/// ショップを表示する
	/// </summary>
	/// <param name="items">扱う道具</param>
	protected IEnumerator Shop(params ItemName[] items) {
		// ShopList is filled just before the shop opens and emptied after the field fades back in.
		ShopList.RemoveAll();
		Array.ForEach(items, (i) => ShopList.Add(i));
		this.Field.ConnectLevel(ShopScreen.CreateScreen());
		yield return WaitScreenFade();
		ShopList.RemoveAll();
	}

	/// <summary>
	/// 岩を壊す
	/// </summary>
	/// <param name="index">離宮予約変数インデックス</param>
	/// <param name="dir">壊す岩のいる方向</param>
	protected IEnumerator DestroyRock(int index, Direction dir = Direction.None) {
		this.CanEvent = true;
		if (dir == Direction.None) {
			// With no direction given, the player moves to the left or right side of the target.
			yield return this.goku.MoveTarget(this.Target, 0.2f, 3, Direction.Left, Direction.Right);
		} else {
			yield return this.goku.MoveTarget(this.Target, 0.2f, 3, dir);
		}

		// The player must be on the same row and at most one tile away. For example, goku at (5,
		// 2) with the rock at (6, 2) passes, while goku at (5, 3) stops the method.
		if (Mathf.Abs(this.goku.TileX - this.Target.TileX) > 1 || this.goku.TileY != this.Target.TileY) {
			yield break;
		}

		yield return Wait(0.1f);
		SoundPlayer.PlaySE("Sounds/se/s_boxing");
		// A player facing left punches left, and any other facing punches right.
		this.goku.SetSpecialAnimation((this.goku.Dir == Direction.Left) ? "punch_left" : "punch_right", 1);
		this.Target.Z = 300f;
		this.Target.SetSpecialAnimation("effect", 1);
		yield return Wait(0.5f);

		this.goku.Dir = this.goku.Dir;
		// Subclasses choose the item through GetRockItem. None means the rock is only removed.
		ItemName item = GetRockItem();
		if (item != ItemName.None) {
			ItemBag.Add(item);
			SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
			yield return SystemDialogue("itemget", true, "%ITEM", ItemData.Get(item).DisplayName);
			yield return Wait(0.8f);
			this.CloseDialogue();
			SoundPlayer.PlayBGM(SoundPlayer.LastBGM);
		}
		// The rock view is removed, and DestroyRock(index) records the change in the active data.
		this.Target.RemoveSelf();
		CydetecResources.Unload();
		Variables.ActiveData.DestroyRock(index);
		yield return Wait(0.2f);
	}

	/// <summary>
	/// 宝箱を開ける
	/// </summary>
	/// <param name="index">アイテム予約変数インデックス</param>
	/// <param name="item">取得するアイテム</param>
	public IEnumerator OpenTreasure(int index, ItemName item) {
		// Nothing happens when ExistsTreasure reports false for this index.
		if (!global.ExistsTreasure(index)) {
			yield break;
		}
		this.CanEvent = true;
		yield return this.goku.MoveTarget(this.Target, 0.2f, 3);
		// The player must be within one step in a straight line. From (4, 4), a chest at (4, 5)
		// opens, but one at (5, 5) is two steps away and does not.
		if (Mathf.Abs(this.goku.TileX - this.Target.TileX) + Mathf.Abs(this.goku.TileY - this.Target.TileY) > 1) {
			yield break;
		}
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_select");
		this.Target.SetSpecialAnimation("open", 1);
		yield return Wait(0.5f);
		SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
		yield return SystemDialogue("itemget", false, "%ITEM", ItemData.Get(item).DisplayName);
		yield return Wait(0.8f);
		SoundPlayer.PlayBGM(SoundPlayer.LastBGM);
		// The item is added after the dialogue, the chest is marked opened and the game is saved.
		ItemBag.Add(item);
		global.OpenTreasure(index);
		SaveData.Write(true);
		yield return Wait(0.2f);
	}

	/// <summary>
	/// The effect state is the first data in the script's saved block. FieldScriptReader calls Read
	/// at the same point, before any field records.
	/// </summary>
	public void Write(BinaryWriter bw) {
		this.Effect.Write(bw);
	}

	public void Read(BinaryReader br) {
		this.Effect.Read(br);
	}

	//--------------------------------------------------------------
	//プライベートメソッド
	//--------------------------------------------------------------

	/// <summary>
	/// 対話の表示を開始する
	/// </summary>
	/// <param name="remain">余韻を残すかどうか</param>
	private IEnumerator StartDialogue(bool remain) {
		// Waits for the window's Finished event. When the window is not kept, it is dropped and
		// resources are unloaded.
		this.Window.CanRemain = remain;
		UIApplication.Add(this.Window);
		bool finished = false;
		this.Window.Finished += delegate(DialogueWindow w) {
			finished = true;
		};
		while (!finished) {
			yield return 0;
		}
		if (!remain) {
			Window = null;
			CydetecResources.Unload();
		}
	}

	/// <summary>
	/// Base behaviour: breaking a rock gives no item.
	/// </summary>
	protected virtual ItemName GetRockItem() {
		return ItemName.None;
	}
}
