/*
 * Runs the growth screen, where the player spends points to raise defence, power, speed and
 * technic on a Status object that is edited in place. InitMenuScreen snapshots the starting growth
 * values into BackupAbility, subscribes to the bonus point timer and loads the "menu_grow" panel.
 * OnSceneLoaded then binds the status panel, point counter, row buttons and tabs, and starts the
 * slide-in. Every raise goes through SetAllAbility, which redraws all four rows from ActiveStatus
 * and plays the skill-acquired boards. Going back compares the current values with the snapshot
 * and asks before discarding them, and ExitScreen removes the timer subscription that
 * InitMenuScreen added.
 */
using UnityEngine;
using Cydetec;

/// <summary>
/// 成長画面
/// </summary>
public class GrowScreen : AbstractMenuScreen {
		/// <summary> チャタリング判定の時間 </summary>
		private static readonly float ChatteringTime = 0.3f;
		/// <summary>
		/// ステータス名
		/// </summary>
		private static readonly string[] StatusNames = {
				"grow_defence",
				"grow_power",
				"grow_speed",
				"grow_technic"
		};

		/// <summary> プレイヤーの情報 </summary>
		private Status ActiveStatus { get; set; }
		/// <summary> 所持ポイント </summary>
		private UINumber GrowPoint { get; set; }
		/// <summary> 成長画面のレイアウト </summary>
		private UIPanel GrowLayout { get; set; }
		/// <summary> 初期振り分けステータス保存 </summary>
		private Ability BackupAbility { get; set; }
		/// <summary> 変更確認 </summary>
		private bool IsChanged { get { return ActiveStatus.Growth.Power != BackupAbility.Power || ActiveStatus.Growth.Defence != BackupAbility.Defence || ActiveStatus.Growth.Technic != BackupAbility.Technic || ActiveStatus.Growth.Speed != BackupAbility.Speed; } }

		/// <summary>
		/// 新規インスタンス生成
		/// </summary>
		/// <param name="status">変更対象ステータス</param>
		/// <returns> GrowScreen </returns>
		public static GrowScreen CreateScreen( Status status ) {
				// The given Status is not copied: the up buttons increment its Growth values
				// directly, so the caller's object holds the new allocation once the screen
				// closes.
				var screen = new GameObject( "GrowScreen" ).AddComponent<GrowScreen>();
				screen.ActiveStatus = status;
				return screen;
		}

		/// <summary>
		/// チュートリアル用新規インスタンス生成
		/// </summary>
		/// <param name="status">変更対象ステータス</param>
		/// <param name="script">動く用スクリプト</param>
		/// <returns> GrowScreen </returns>
		public static GrowScreen CreateTutorial( Status status, string script ) {
				var screen = new GameObject( "GrowScreen" ).AddComponent<GrowScreen>();
				screen.ActiveStatus = status;
				// Identical to CreateScreen except that a MenuScriptExecutor built from the script
				// text is attached to drive the tutorial.
				screen.ScriptExecutor = MenuScriptExecutor.CreateScript( screen, script );
				return screen;
		}

		/// <summary>
		/// パネルを新規生成
		/// </summary>
		/// <param name="loaded">生成完了時のコール</param>
		protected override void InitMenuScreen( System.Action<UIPanel> loaded ) {
				// 初期振り分けステータスを保存
				BackupAbility = ActiveStatus.Growth.Clone();
				// ポイント監視
				BonusPointTimer.PointUpdated += OnPointUpdated;
				// 成長画面パネルを新規生成
				GrowLayout = UIPanel.CreatePanelFromScene( "menu_grow", p => {
						// 成長画面のシーンのロード終了
						OnSceneLoaded( p );
						// 生成完了通知
						loaded( p );
				} );
		}

		/// <summary>
		/// 短時間中断から帰ってきた時の処理
		/// </summary>
		protected override void ResumeScreen() {
				// SetAllAbility re-reads points and abilities from ActiveStatus, so the rows match
				// the current values after the screen resumes.
				base.ResumeScreen();
				// ただし、ステータスアニメーション付き
				SetAllAbility();
		}

		/// <summary>
		/// 終了
		/// </summary>
		protected override void ExitScreen() {
				// This removes the handler added in InitMenuScreen. The event is reached through
				// the type, so without this it would keep calling OnPointUpdated on a screen that
				// has already exited.
				base.ExitScreen();
				// BonusTimerの解放
				BonusPointTimer.PointUpdated -= OnPointUpdated;
		}

