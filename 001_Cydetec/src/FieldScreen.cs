/*
 * Runs one field map. It loads the map, places the player either on a start tile or from saved
 * bytes, and routes taps, character clicks and player moves into a FieldScriptExecutor that runs
 * the map's event script. InitScreen builds the panel, camera, menu and notification, then
 * completes setup in the map-load callback through InitField, after Map has been set. While a
 * script runs, EnableInteraction turns the menu and input off, and OnFinished turns them back on.
 * GetScreenBuffer writes the state that CreateLoadScreen and InitField read back, in the same
 * order.
 */
using Cydetec;
using System;
using System.IO;
using UnityEngine;

public class FieldScreen : UIScreen, IAstarCollider {
	//--------------------------------------------------------------
	//プロパティ
	//--------------------------------------------------------------

	/// <summary>
	/// マップ
	/// </summary>
	public UIUniMap Map { get; private set; }

	/// <summary>
	/// マップのテキスト名
	/// </summary>
	public string MapName { get; private set; }

	/// <summary>
	/// 各レイヤーパネル
	/// </summary>
	/// <value>The layer panel.</value>
	public FieldPanel	LayerPanel { get; private set; }

	/// <summary>
	/// メニューボタンパネル
	/// </summary>
	/// <value>The menu panel.</value>
	public UIPanel MenuPanel { get; private set; }

	/// <summary>
	/// メニューのアクティブ
	/// </summary>
	public bool	ActiveMenu {
		get { return this.MenuPanel.Active; }
		set {
			// The setter also toggles the notification and the shared MenuButton.Enable, so hiding
			// the menu disables that button until something sets it again; ExitScreen resets it to
			// true.
			this.MenuPanel.Active = value;
			this.Notification.Active = value;
			MenuButton.Enable = value;
		}
	}

	/// <summary>
	/// キャラクター
	/// </summary>
	public FieldCharacter Player { get; private set; }

	/// <summary>
	/// フィールド用カメラ
	/// </summary>
	public Camera2D	FieldCamera { get; private set; }

	/// <summary>
	/// フィールド上でエンカウントしたか
	/// </summary>
	public bool IsEncount { get; private set; }

	//--------------------------------------------------------------
	//スタティックプロパティ
	//--------------------------------------------------------------

	public static bool Exists { get { return UIApplication.Instance.GetComponentsInChildren<FieldScreen> (true).Length > 0; } }

	//--------------------------------------------------------------
	//プライベートプロパティ
	//--------------------------------------------------------------

	/// <summary>
	/// 操作を有効にする
	/// </summary>
	private bool EnableInteraction {
		set {
			// Turning interaction off also hides the move marker and stops the player's tap-move,
			// so a script or battle starts with the player standing still. Turning it on does not
			// show the marker again.
			this.ActiveMenu = value;
			this.UserInteraction = value;
			if (!value) {
				this.MovePointSprite.Active = false;
				this.Player.StopLimitMove ();
			}
		}
	}

	/// <summary>
	/// 移動ポイントの表示スプライト
	/// </summary>
	private UISprite MovePointSprite {
		get {
			// The sprite is created on first use and added to LayerPanel, so it must not be read
			// before InitScreen has created the panel.
			if (this.movePointSprite == null) {
				this.movePointSprite = UISprite.CreateSpriteView ("sprites/field_sys/move_point", 0f, 0f);
				this.LayerPanel.Add (this.movePointSprite);
			}
			return this.movePointSprite;
		}
	}

	/// <summary>
	/// 初期方向
	/// </summary>
	private Direction StartDir { get; set; }

	/// <summary>
	/// イベントレイヤー
	/// </summary>
	private UniLayer EventLayer { get; set; }

	/// <summary>
	/// スクリプト実行
	/// </summary>
	private FieldScriptExecutor ScriptExecutor { get; set; }

