/*
 * Shows help as a ring of pages that can be flicked or stepped with buttons. The starting page
 * comes from the "help" text resource, keyed by the type name of the previous screen. SetPage
 * wraps the index around the page count, keeps active only the current page and its two
 * neighbours, places them at -Width, 0 and +Width, and moves the page indicator. Each slide
 * animates the Pages container by one screen width, and SetPage then snaps the container back to
 * 0.
 */
using UnityEngine;
using Cydetec;

public class HelpScreen : AbstractMenuScreen {
		/// <summary>
		/// ページ数
		/// </summary>
		private int Now { get; set; }
		private int Max { get; set; }
		private UIPanel Pages { get; set; }
		private UIPanel Layouts { get; set; }

		/// <summary>
		/// 作成
		/// </summary>
		/// <returns> HelpScreen </returns>
		public static HelpScreen CreateScreen() {
				var screen = new GameObject( "HelpScreen" ).AddComponent<HelpScreen>();
				return screen;
		}

		/// <summary>
		/// Menu下のボタンを押したら
		/// </summary>
		protected override void LoadMenuButton() {
		}

		/// <summary>
		/// パネルを読み込む
		/// </summary>
		protected override void InitMenuScreen( System.Action<UIPanel> loaded ) {
				Layouts = UIPanel.CreatePanelFromScene( "help", p => {
						OnPanelLoaded( p );
						loaded( p );
				} );
		}

		/// <summary>
		/// パネルを読み込んだら
		/// </summary>
		/// <param name="panel">読み込んだパネル</param>
		private void OnPanelLoaded( UIPanel panel ) {
				// ページを読み込む
				Pages = panel["pages"] as UIPanel;
				// 前の画面で遷移時のコールすき
				if ( Prev != null ) {
						// The "help" entry for the previous screen's type name must be an integer
						// string; int.Parse throws if it is not. With no previous screen, Now
						// keeps its default of 0.
						Now = int.Parse( TextResources.GetString( "help", Prev.GetType().ToString() ) );
				}
				// ページを設定
				SetPage( Now );

				// フリックかボタン押すらした時ページ遷移演出をする
				Pages.Flick += ( sender, x, y ) => {
						// A leftward flick (negative x) goes to the next page and a rightward one
						// to the previous page; x of 0 does nothing.
						if ( x < 0 ) {
								NextPage();
						} else if ( x > 0 ) {
								PrevPage();
						}
				};
				panel["panelpage"]["button_next"].Click += v => NextPage();
				panel["panelpage"]["button_back"].Click += v => PrevPage();
		}

		/// <summary>
		/// 次ページ遷移
		/// </summary>
		private void NextPage() {
				UserInteraction = false;
				// Input stays blocked for the 0.3 s slide. SetPage then resets Pages.X to 0 and
				// lays the neighbours out around the new page, so the container never drifts.
				Pages.To( s => {
						UserInteraction = true;
						SetPage( Now + 1 );
				}, Easing.OutExpo, "x", Pages.X - VirtualScreen.Width, "time", 0.3F );
		}

		/// <summary>
		/// 前ページ遷移
		/// </summary>
		private void PrevPage() {
				UserInteraction = false;
				Pages.To( s => {
						UserInteraction = true;
						SetPage( Now - 1 );
				}, Easing.OutExpo, "x", Pages.X + VirtualScreen.Width, "time", 0.3F );
		}

		/// <summary>
		/// ページアイコンを現在のページに移動
		/// </summary>
		private void SetPageIcon() {
				// The "on" marker is moved to the world position of the indicator under "off"
				// whose two-digit name matches the current page.
				Layouts["on"].Position = Layouts["off"][string.Format( "{0:D2}", Now )].WorldPosition;
				Layouts["on"].Z++;
		}

		/// <summary>
		/// ページのゲートアウトと、左右を移動ページにする
		/// </summary>
		/// <param name="page">表示ページ番号</param>
		private void SetPage( int page ) {
				Pages.X = 0;
				// Mathf.Repeat wraps in both directions. With 5 pages, page 5 becomes 0, and when
				// Now is 0 the previous page is 4.
				Now = ( int ) Mathf.Repeat( page, Pages.Count );
				int prev = ( int ) Mathf.Repeat( Now - 1, Pages.Count );
				int next = ( int ) Mathf.Repeat( Now + 1, Pages.Count );
				GetPage( Now ).X = 0;
				GetPage( prev ).X = -VirtualScreen.Width;
				GetPage( next ).X = VirtualScreen.Width;
				// All pages are hidden first, so only the current page and its neighbours are
				// active and drawn during a slide.
				Pages.ForEach( v => v.Active = false );
				GetPage( Now ).Active = true;
				GetPage( prev ).Active = true;
				GetPage( next ).Active = true;
				SetPageIcon();
		}

		/// <summary>
		/// 画面遷移用番号からラベルに変換
		/// </summary>
		/// <param name="page">nowページの番号</param>
		/// <returns> page延長のパネル </returns>
		private UIView GetPage( int page ) {
				// Page children are named with two zero-padded digits, so page 3 is looked up as
				// "03".
				return Pages[string.Format( "{0:D2}", page )];
		}
}