		/// <summary>
		/// 前の画面に戻る
		/// </summary>
		protected override void PrevScreen() {
				// IsChanged compares each of the four growth values with the snapshot. For
				// example, if Power was 2 on entry and is now 3, the cancel prompt opens instead
				// of leaving at once.
				if ( IsChanged ) {
						SetCancelWindow();
				} else {
						PrevLevel();
				}
		}

		/// <summary>
		/// ポイントが増えたら
		/// </summary>
		private void OnPointUpdated() {
				// Only the point counter is refreshed here; whether each up button is enabled is
				// recomputed on the next SetAllAbility call.
				GrowPoint.Number = ActiveStatus.Point;
		}

		/// <summary>
		/// 成長画面シーンがロードされたら
		/// </summary>
		/// <param name="panel">成長画面のパネル</param>
		private void OnSceneLoaded( UIPanel panel ) {
				// プレイヤーステータスパネル生成
				ActiveStatus.SetStatusPanel( panel["status"] as UIPanel );
				// 所持ポイント初期化
				GrowPoint = panel["num_growpoint"] as UINumber;
				// ステータス設定
				SetAllAbility( false );
				// ボタン挙動を初期化
				SetButtonAction();
				// ボタン押されたら
				panel["tab"]["equip"].Click += v => ConnectLevel( EquipScreen.CreateScreen( ActiveStatus ) );
				panel["tab"]["technic"].Click += v => ConnectLevel( SkillScreen.CreateScreen( ActiveStatus ) );
				// The enter tab calls PrevLevel directly, skipping the IsChanged check, so it
				// keeps the new allocation instead of asking to discard it.
				panel["tab"]["enter"].Click += v => PrevLevel();
				// The reset tab is shown only once Function.Reset is unlocked.
				panel["tab"]["reset"].Active = GameFunction.IsUnlocked( Function.Reset );
				panel["tab"]["reset"].Click += v => SetResetWindow();
				// 入場演出開始
				SetStartAnimation( panel );
		}

		/// <summary>
		/// パネル設定
		/// </summary>
		/// <param name="name">ステータス名</param>
		/// <param name="now">現在の値</param>
		/// <param name="up">成長に割り振った値</param>
		/// <param name="cost">つかうポイント</param>
		/// <param name="canup">成長可能？</param>
		public void SetAbility( string name, int now, int up, int cost, bool canup ) {
				// The row panel is looked up as "grow_" + name, so name must be one of defence,
				// power, speed or technic to match the children of the layout.
				var panel = GrowLayout["grow_" + name] as UIPanel;
				// 表示数値
				( panel["num_now"] as UINumber ).Number = now;
				// つかうポイント
				( panel["num_cost"] as UINumber ).Number = cost;
				// ボタン有効/無効
				panel["button_up"].Active = ActiveStatus.Point >= cost && canup;
				// Exactly one of the two buttons is visible. For example, with 5 points and a cost
				// of 6, button_up is hidden and button_up_no is shown even when canup is true.
				panel["button_up_no"].Active = !panel["button_up"].Active;
		}

		/// <summary>
		/// ステータス設定
		/// </summary>
		/// <param name="animation">アニメーションするかどうか</param>
		private void SetAllAbility( bool animation = true ) {
				// 所持ポイント
				GrowPoint.Number = ActiveStatus.Point;
				// 防御
				SetAbility( "defence", ActiveStatus.Defence, ActiveStatus.Growth.Defence, ActiveStatus.Growth.DefenceCost, ActiveStatus.CanDefenceUp );
				// 攻撃
				SetAbility( "power", ActiveStatus.Power, ActiveStatus.Growth.Power, ActiveStatus.Growth.PowerCost, ActiveStatus.CanPowerUp );
				// 速度
				SetAbility( "speed", ActiveStatus.Speed, ActiveStatus.Growth.Speed, ActiveStatus.Growth.SpeedCost, ActiveStatus.CanSpeedUp );
				// 技能
				SetAbility( "technic", ActiveStatus.Technic, ActiveStatus.Growth.Technic, ActiveStatus.Growth.TechnicCost, ActiveStatus.CanTechnichUp );
				// スキル獲得演出
				StartCoroutine( StartSkillAnimation() );
				// ステータス
				ActiveStatus.SetStatusPanel( GrowLayout["status"] as UIPanel );
		}