	/// <summary>
	/// セーブデータ
	/// </summary>
	private byte[] SaveBuffer { get; set; }

	/// <summary>
	/// BGMの記録用
	/// </summary>
	private string LastBGM { get; set; }

	/// <summary>
	/// スタート時の位置
	/// </summary>
	private int StartPoint { get; set; }

	/// <summary>
	/// 通知用ビュー
	/// </summary>
	private FieldNotification Notification { get; set; }

	/// <summary>
	/// 移動ポイントのスプライト
	/// </summary>
	private UISprite movePointSprite;

	//--------------------------------------------------------------
	//パブリックメソッド
	//--------------------------------------------------------------

	public static FieldScreen CreateScreen(string mapName, int point, Direction dir) {
		FieldScreen fieldScreen = new GameObject("Field").AddComponent<FieldScreen>();
		fieldScreen.MapName = mapName;
		fieldScreen.StartPoint = point;
		fieldScreen.StartDir = dir;
		return fieldScreen;
	}

	public static FieldScreen CreateLoadScreen() {
		// SaveData.Read is called first so that SaveData.FieldBuffer holds the bytes from
		// GetScreenBuffer. ReadSaveData takes only MapName and LastBGM here, because InitScreen
		// needs the map name before InitField parses the rest. StartPoint and StartDir keep
		// default values, and the load path never uses them.
		SaveData.Read ();
		FieldScreen fieldScreen = new GameObject("Field").AddComponent<FieldScreen>();
		fieldScreen.SaveBuffer = SaveData.FieldBuffer;
		fieldScreen.ReadSaveData ();
		return fieldScreen;
	}

