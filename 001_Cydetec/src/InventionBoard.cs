/*
 * Shows one group of inventions per page. SetPage maps the page to a group id, fills dataList from
 * InventionBag, and sets up each numbered slot. If the group's first invention is not opened,
 * every slot is hidden and the lock is shown. Slot clicks are resolved through dataList at click
 * time, so they follow whichever page is currently set.
 */
using UnityEngine;
using System.Collections.Generic;
using Cydetec;

public class InventionBoard : AbstractPageBoard {
		private List<Invention> dataList = new List<Invention>();
		private System.Action<InventionBoard, Invention> OnItemClick;

		public static InventionBoard CreateInventionBoard( UIPanel.SceneLoadedCallBack cb, System.Action<InventionBoard, Invention> onItemClick ) {
				var board = new GameObject( "invention_top_board" ).AddComponent<InventionBoard>();
				// When loading finishes, the caller's callback runs first, then OnLoadLevel wires
				// the slot clicks and enables input.
				board.LoadLevelAsync( "invention_top_board", p => {
						cb( p );
						board.OnLoadLevel();
				} );
				board.OnItemClick = onItemClick;
				return board;
		}

		public void ResetPage() {
				for ( int i = 0; i < Count; i++ ) {
						if ( this[i.ToString()] != null ) {
								// Slots whose index is beyond the data count are given null, which
								// hides them.
								SetItemPanel( this[i.ToString()] as UIPanel, i < dataList.Count ? dataList[i] : null );
						}
				}
		}

		public override void SetPage( int page ) {
				var id = InventionData.GetGroupId( page );
				var dataset = InventionData.GetFromGroupId( id );
				dataList.Clear();
				foreach ( var data in dataset ) {
						dataList.Add( InventionBag.Get( data.Id ) );
				}
				// The whole group's visibility depends on its first entry, so the group must
				// contain at least one invention.
				if ( dataList[0].Opened ) {
						for ( int i = 0; i < Count; i++ ) {
								if ( this[i.ToString()] != null ) {
										SetItemPanel( this[i.ToString()] as UIPanel, i < dataList.Count ? dataList[i] : null );
								}

						}
						this["lock"].Active = false;
				} else {
						for ( int i = 0; i < Count; i++ ) {
								if ( this[i.ToString()] != null ) {
										SetItemPanel( this[i.ToString()] as UIPanel, null );
								}
						}
						this["lock"].Active = true;
				}
		}

		// ページを複製したら
		protected override void SetDuplicateBoard( AbstractPageBoard board ) {
				var b = board as InventionBoard;
				// The duplicated board gets the same item callback and its own slot click
				// handlers.
				b.OnItemClick = this.OnItemClick;
				b.SetClickEvent();
		}

		// 発明品を一つ設定
		protected void SetItemPanel( UIPanel panel, Invention item ) {
				// データがなかったら非表示
				if ( item == null ) {
						panel.Active = false;
						return;
				}
				panel.Active = true;
				// Every child is hidden first, so only the state-specific parts switched on below
				// are visible.
				panel.ForEach( v => v.Active = false );
				// An invention counts as made once Count reaches Norma: it is drawn in full colour
				// over "on". Otherwise it is drawn as a black silhouette at 0.5 alpha over "off",
				// plus the "ok" star when its materials are sufficient.
				if ( item.Count >= item.Data.Norma ) {
						panel["on"].Active = true;
						panel[item.Data.Id].Active = true;
						panel[item.Data.Id]["image"].SetColor( 1.0F, 1.0F, 1.0F, 1f );
						panel[item.Data.Id]["name"].Active = true;
				} else {
						panel["off"].Active = true;
						panel[item.Data.Id].Active = true;
						panel[item.Data.Id]["image"].SetColor( 0.0F, 0.0F, 0.0F, 0.5f );
						panel[item.Data.Id]["name"].Active = true;

						// 新規作成画面で見つけた時の★マーク
						if ( item.IsEnoughMaterial() ) {
								panel["ok"].Active = true;
						}
				}
		}

		private void OnLoadLevel() {
				SetClickEvent();
				UserInteraction = true;
		}

		/// <summary>
		/// クリックイベント設定
		/// </summary>
		private void SetClickEvent() {
				foreach ( var viewer in viewers ) {
						int index;
						if ( int.TryParse( viewer.name, out index ) ) {
								// Index is declared inside the loop, so each lambda captures its
								// own slot number. Only slots whose names parse as integers get a
								// handler.
								viewer.Click += v => OnItemClick( this, dataList[index] );
						}
				}
		}
}
