/*
 * Shows a modal detail view for one invention. It lists each required material and marks
 * shortages, then slides its panels in, and it treats a click anywhere as input. If the invention
 * is not completed and every material is available, a click asks whether to create it; otherwise a
 * click closes the screen. Creating a new item can play the completion sprites before the details
 * are refreshed and input is restored. Closing slides the panels out, calls Finished and removes
 * the screen, and a coroutine keeps the input device off while a transition or level load is in
 * progress.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class InventionDetailScreen : UIScreen {
		/// <summary> UIがスライドする時間 </summary>
		protected static readonly float AnimationTime = 0.30F;
		/// <summary> 発明品 </summary>
		private Invention InventionItem { get; set; }
		/// <summary> 開き終わった時に呼ばれるコール </summary>
		protected System.Action<InventionDetailScreen> Finished { get; set; }
		/// <summary> メインパネル </summary>
		private UIPanel MainPanel { get; set; }
		/// <summary> 詳細パネル </summary>
		private UIPanel DetailPanel { get; set; }
		/// <summary> 下部パネル </summary>
		private UIPanel BottomPanel { get; set; }
		/// <summary> 発明作成素材不足かどうか </summary>
		private bool NotEnoughMaterial { get; set; }
		/// <summary> 新規発明作成したかどうか </summary>
		private bool MakedInvention { get; set; }

		/// <summary>
		/// インスタンス生成
		/// </summary>
		/// <param name="invention">発明品</param>
		/// <param name="finished">終了時のイベント</param>
		/// <returns> InventionDetailScreen </returns>
		public static InventionDetailScreen CreateScreen( Invention invention, System.Action<InventionDetailScreen> finished ) {
				var screen = new GameObject( "InventionDetailScreen" ).AddComponent<InventionDetailScreen>();
				screen.InventionItem = invention;
				screen.Finished = finished;
				// InitScreen is called only after InventionItem and Finished are assigned, because
				// the panel setup it starts reads the invention.
				screen.InitScreen();
				return screen;
		}

		/// <summary>
		/// パネル操作
		/// </summary>
		protected override void InitScreen() {
				Banners.EnableBanner = false;
				UIPanel.CreatePanelFromSceneAsync( "invention_detail", p => OnSceneLoaded( p ) );
				// This coroutine keeps the input device disabled until any transition or level
				// load has ended.
				StartCoroutine( CheckUserInteraction() );
		}

		/// <summary>
		/// BackボタンがDevice含めて押されたら
		/// </summary>
		protected void PrevScreen() {
				SoundPlayer.PlaySE( "Sounds/se/s_cancel" );
				// 操作禁止
				UserInteraction = false;
				// Finished runs when the detail panel's slide-out completes, and before
				// RemoveSelf.
				SetEndAnimation( () => {
						if ( Finished != null ) {
								Finished( this );
						}
						RemoveSelf();
				} );
		}

		/// <summary>
		/// 当たり判定
		/// </summary>
		/// <param name="x">X</param>
		/// <param name="y">Y</param>
		/// <returns> true </returns>
		public override bool Contains( float x, float y ) {
				// Returning true for every point makes the whole screen receive touches, so a
				// click anywhere reaches OnClicked.
				return true;
		}

		/// <summary>
		/// 確認画面含めて発明品クリックすると戻る
		/// </summary>
		/// <param name="v"> NULL </param>
		protected override void OnClicked( Vector2 v, bool hit ) {
				// The confirm prompt appears only for an invention that is not completed and has
				// enough materials. The invention's name replaces %N in the text, and the window
				// is raised 100 in Z so it draws above the detail panels.
				if ( !InventionItem.Completed && !NotEnoughMaterial ) {
						UserInteraction = false;
						var yesno = YesNoWindow.CreateWindow( TextResources.GetString( "window", "invention_detail_confirm" ).Replace( "%N", InventionItem.Data.DisplayName ), ( w, select ) => {
								if ( select == YesNoWindow.Selection.Yes ) {
										OnYesClicked();
								} else {
										PrevScreen();
								}
								w.RemoveSelf();
						} );
						yesno.Z += 100;
						UIApplication.Add( yesno );
				} else {
						PrevScreen();
				}
		}

		/// <summary>
		/// シーンロード完了時
		/// </summary>
		/// <param name="panel"></param>
		private void OnSceneLoaded( UIPanel panel ) {
				this.Add( panel );
				MainPanel = panel;
				// パネル
				DetailPanel = panel["panel_detail"] as UIPanel;
				BottomPanel = panel["bottom_win"] as UIPanel;
				// 発明品画像
				MainPanel["sprite_word"].Active = false;
				// 詳細パネル設定
				SetDetailPanel();
				// スライドイン演出開始
				SetStartAnimation( panel );
				// ユーザー操作許可
				UserInteraction = true;
		}

		/// <summary>
		/// 詳細パネル設定
		/// </summary>
		private void SetDetailPanel() {
				// 足りない素材をふるい
				NotEnoughMaterial = false;
				// Material i is shown in its "_label"/"_num" pair when the bag count covers the
				// requirement, and in its "_shortage" pair otherwise. The numbers are formatted as
				// two digits each, so 3 owned of 5 reads "03/05". A single short material sets
				// NotEnoughMaterial.
				for ( int i = 0; i < InventionItem.Data.Materials.Count; i++ ) {
						string id = InventionItem.Data.Materials[i];
						var mtrl = InventionBag.GetMaterial( id );
						if ( mtrl.Count >= InventionItem.Data.MaterialCounts[i] ) {
								DetailPanel[string.Empty + i + "_label"].Active = true;
								DetailPanel[string.Empty + i + "_num"].Active = true;
								DetailPanel[string.Empty + i + "_label_shortage"].Active = false;
								DetailPanel[string.Empty + i + "_num_shortage"].Active = false;
								( DetailPanel[string.Empty + i + "_label"] as UILabel ).Text = mtrl.DisplayName;
								( DetailPanel[string.Empty + i + "_num"] as UILabel ).Text = string.Format( "{0:00}/{1:00}", mtrl.Count, InventionItem.Data.MaterialCounts[i] );
						} else {
								DetailPanel[string.Empty + i + "_label"].Active = false;
								DetailPanel[string.Empty + i + "_num"].Active = false;
								DetailPanel[string.Empty + i + "_label_shortage"].Active = true;
								DetailPanel[string.Empty + i + "_num_shortage"].Active = true;
								( DetailPanel[string.Empty + i + "_label_shortage"] as UILabel ).Text = mtrl.DisplayName;
								( DetailPanel[string.Empty + i + "_num_shortage"] as UILabel ).Text = string.Format( "{0:00}/{1:00}", mtrl.Count, InventionItem.Data.MaterialCounts[i] );
								NotEnoughMaterial = true;
						}
				}

				// In debug builds this flag clears the shortage, so creation is offered even when
				// materials are missing.
				if ( AppInfo.Debug && GameDebug.InventionAllways ) {
						NotEnoughMaterial = false;
				}

				// A completed invention is shown in full colour with the expansion animation. The
				// bottom message distinguishes one created during this visit (MakedInvention, set
				// only in OnYesClicked) from one created earlier.
				if ( InventionItem.Completed ) {
						DetailPanel["black"].Active = false;
						DetailPanel["image"][InventionItem.Data.Id].Active = true;
						DetailPanel["image"][InventionItem.Data.Id]["image"].SetColor( 1.0F, 1.0F, 1.0F, 1 );
						DetailPanel["image"][InventionItem.Data.Id]["name"].Active = true;
						// 読み込み演出
						AbstractMenuScreen.ExpansionAnimation( DetailPanel["image"][InventionItem.Data.Id]["image"] );

				} else {
						// For an invention not yet completed, the black overlay appears only when
						// materials are short. The image is a silhouette at 0.5 alpha, and the
						// message reads ng or ok depending on the shortage.
						DetailPanel["black"].Active = NotEnoughMaterial;
						DetailPanel["image"][InventionItem.Data.Id].Active = true;
						DetailPanel["image"][InventionItem.Data.Id]["image"].SetColor( 0.0F, 0.0F, 0.0F, 0.5f );
						DetailPanel["image"][InventionItem.Data.Id]["name"].Active = true;
				}

				// 作成出来たら
				if ( InventionItem.Completed ) {
						
						// 新規作成したら
						if ( MakedInvention ) {
								( BottomPanel["label"] as UILabel ).Text = TextResources.GetString( "window", "invention_message_complete" );
						// あたらしい画面で見た時
						} else {
								( BottomPanel["label"] as UILabel ).Text = TextResources.GetString( "window", "invention_message_completed" );
						}
				} else if ( NotEnoughMaterial ) {
						( BottomPanel["label"] as UILabel ).Text = TextResources.GetString( "window", "invention_message_ng" );
				} else {
						( BottomPanel["label"] as UILabel ).Text = TextResources.GetString( "window", "invention_message_ok" );
				}
		}

		/// <summary>
		/// 入場演出
		/// </summary>
		/// <param name="panel"></param>
		private void SetStartAnimation( UIPanel panel ) {
				// Each tween targets the panel's current X, and only then is the panel moved one
				// screen width to the right. The bottom panel follows 0.1 s later, and the
				// background fades in from alpha 0.
				DetailPanel.To( Easing.OutExpo, "X", DetailPanel.X, "time", AnimationTime );
				DetailPanel.X += VirtualScreen.Width;
				BottomPanel.To( Easing.OutExpo, "delay", 0.1F, "X", BottomPanel.X, "time", AnimationTime );
				BottomPanel.X += VirtualScreen.Width;
				MainPanel["bg"].ColorA = 0;
				MainPanel["bg"].To( Easing.OutExpo, "alpha", 1.0F, "time", AnimationTime );
		}

		/// <summary>
		/// 退場演出
		/// </summary>
		/// <param name="finished"></param>
		private void SetEndAnimation( System.Action finished ) {
				// The slide-out mirrors the entrance. Here the detail panel is the one delayed by
				// 0.1 s, and its completion callback is what runs finished.
				DetailPanel.To( s => {
						if ( finished != null ) {
								finished();
						}
				}, Easing.OutExpo, "delay", 0.1F, "X", DetailPanel.X + VirtualScreen.Width, "time", AnimationTime );
				BottomPanel.To( Easing.OutExpo, "X", BottomPanel.X + VirtualScreen.Width, "time", AnimationTime );
				MainPanel["bg"].To( Easing.OutExpo, "alpha", 0, "time", AnimationTime );
		}

		/// <summary>
		/// 確認Yesウィンドウで発明を作成する
		/// </summary>
		private void OnYesClicked() {
				// 新規作成なら
				if ( InventionBag.Create( InventionItem.Data.Id ) ) {
						// The completion animation runs only if the invention was not already
						// completed and its count has now reached Norma. It stops the BGM, plays
						// the word sprite once, then restores the stage BGM and plays the
						// completion sprite. Input is re-enabled only when the completion sprite
						// finishes.
						MakedInvention = true;
						// 作成アニメーション
						if ( !InventionItem.Completed && InventionItem.Count >= InventionItem.Data.Norma ) {
								SoundPlayer.StopBGM();
								InventionItem.Completed = true;
								var sprite = MainPanel["sprite_word"] as UISprite;
								sprite.Active = true;
								sprite.PlayCount = 1;
								sprite.FinishHandler += s => {
										SoundPlayer.PlayBGM( "Sounds/bgm/b_stage" );
										sprite.Active = false;
										var spr_comp = MainPanel["sprite_completion"] as UISprite;
										spr_comp.Active = true;
										spr_comp.PlayCount = 1;
										spr_comp.RemoveOnFinished = true; // 演出終了時に自動で消える
										// アニメーション終了時に詳細を設定
										SetDetailPanel();
										spr_comp.FinishHandler += s2 => {
												spr_comp.Active = false;
												// The achievement check is passed the total number
												// of completed inventions.
												Achievement.Unlock( InventionBag.GetCompleteCount(), new string[] { "invention" } );
												UserInteraction = true;
										};
								};
						} else {
								SetDetailPanel();
								UserInteraction = true;
						}
				}
		}

		/// <summary>
		/// 確認Noウィンドウ
		/// </summary>
		/// <param name="obj"></param>
		private void OnNoClicked( UIView obj ) {
				PrevScreen();
		}

		// ローディング終了待ち
		protected IEnumerator CheckUserInteraction() {
				InputDevice.Enabled = false;
				// The loop checks once per frame until neither the screen transition nor a Unity
				// level load is in progress.
				while ( IsTransition || Application.isLoadingLevel ) {
						yield return 0;
				}
				InputDevice.Enabled = true;
		}
}