	public bool Collision(int x, int y) {
		// A tile is blocked when the map has a box there or when a character stands on it.
		if (this.Map.HasBox(x, y)) {
			return true;
		}
		if (this.LayerPanel.Collision(x, y)) {
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------
	//UIScreenオーバーライド
	//--------------------------------------------------------------

	protected override void InitScreen() {
		this.UserInteraction = true;

		this.LayerPanel = FieldPanel.CreateFieldPanel(OnCharacterClicked);
		this.Add(this.LayerPanel);

		// SetFieldCamera needs LayerPanel to exist, because it moves the panel and its children
		// onto the camera's layer.
		this.SetFieldCamera();
		this.MenuPanel = UIPanel.CreatePanelFromScene("field_button", SetMenuButton);
		this.Add(this.MenuPanel);

		SoundPlayer.PlayBGM(this.LastBGM);
		// Encounter state is reset whenever the screen starts. On the load path, FieldEncount.Read
		// in InitField then replaces it with the saved state.
		FieldEncount.Clear();

		this.Notification = FieldNotification.CreateNotification();
		// Tapping the notification removes it and connects the invention result screen.
		this.Notification.Click += delegate(UIView v) {
			this.Notification.Remove();
			ConnectLevel(InventionResultScreen.CreateScreen());
		};
		this.Add(this.Notification);

		// All setup that needs the loaded map runs in this callback. The Event and Switch layers
		// are hidden because the code uses them only as data: event numbers are read in
		// OnCharacterMoved, and point positions are found with Find.
		this.Map = UIUniMap.CreateUniMap(this.MapName, 0f, 0f, 1f, delegate(UIUniMap m) {
			this.Map.UserInteraction = true;
			this.LayerPanel.Add(this.Map);
			m.TilePressing += TilePressing;
			this.EventLayer = this.Map.GetLayer(FieldLayer.Event);
			if (this.EventLayer != null) {
				this.EventLayer.Active = false;
			}
			UniLayer switchLayer = this.Map.GetLayer(FieldLayer.Switch);
			if (switchLayer != null) {
				switchLayer.Active = false;
			}
			this.InitField(m);
		});
	}

	protected override void SuspendScreen() {
		// The current BGM is recorded when the screen is suspended so that ResumeScreen can
		// restart the field's music. The main camera clears depth only while the field is
		// suspended and switches back to Skybox on resume.
		this.LastBGM = SoundPlayer.LastBGM;
		UIApplication.MainCamera.clearFlags = CameraClearFlags.Depth;
	}

	protected override void ResumeScreen() {
		// Input returns on resume only when no script is pending. Otherwise OnFinished turns it
		// back on when the script ends.
		if (!this.ScriptExecutor.Exists) {
			this.EnableInteraction = true;
		}
		UIApplication.MainCamera.clearFlags = CameraClearFlags.Skybox;
		SoundPlayer.PlayBGM(this.LastBGM);
		this.Notification.UpdateNotify();
	}

	protected override void RestartScreen() {
		// Runs after returning from a battle that this field started. The party is recovered and
		// the game is saved, and clearing the flag limits this to once per battle.
		if (this.IsEncount) {
			this.IsEncount = false;
			Party.Recovery();
			SaveData.Write(true);
		}
	}

	protected override void ExitScreen() {
		TextResources.Delete("dialogue/" + this.MapName);
		FieldCharacterData.Clear();
		UIApplication.MainCamera.clearFlags = CameraClearFlags.Depth;
		MenuButton.Enable = true;
	}

	protected override bool OnBackKey() {
		// Back opens the menu screen only while the menu is shown. Otherwise it returns false and
		// does not handle the key.
		if (this.ActiveMenu) {
			ConnectLevel(MenuScreen.CreateScreen());
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------
	//プライベートメソッド
	//--------------------------------------------------------------

	/// <summary>
	/// タイルを押下した
	/// </summary>
	/// <param name="tx">タイル数</param>
	/// <param name="ty">タイル数</param>
	/// <param name="time">押している時間</param>
	private void TilePressing(UIUniMap map, int tx, int ty, float time) {
		// LimitMove returning true means the player accepted the tapped tile as a goal. The menu
		// is then hidden and the marker is placed at that tile's world position.
		if (this.Player.LimitMove(tx, ty)) {
			this.ActiveMenu = false;
			this.MovePointSprite.Active = true;
			this.MovePointSprite.Position = new Vector3(this.Map.ToWorldX(tx), this.Map.ToWorldY(ty), 500f);
		}
	}

	/// <summary>
	/// キャラクターが移動した
	/// </summary>
	private void OnCharacterMoved(FieldCharacter character, int tx, int ty, bool completed) {
		// While a script has events disabled, stepping onto tiles starts nothing.
		if (!this.ScriptExecutor.CanEvent) {
			return;
		}
		// Event-layer values are offset by one, so a tile holding 0 starts Event1, because Event0
		// is the opening script that InitField runs. A value of -1, or a map with no event layer,
		// means no event.
		int eventIndex = (this.EventLayer != null) ? this.EventLayer[tx, ty] : -1;
		if (eventIndex >= 0) {
			this.StartScript(eventIndex + 1);
		}
		// CanEvent is checked again because StartScript may just have started a script, which sets
		// it false while it runs. Random encounters are rolled only when no script took over.
		if (this.ScriptExecutor.CanEvent) {
			if (FieldEncount.IsEncount()) {
				// A battle clears pending scripts and locks input. IsEncount makes RestartScreen
				// recover the party and save after the battle.
				this.ScriptExecutor.Clear();
				this.EnableInteraction = false;
				this.IsEncount = true;
				FieldEffect.EncountEffect("Sounds/jgl/j_battle", "Sounds/bgm/" + FieldEncount.Data.Bgm, delegate() {
					ConnectLevel(BattleScreen.CreateScreen(FieldEncount.Data));
				});
			} else {
				// With no script pending, the menu appears when the move completes, and the marker
				// shows while the player is still moving.
				this.ActiveMenu = this.ScriptExecutor.Exists ? false : completed;
				this.MovePointSprite.Active = this.ScriptExecutor.Exists ? false : !completed;
			}
		}
	}

	/// <summary>
	/// キャラクターがクリックされた
	/// </summary>
	private void OnCharacterClicked(FieldCharacter character, int index) {
		this.StartScript(index, character);
	}

	/// <summary>
	/// フィールド用カメラの初期化
	/// </summary>
	private void SetFieldCamera() {
		int fieldLayer = Camera2D.GetEmptyLayer();
		// The camera starts at (0, -32, 9000), the same offset that FieldScript.SetCamera uses to
		// follow a character. It renders only the free layer that the panel is moved onto.
		this.FieldCamera = Camera2D.CreateCamera(new Vector3(0f, -32f, 9000f), VirtualScreen.rect, new Rect(0f, 0f, 1f, 1f), 0f, CameraClearFlags.Depth, new int[] { fieldLayer });
		UIApplication.MainCamera.depth = 1f;
		UIApplication.MainCamera.clearFlags = CameraClearFlags.Skybox;
		this.LayerPanel.SetCameraWithChildren(this.FieldCamera, fieldLayer);
	}

	/// <summary>
	/// メニューボタンの設定
	/// </summary>
	private void SetMenuButton(UIPanel panel) {
		panel["status"].Click += delegate(UIView v) {
			ConnectLevel(MenuScreen.CreateScreen());
		};
		panel["talk"].Click += delegate(UIView v) {
			// The hint script name comes from the active stage index padded to two digits, so
			// index "3" gives "hint03". Input stays off while the script runs and comes back in
			// Finished, which also destroys the script.
			MenuScriptExecutor script = MenuScriptExecutor.CreateScript(this, string.Format("hint{0:D2}", int.Parse(Variables.ActiveStageData.Index)));
			script.SetParent(this);
			script.Finished += delegate() {
				this.EnableInteraction = true;
				script.Destroy();
			};
			this.EnableInteraction = false;
			script.Run();
		};
		// The battle button is shown only when AppInfo.Debug is true. It sets IsEncount so that
		// the usual recovery and save happen afterward.
		panel["battle"].Active = AppInfo.Debug;
		panel["battle"].Click += delegate(UIView v) {
			this.IsEncount = true;
			ConnectLevel(BattleScreen.CreateScreen(EncountData.GetRandom(GameDebug.BattleButtonID)));
		};
	}

	/// <summary>
	/// スクリプトを実行する
	/// </summary>
	private void StartScript(int index, FieldCharacter character = null) {
		// Add starts the event at once. If the event is still pending afterward, input stays
		// locked until OnFinished.
		this.ScriptExecutor.Add(index, character);
		if (this.ScriptExecutor.Exists) {
			this.EnableInteraction = false;
		}
	}

	/// <summary>
	/// スクリプトの実行が終了した
	/// </summary>
	private void OnFinished(FieldScriptExecutor script) {
		// A finish callback that arrives after the screen has closed is ignored, so a closing
		// field does not turn its menu back on.
		if (this.Status == ScreenStatus.Closed) {
			return;
		}
		this.ActiveMenu = true;
		this.UserInteraction = true;
	}

	/// <summary>
	/// セーブデータの読み込み
	/// </summary>
	private void ReadSaveData() {
		// Only the two leading strings are read here. InitField reads the same buffer again from
		// the start and skips them.
		using (MemoryStream ms = new MemoryStream(this.SaveBuffer)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				this.MapName = br.ReadString();
				this.LastBGM = br.ReadString();
			}
		}
	}

	/// <summary>
	/// フィールドの初期化
	/// </summary>
	/// <param name="map">マップ</param>
	private void InitField(UIUniMap map) {
		// The executor is created first, because StartScript and the executor's Read both need it.
		// Its script's constructor reads Map and FieldCamera, which are already set at this point.
		this.CreateScript();
		if (this.SaveBuffer == null) {
			// On a new field, the player starts on the Switch-layer tile that Find returns for
			// StartPoint - 1, so point 1 looks for value 0. Event0 then runs as the map's opening
			// script.
			Vector2 startPoint = map.GetLayer(FieldLayer.Switch).Find(this.StartPoint - 1);
			this.Player = FieldCharacter.CreateCharacter(CharacterName.Goku, map, this, (int)startPoint.x, (int)startPoint.y);
			this.Player.Priority = 0.5f;
			this.Player.Dir = this.StartDir;
			this.LayerPanel.Add(this.Player);
			this.Player.Moved += OnCharacterMoved;
			this.FieldCamera.SetParent(this.Player);
			this.StartScript(0);
		} else {
			using (MemoryStream ms = new MemoryStream(this.SaveBuffer)) {
				using (BinaryReader br = new BinaryReader(ms)) {
					// These two reads skip MapName and LastBGM, which ReadSaveData has already
					// taken.
					br.ReadString();
					br.ReadString();
					int count = br.ReadInt32();
					for (int i = 0; i < count; i++) {
						FieldCharacter character = FieldCharacter.CreateCharacter(br, map, this);
						// Each character record is followed by a flag that marks the player, who
						// gets the same priority, move handler and camera as on the new-field
						// path. Characters are added in their saved order, so LayerPanel indexes
						// match the ones the script writer stored.
						if (br.ReadBoolean()) {
							this.Player = character;
							this.Player.Priority = 0.5f;
							this.Player.Moved += OnCharacterMoved;
							this.FieldCamera.SetParent(this.Player);
						}
						this.LayerPanel.Add(character);
					}
					// The flag is true when the camera had been moved off the player onto the
					// screen at save time. The three floats that follow then set the camera
					// position under whichever parent it now has.
					if (br.ReadBoolean()) {
						this.FieldCamera.SetParent(this);
					}
					this.FieldCamera.Position = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
					// Script state and encounter state are read last, matching the order that
					// GetScreenBuffer writes them.
					this.ScriptExecutor.Read(br);
					FieldEncount.Read(br);
				}
			}
		}
	}

	//--------------------------------------------------------------
	//スタティックメソッド
	//--------------------------------------------------------------

	public static byte[] GetScreenBuffer() {
		using (MemoryStream ms = new MemoryStream()) {
			using (BinaryWriter bw = new BinaryWriter(ms)) {
				// The first FieldScreen under the application is used, including inactive ones.
				// With none, the result is an empty array. The write order must stay in step with
				// ReadSaveData and InitField.
				FieldScreen[] ss = UIApplication.Instance.GetComponentsInChildren<FieldScreen>(true);
				if (ss != null && ss.Length > 0) {
					FieldScreen s = ss[0];
					bw.Write(s.MapName);
					// LastBGM is the field's BGM only while suspended (inactive); otherwise the
					// current BGM is the field's.
					bw.Write(s.Active ? SoundPlayer.LastBGM : s.LastBGM);
					bw.Write(s.LayerPanel.CharacterCount);
					foreach (FieldCharacter character in s.LayerPanel.Characters) {
						character.Write(bw);
						bw.Write(character == s.Player);
					}
					// Saves the flag that InitField uses: true when a script has parented the
					// camera to the screen rather than to the player.
					bw.Write(s.FieldCamera.transform.parent == s.transform);
					bw.Write(s.FieldCamera.X);
					bw.Write(s.FieldCamera.Y);
					bw.Write(s.FieldCamera.Z);
					s.ScriptExecutor.Write(bw);
					FieldEncount.Write(bw);
				}
				return ms.ToArray();
			}
		}
	}

	private void CreateScript() {
		// MapName also serves as the name of the script class that the executor creates.
		this.ScriptExecutor = FieldScriptExecutor.CreateExecutor(this.MapName);
		this.ScriptExecutor.SetParent(this);
		this.ScriptExecutor.Finished += OnFinished;
	}
}
