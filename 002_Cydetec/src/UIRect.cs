using UnityEngine;

namespace Cydetec {

	/// <summary>
	/// Ui rect.
	/// </summary>
	public class UIRect : UIView {

		/// <summary>
		/// 図形コンポーネント
		/// </summary>
		[SerializeField]
		private ColorRect _drawRect;

		/// <summary>
		/// 図形コンポーネントへの参照ハンドル
		/// </summary>
		public ColorRect DrawRect {
			get {
				return this._drawRect;
			}
			protected internal set {
				this._drawRect = value;
			}
		}

		/// <summary>
		/// 基準位置
		/// </summary>
		public Anchor Anchor {
			get {
				return this.DrawRect.Anchor;
			}
			set {
				this.DrawRect.Anchor = value;
				// The collider follows the anchor, so it is rebuilt whenever the anchor moves the
				// drawn rect.
				CreateCollider(this.DrawRect.RendererRect);
			}
		}

		/// <summary>
		/// ゲーム開始時に呼び出されます。
		/// </summary>
		public virtual void Start () {
			// The collider is built at unit scale so its size comes from the unscaled renderer
			// rect; the original scale is put back afterwards.
			Vector3 scale = this.Scale;
			this.Scale = Vector3.one;
			this.CreateCollider (RendererRect);
			this.Scale = scale;
		}

		/// <summary>
		/// 指定した引数から、UIRect
		/// </summary>
		/// <returns>The ui rect.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		/// <param name="w">The width.</param>
		/// <param name="h">The height.</param>
		/// <param name="a">The alpha.</param>
		/// <param name="r">The red.</param>
		/// <param name="g">The green.</param>
		/// <param name="b">The blue.</param>
		public static UIRect CreateRectView (float x, float y, float z, float w, float h, float a, float r, float g, float b) 
		{
			return CreateRectView(x, y, z, w, h, new Color(r, g, b, a));
		}

		/// <summary>
		/// 指定した引数から、UIRect
		/// </summary>
		/// <returns>The ui rect.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		/// <param name="w">The width.</param>
		/// <param name="h">The height.</param>
		/// <param name="color">The color.</param>
		public static UIRect CreateRectView(float x, float y, float z, float w, float h, Color color) {
			GameObject gameObject = new GameObject("UIRect");
			// The rect starts at the local origin with size 1x1 and is then sized to w by h, so
			// its placement comes only from the parent's position.
			ColorRect rect = ColorRect.CreateRect (0.0f, 0.0f, 0.0f, 1, 1);
			rect.name = "rect";
			rect.Width = w;
			rect.Height = h;
			UIRect UIRect = gameObject.AddComponent<UIRect>();
			// The rect is parented before the view is positioned, so it moves with the view.
			rect.SetParent(UIRect);
			UIRect.DrawRect = rect;
			UIRect.SetPosition(x, y, z);
			UIRect.color = color;
			return UIRect;
		}

		/// <summary>
		/// 指定した引数から、UIRect
		/// </summary>
		/// <returns>The ui rect.</returns>
		/// <param name="rect">The rect of visual content.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public static UIRect CreateRectView(ColorRect rect, float x, float y, float z) {
			GameObject gameObject = new GameObject("UIRect");
			UIRect view = gameObject.AddComponent<UIRect>();
			// The view takes its colour from the given rect rather than overriding it.
			view.color = rect.color;
			rect.SetParent(view);
			view.DrawRect = rect;
			view.SetPosition(x, y, z);
			return view;
		}
	}
}
