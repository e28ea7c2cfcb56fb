/*
 * Scrolls a vertical stack of views inside a fixed-size area. Items live in an inner panel whose Y
 * is the scroll offset, kept between -MoveMax and MoveMin. Drags move that panel directly and
 * flicks tween it. An optional UIScrollBar follows it through SetScrollBarPosition and drives it
 * back through OnChangeBar. AddItem stacks each item at the current content height plus a spacing,
 * and Remove closes the gap it leaves.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Cydetec {
	/// <summary>
	/// Ui scroll view.
	/// </summary>
	public class UIScrollView : UIPanel {
 
		private UIPanel itemView;
		private UIScrollBar scrollBar;
		/// <summary>
		/// The itemView position at the last press, so SetScrollY can tell a real drag from a tap.
		/// </summary>
		private Vector3 pressedPosition;

		private float _ScrollTime;
		public Easing.EasingDelegate Ease = Easing.OutExpo;

		private float _Width;

		private float _Height;

		private float _DefaultDistance;

		private float _MoveMin;

		private float _MoveMax;

		private bool _ScrollEnable;

		private Camera2D _ClipCamera;

		public float ScrollTime {
			get {
				return this._ScrollTime;
			}
			set {
				this._ScrollTime = value;
			}
		}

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

		public float DefaultDistance {
			get {
				return this._DefaultDistance;
			}
			set {
				this._DefaultDistance = value;
			}
		}

		private float MoveMin {
			get {
				return this._MoveMin;
			}
			set {
				this._MoveMin = value;
			}
		}

		private float MoveMax {
			get {
				return this._MoveMax;
			}
			set {
				this._MoveMax = value;
			}
		}

		private bool ScrollEnable {
			get {
				return this._ScrollEnable;
			}
			set {
				this._ScrollEnable = value;
			}
		}

		private Camera2D ClipCamera {
			get {
				return this._ClipCamera;
			}
			set {
				this._ClipCamera = value;
			}
		}

		public static UIScrollView CreateScrollView(float x, float y, float z, float width, float height) {
			GameObject gameObject = new GameObject ("UIScrollView");
			UIScrollView view = gameObject.AddComponent<UIScrollView>();
			view.SetPosition(x, y, z);
			view.Width = width;
			view.Height = height;
			view.DefaultDistance = height;
			view.MoveMin = -height/2.0f;
			view.UserInteraction = true;
			view.itemView = UIPanel.CreateUIPanel ("UIPanel");
			view.itemView.SetParent(view.transform);
			view.itemView.X = -width/2.0f - view.X;
			view.itemView.Y = view.MoveMin - view.Y;
			view.itemView.Z = 10.0f - view.Z;
			view.itemView.UserInteraction = true;
			view.Add(view.itemView);
			view.ScrollTime = 0.5f;
			ObjectUtils.CreateCollider(view.gameObject, width, height);
			return view;
		}

		public void CreateScrollBar(float width, Color bgColor, Color barColor) {
			if (this.scrollBar != null) {
				this.scrollBar.RemoveSelf();
				this.scrollBar = null;
			}
			float x = this.Width/2.0f - width/2.0f;
			// The bar is sized from the content height at this moment, so this should be called
			// after items are added; it sits along the +X edge at full height.
			this.scrollBar = UIScrollBar.CreateScrollBar (x, 0.0f, this.Z + 10, width, this.Height, this.Height, this.itemView.ViewRect.height, bgColor, barColor);
			// Inverse of SetScrollBarPosition: bar offset 0 puts the content at MoveMin, and
			// larger offsets lower itemView.Y.
			this.scrollBar.OnChangeBar += delegate(float y) {
				this.itemView.Y = -y + this.MoveMin; };
			this.scrollBar.UserInteraction = true;
			Add(this.scrollBar);
		}

		public void CreateScrollBar(float width, Image bgImage, Image barImage) {
			if (this.scrollBar != null) {
				this.scrollBar.RemoveSelf();
				this.scrollBar = null;
			}
			float x = this.Width/2.0f - width/2.0f;
			this.scrollBar = UIScrollBar.CreateScrollBar (x, 0.0f, this.Z + 10, width, this.Height, this.Height, this.itemView.ViewRect.height, bgImage, barImage);
			this.scrollBar.OnChangeBar += delegate(float y) {
				this.itemView.Y = -y + this.MoveMin; };
			this.scrollBar.UserInteraction = true;
			Add(this.scrollBar);
			// This overload also hides the bar when the content already fits.
			if (this.ScrollEnable == false) {
				this.scrollBar.Active = false;
			}
		}
		public void AddItem (UIView view) {
			this.AddItem(view, view.ViewRect.height);
		}

		public void AddItem(UIView view, float distance) {
			// Stacks the item at the current content height plus distance, which defaults to the
			// item's own height; for example, content height 100 and distance 40 give Y 140.
			view.Y = this.itemView.ViewRect.height + distance;
			// The first item redefines MoveMin from its own rect and resets the scroll to it.
			if (this.itemView.Count == 0) {
				this.MoveMin = -this.Height/2.0f - view.ViewRect.y;
				this.itemView.Y = this.MoveMin;
			}
			this.itemView.Add(view);
			// Example: MoveMin -150, content 800 and Height 300 give MoveMax 650, so itemView.Y
			// stays within -650..-150; MoveMax never drops below MoveMin.
			this.MoveMax = Mathf.Max(this.MoveMin, this.itemView.ViewRect.height  - this.MoveMin - this.Height);
			this.ScrollEnable = this.itemView.ViewRect.height > this.Height; 
		}

		public override void Remove(UIView view) {
			int index = this.itemView.IndexOf (view);
			if (index != -1) {
				float height = view.ViewRect.height;
				// Items after the removed one shift down by its height to close the gap, and the
				// scroll then returns to MoveMin.
				for (int i = index + 1; i < this.itemView.Count; i++) {
					this.itemView[i].Y -= height;
				}
				this.itemView.Remove(view);
				this.MoveMax = Mathf.Max(this.MoveMin, this.itemView.ViewRect.height - this.MoveMin - this.Height);
				this.ScrollEnable = this.itemView.ViewRect.height > this.Height;
				this.itemView.Y = this.MoveMin;
				this.SetScrollBarPosition(this);
			}
			// Runs whether or not the view was an item, which covers views added directly, such as
			// the scroll bar.
			base.Remove (view);
		}

		public void SetClipArea() {
			int layer = Camera2D.GetEmptyLayer ();
			// Uses the world position at the time of the call, so the view must already be placed;
			// everything under it moves to a fresh layer that only this camera renders, which
			// clips items outside the rectangle.
			this.ClipCamera = Camera2D.CreateClipCamera(new Rect(this.WorldX - this.Width/2.0f, this.WorldY - this.Height/2.0f, this.Width, this.Height), new int[] {layer});
			this.SetLayerWithChildren (layer);
		}

		public void SetScrollY (float y) {
			if (this.ScrollEnable) {
				this.itemView.Y = Mathf.Max (Mathf.Min (y, this.MoveMin), -this.MoveMax);
				this.SetScrollBarPosition(this);
				// Once the content has moved more than 10 units from where it was pressed, pending
				// item events are cancelled so the gesture is not taken as a tap.
				if (Mathf.Abs(this.itemView.X - this.pressedPosition.x) > 10.0f || Mathf.Abs(this.itemView.Y - this.pressedPosition.y) > 10.0f) {
					this.CancelEvent();
				}
			}
		}

		public void CancelEvent () {
			foreach (UIView view in this.itemView) {
				view.OnCanceled();
			}
		}

		/// <summary>
		/// Besides cancelling the items, this stops running scroll tweens and cancels the scroll
		/// view's own event.
		/// </summary>
		public void CancelEventAll () {
			foreach (UIView view in this.itemView) {
				view.OnCanceled();
			}
			this.itemView.RemoveTransitions();
			this.OnCanceled();
		}

		protected internal override bool OnFlicked (Vector2 v1, Vector2 v2,float velocityX, float velocityY) {
			if (this.ScrollEnable) {
				if (v1.y > v2.y) {
					// A flick tweens the offset by velocityY/5 over ScrollTime, clamped at the
					// bound in the flick's direction; Y -200 and velocityY 500 target -300 unless
					// MoveMax is below 300. SetScrollBarPosition is handed to the tween so the bar
					// can follow.
					this.itemView.To(null, null, this.SetScrollBarPosition, this.Ease, "y", Mathf.Max(this.itemView.Y - velocityY/5.0f, -this.MoveMax), "time", this.ScrollTime);
					this.CancelEvent();
				}
				else if (v1.y < v2.y) {
					this.itemView.To(null, null, this.SetScrollBarPosition, this.Ease, "y", Mathf.Min(this.itemView.Y - velocityY/5.0f, this.MoveMin), "time", this.ScrollTime);
					this.CancelEvent();
				}
			}
			return true;
		}

		protected internal override bool OnDragged (Vector2 v1, Vector2 v2, Vector2 distance, bool hit) {
			this.SetScrollY (this.itemView.Y + distance.y);
			return false;
		}

		protected internal override bool OnPressed (Vector2 v) {
			this.pressedPosition.x = this.itemView.X;
			this.pressedPosition.y = this.itemView.Y;
			// Stops any flick tween, so a press halts the scroll where it is.
			this.itemView.RemoveTransitions();
			return false;
		}

		private bool SetScrollBarPosition(CydetecBehaviour obj) {
			if (this.scrollBar != null) {
				// Example: MoveMin -150 and itemView.Y -450 report offset 300 to the bar.
				this.scrollBar.SetPosition(-this.itemView.Y + this.MoveMin);
			}
			return false;
		}
	}
}