		/// <summary>
		/// ボタン挙動を初期化
		/// </summary>
		private void SetButtonAction() {
				// DEF up
				GrowLayout["grow_defence"]["button_up"].Click += v => {
						// A click adds one to the growth value without checking points itself. The
						// affordability check is the Active state set in SetAbility, and
						// SetAllAbility then redraws every row with the new cost and point values.
						++ActiveStatus.Growth.Defence;
						SetAllAbility();
				};
				// Pressing reports t, the time the button has been held. Nothing happens before
				// 0.3 s; after that, each callback adds another point and plays the decide sound,
				// which gives auto-repeat while the button is held.
				GrowLayout["grow_defence"]["button_up"].Pressing += ( v, p, t ) => {
						if ( t >= ChatteringTime ) {
								SoundPlayer.PlaySE( "Sounds/se/s_decide" );
								++ActiveStatus.Growth.Defence;
								SetAllAbility();
						}
				};
				// The row's info button opens an OK window with the window text stored under
				// "ability_defence".
				GrowLayout["grow_defence"]["button"].Click += v => SetExplainWindow( "ability_defence" );
				// POW up
				GrowLayout["grow_power"]["button_up"].Click += v => {
						// The power, speed and technic rows repeat the defence wiring, each with
						// its own growth field and explanation key.
						++ActiveStatus.Growth.Power;
						SetAllAbility();
				};
				GrowLayout["grow_power"]["button_up"].Pressing += ( v, p, t ) => {
						if ( t >= ChatteringTime ) {
								SoundPlayer.PlaySE( "Sounds/se/s_decide" );
								++ActiveStatus.Growth.Power;
								SetAllAbility();
						}
				};
				GrowLayout["grow_power"]["button"].Click += v => SetExplainWindow( "ability_power" );
				// SPE up
				GrowLayout["grow_speed"]["button_up"].Click += v => {
						++ActiveStatus.Growth.Speed;
						SetAllAbility();
				};
				GrowLayout["grow_speed"]["button_up"].Pressing += ( v, p, t ) => {
						if ( t >= ChatteringTime ) {
								SoundPlayer.PlaySE( "Sounds/se/s_decide" );
								++ActiveStatus.Growth.Speed;
								SetAllAbility();
						}
				};
				GrowLayout["grow_speed"]["button"].Click += v => SetExplainWindow( "ability_speed" );
				// TEC up
				GrowLayout["grow_technic"]["button_up"].Click += v => {
						++ActiveStatus.Growth.Technic;
						SetAllAbility();
				};
				GrowLayout["grow_technic"]["button_up"].Pressing += ( v, p, t ) => {
						if ( t >= ChatteringTime ) {
								SoundPlayer.PlaySE( "Sounds/se/s_decide" );
								++ActiveStatus.Growth.Technic;
								SetAllAbility();
						}
				};
				GrowLayout["grow_technic"]["button"].Click += v => SetExplainWindow( "ability_technic" );
		}

		/// <summary>
		/// スキル獲得演出
		/// </summary>
		/// <returns> IEnumerator </returns>
		private System.Collections.IEnumerator StartSkillAnimation() {
				// 新規獲得スキル一覧
				var skills = ActiveStatus.SetNewSkills();
				// 獲得スキルあり
				if ( skills.Count > 0 ) {
						// 操作禁止
						UserInteraction = false;
						// それぞれの効果の獲得演出
						foreach ( var skill in skills ) {
								// 演出終りまで待つ
								yield return StartCoroutine( CreateSkillBoard( skill ) );
						}
						// 操作許可
						UserInteraction = true;
						// IEnumerator終了
						yield break;
				}
		}

