/*
 * Draws a vertical track with a bar sized in proportion to the visible share of the content, and
 * maps between a content scroll offset and the bar's position in both directions. SetPosition
 * moves the bar to match an offset, while presses and drags move the bar and report the matching
 * offset through OnChangeBar. Both do nothing when the content is no taller than the visible
 * height.
 */
using System;

using UnityEngine;

namespace Cydetec {
	/// <summary>
	/// Ui scroll bar.
	/// </summary>
	public class UIScrollBar : UIView {

		/// <summary>
		/// The on change bar.
		/// </summary>
		public event Action<float> OnChangeBar;

		private CydetecBehaviour bgObject;

		private CydetecBehaviour barObject;

		private float _Width;

		private float _Height;

		private float BarSize;

		private float BarRange;

		private float VirtualHeight;

		private float VirtualHeightMax;

		public override float Width {
			get {
				return this._Width;
			}
			set {
				this._Width = value;
			}
		}

		public override float Height {
			get {
				return this._Height;
			}
			set {
				this._Height = value;
			}
		}

		public static UIScrollBar CreateScrollBar (float x, float y, float z, float width, float height, float virtualHeight, float virtualHeightMax, Color bgColor, Color barColor) {
			GameObject gameObject = new GameObject ("UIScrollBar");
			UIScrollBar view = gameObject.AddComponent<UIScrollBar> ();
			view.Initialize(x, y, z, width, height, virtualHeight, virtualHeightMax);
			ColorRect bg = ColorRect.CreateRect(0.0f, 0.0f, 0.0f, width, height);
			bg.color = bgColor;
			view.bgObject = bg;
			view.bgObject.SetParent(view);
			// The bar starts at the -Y end of the track, which matches offset 0.
			ColorRect bar = ColorRect.CreateRect(0.0f, -(height / 2.0f) + view.BarSize/2.0f, 1.0f, width, view.BarSize);
			bar.color = barColor;
			view.barObject = bar;
			view.barObject.SetParent(view);
			return view;
		}

		public static UIScrollBar CreateScrollBar (float x, float y, float z, float width, float height, float virtualHeight, float virtualHeightMax, Image bgImage, Image barImage) {
			GameObject gameObject = new GameObject ("UIScrollBar");
			UIScrollBar view = gameObject.AddComponent<UIScrollBar> ();
			view.Initialize(x, y, z, width, height, virtualHeight, virtualHeightMax);
			bgImage.Size = new Vector2(width, height);
			view.bgObject = bgImage;
			view.bgObject.SetParent(view);
			barImage.Y = -(height / 2.0f) + view.BarSize/2.0f;
			barImage.Z = 1.0f;
			barImage.Size = new Vector2(width, view.BarSize);
			view.barObject = barImage;
			view.barObject.SetParent(view);
			return view;
		}

		private void Initialize (float x, float y, float z, float width, float height, float virtualHeight, float virtualHeightMax) {
			this.SetPosition(x, y, z);
			this.Width = width;
			this.Height = height;
			this.VirtualHeight = virtualHeight;
			// VirtualHeightMax holds the scrollable distance, while BarSize uses the raw content
			// height. Example: height 200, visible 200 and content 800 give BarSize 50, BarRange
			// (the bar's travel) 150 and VirtualHeightMax 600. When the content fits, both
			// VirtualHeightMax and BarRange are 0, so the guards in SetPosition and ChangePosition
			// also keep them from dividing by zero.
			this.VirtualHeightMax = Mathf.Max (virtualHeightMax - virtualHeight, 0.0f);
			float barSize = Mathf.Min (height, height * (virtualHeight/virtualHeightMax));
			this.BarSize = barSize;
			this.BarRange = height - barSize;
			this.UserInteraction = true;
			ObjectUtils.CreateCollider (this.gameObject, width, this.Height);
		}

		public void SetPosition (float y) {
			if (this.VirtualHeightMax > 0.0f) {
				// Maps offset 0..VirtualHeightMax onto -BarRange/2..BarRange/2; with the figures
				// above, offset 300 gives 150 * 0.5 - 75 = 0, the track's center.
				y = this.BarRange * (y / this.VirtualHeightMax);
				y -= this.BarRange/2.0f;
				this.barObject.Y = Mathf.Min(Mathf.Max(y, -this.BarRange / 2.0f), this.BarRange / 2.0f);
			}
		}

		protected internal override bool OnDragged (Vector2 v1, Vector2 v2, Vector2 distance, bool hit) {
			this.ChangePosition (v2.y);
			return true;
		}
	
		protected internal override bool OnPressed (Vector2 v) {
			this.ChangePosition (v.y);
			return true;
		}
	
		private void ChangePosition (float y) {
			if (this.VirtualHeightMax > 0.0f) {
				// Converts the pointer to the bar's local space, clamps it to the travel, then
				// inverts the SetPosition mapping: a bar at 30 gives (30 + 75) / 150 * 600 = 420.
				y -=  this.WorldY;
				this.barObject.Y = Mathf.Min(Mathf.Max(y, -this.BarRange / 2.0f), this.BarRange / 2.0f);
				y = this.barObject.Y + this.BarRange/2.0f;
				y = this.VirtualHeightMax * (y / this.BarRange);
				if (OnChangeBar != null) {
					OnChangeBar(y);
				}
			}
		}
	
		protected internal override bool OnFlicked (Vector2 v1, Vector2 v2, float velocityX, float velocityY) {

			return true;
		}
	}
}