		/// <summary>
		/// スキル獲得演出画面生成
		/// </summary>
		/// <param name="data">獲得スキルボタン</param>
		/// <returns>IEnumerator</returns>
		private System.Collections.IEnumerator CreateSkillBoard( ItemData data ) {
				// 終了完了判定
				var completed = false;
				// 獲得スキル告知パネル生成
				UIPanel.CreatePanelFromSceneAsync( "menu_grow_win", p => {
						// アプリケーションに追加
						UIApplication.Add( p );
						// スキルの名前を表示
						( p["grow_win"]["info_label"] as UILabel ).Text = data.DisplayName;
						// 獲得画面アニメーションの設定
						var panel = p["grow_win"];
						// The board starts at alpha 0 and fades in over 0.5 s. The second tween
						// waits 1.5 s, fades out over 0.5 s and then removes the panel.
						panel.ColorA = 0;
						// 現れる
						panel.To( Easing.OutExpo, "time", 0.5F, "alpha", 1 );
						// 一定時間表示後、消える
						panel.To( o => {
								// Setting completed ends the polling loop below, which finishes
								// this coroutine so StartSkillAnimation can show the next skill's
								// board.
								p.RemoveSelf();
								// 消したら終了
								completed = true;
						}, Easing.InExpo, "delay", 1.5f, "time", 0.5F, "alpha", 0 );
				} );
				// 終了判定時までwhile
				while ( !completed ) {
						// The loop checks the flag once per frame and stops only when the fade-out
						// callback sets it.
						yield return 0;
				}
		}

		/// <summary>
		/// 成長画面表示後のパネル演出
		/// </summary>
		/// <param name="panel">成長画面パネル</param>
		private void SetStartAnimation( UIPanel panel ) {
				// 成長パネルを格納するリスト初期化
				var panels = new System.Collections.Generic.List<UIView>();
				// それぞれの成長パネルをリストに格納
				foreach ( string name in StatusNames ) {
						// Rows are gathered in StatusNames order and then sorted by Y, so i
						// follows their vertical order. Each tween targets the row's current X,
						// and only after that is the row moved off screen: even indexes start one
						// screen width to the right and odd ones to the left. For example, a row
						// at X=100 with i=0 starts at 100+Width and slides back to 100. The
						// comparator truncates the Y difference to int, so rows less than 1 apart
						// compare as equal.
						panels.Add( panel[name] );
				}
				// リストをソート
				panels.Sort( ( UIView v1, UIView v2 ) => ( int ) ( v1.Y - v2.Y ) );
				// それぞれの演出を設定
				for ( int i = 0; i < panels.Count; i++ ) {
						// 到達定義
						UIView p = panels[i];
						// 到達地点に動かすアニメーション
						p.To( Easing.OutExpo, "time", AnimationTime, "x", p.X );
						// 初期地点を偶数/奇数で左右に設定
						p.X += i % 2 == 0 ? VirtualScreen.Width : -VirtualScreen.Width;
				}
		}

		/// <summary>
		/// ステータスの説明
		/// </summary>
		/// <param name="label">説明ラベル</param>
		private void SetExplainWindow( string label ) {
				// Input stays blocked while the explanation is open, and the close callback
				// re-enables it and removes the window.
				UserInteraction = false;
				var window = OKWindow.CreateWindow( TextResources.GetString( "window", label ), w => {
						w.RemoveSelf();
						UserInteraction = true;
				} );
				UIApplication.Add( window );
		}

		/// <summary>
		/// 初期振り分けに戻すYesNo
		/// </summary>
		private void SetResetWindow() {
				UserInteraction = false;
				// Growth.Init and the redraw run only on Yes. Either answer re-enables input and
				// removes the window.
				var window = YesNoWindow.CreateWindow( TextResources.GetString( "window", "reset" ), ( w, s ) => {
						if ( s == YesNoWindow.Selection.Yes ) {
								ActiveStatus.Growth.Init();
								SetAllAbility();
						}
						UserInteraction = true;
						w.RemoveSelf();
				} );
				UIApplication.Add( window );
		}

		/// <summary>
		/// 振り分けキャンセルYesNo
		/// </summary>
		private void SetCancelWindow() {
				UserInteraction = false;
				// On No the current allocation is kept and the player stays on this screen.
				var window = YesNoWindow.CreateWindow( TextResources.GetString( "window", "grow_cancel" ), ( w, s ) => {
						if ( s == YesNoWindow.Selection.Yes ) {
								// All four values are restored from the backup so IsChanged is
								// false before leaving. Init refunds first, so the charges below
								// never meet the balance's floor of 0.
								ActiveStatus.Growth.Init();
								ActiveStatus.Growth.Power = BackupAbility.Power;
								ActiveStatus.Growth.Defence = BackupAbility.Defence;
								ActiveStatus.Growth.Technic = BackupAbility.Technic;
								ActiveStatus.Growth.Speed = BackupAbility.Speed;
								PrevLevel();
						}
						UserInteraction = true;
						w.RemoveSelf();
				} );
				UIApplication.Add( window );
		}
}
