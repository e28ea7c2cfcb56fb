using UnityEngine; 

namespace Cydetec
{
	/// <summary>
	/// View to display text.
	/// </summary>
	public class UILabel : UIView
	{
		[SerializeField]
		private FontText text;
		
		private float _fontSize;
		/// <summary>
		/// Font size of the text.
		/// </summary>
		public float FontSize {
			get { return _fontSize; }
			set { _fontSize = value; }
		}

		/// <summary>
		/// Sentences that are displayed.
		/// </summary>
		public string Text {
			// Reading Text before any text exists throws, since text is null until set.
			get { return text.Text; }
			set {
				if (text == null) {
					// The lazily created text takes the current FontSize, so FontSize must be set
					// before the first Text assignment to take effect.
					this.text = FontText.Create (value, FontSize, 0, 0, 0);
					this.text.SetParent (this);
				} else {
					text.Text = value;
				}
			}
		}
		
		/// <summary>
		/// Center position of the text.
		/// </summary>
		public Anchor Anchor
		{
			get {
				return text.Anchor;
			}
			set {
				text.Anchor = value;
				// The collider is rebuilt because a new anchor moves the text's rendered rect.
				CreateCollider(text.RendererRect);
			}
		}
		
		/// <summary>
		/// Create a view to display the text.
		/// </summary>
		/// <param name="text">
		/// A <see cref="System.String"/>
		/// Character to be displayed
		/// </param>
		/// <param name="x">
		/// A <see cref="System.Single"/>
		/// Coordinates of x-axis
		/// </param>
		/// <param name="y">
		/// A <see cref="System.Single"/>
		/// Coordinates of y-axis
		/// </param>
		/// <param name="z">
		/// A <see cref="System.Single"/>
		/// Coordinates of z-axis
		/// </param>
		/// <returns>
		/// A <see cref="UILabel"/>
		/// </returns>
		public static UILabel CreateLabelView(string text, float x, float y, float z)
		{
			// Font size 30 is the default for every overload without a size.
			return CreateLabelView(text, x, y, z, 30);
		}
		
		public static UILabel CreateLabelView(string text, float x, float y, float z, float fontSize)
		{
			return CreateLabelView(FontText.Create(text, fontSize, 0, 0, 0), x, y, z, fontSize);
		}

		/// <summary>
		/// Create a view to display text
		/// </summary>
		/// <param name="text">
		/// A <see cref="FontText"/>
		/// Text to be displayed
		/// </param>
		/// <param name="x">
		/// A <see cref="System.Single"/>
		/// Coordinates of x-axis
		/// </param>
		/// <param name="y">
		/// A <see cref="System.Single"/>
		/// Coordinates of y-axis
		/// </param>
		/// <param name="z">
		/// A <see cref="System.Single"/>
		/// Coordinates of z-axis
		/// </param>
		/// <returns>
		/// A <see cref="UILabel"/>
		/// </returns>
		public static UILabel CreateLabelView(FontText text, float x, float y, float z)
		{
			return CreateLabelView(text, x, y, z, 30);
		}
		
		public static UILabel CreateLabelView(FontText text, float x, float y, float z, float fontSize)
		{
			GameObject go = new GameObject("UILabel");
			UILabel label = go.AddComponent<UILabel>();
			label.FontSize = fontSize;
			label.text = text;
			label.text.transform.parent = label.transform;
			label.SetPosition(x, y, z);
			label.CreateCollider(text.RendererRect);
			
			return label;
		}
		
		/// <summary>
		/// Display a number.
		/// </summary>
		/// <param name="num">
		/// A <see cref="System.Int32"/>
		/// Number, to be displayed.
		/// </param>
		public void SetNum(int num)
		{
			SetNum(num, 0);
		}
		
		/// <summary>
		/// 指定した値を指定した桁数で表示する。不足分は0で埋める
		/// </summary>
		/// <param name="num">
		/// A <see cref="System.Int32"/>
		/// 表示する値
		/// </param>
		/// <param name="keta">
		/// A <see cref="System.Int32"/>
		/// 桁数
		/// </param>
		public void SetNum(int num, int keta)
		{
			// keta is the minimum digit count with zero padding, e.g. num 7 with keta 3 gives
			// "007"; 0 adds no padding. A negative num keeps its minus sign ahead of the zeros.
			SetText(string.Format("{0:D" + keta + "}", num));
		}
		
		/// <summary>
		/// Text, to be displayed.
		/// </summary>
		/// <param name="text">
		/// A <see cref="System.String"/>
		/// Displayed text.
		/// </param>
		public void SetText(string text)
		{
			if (this.text == null) {
				this.text = FontText.Create (text, FontSize, 0, 0, 0);
				this.text.SetParent (this);
			} else {
				this.text.Text = text;
			}
		}
		
		/// <summary>
		/// Line height of FontText.
		/// </summary>
		/// <param name="spacing">
		/// A <see cref="System.Single"/>
		/// 行の高さ
		/// </param>
		public void SetLineSpacing(float spacing)
		{
			if(text != null) {
				text.LineSpacing = spacing;
			}
		}
		
		/// <summary>
		/// Width of the created FontText.
		/// </summary>
		/// <returns>
		/// A <see cref="System.Single"/>
		/// FontTextの幅
		/// </returns>
		public float GetWidth()
		{
			if(text != null) {
				return text.Width;
			} else {
				// -1 means no text has been created yet.
				return -1;
			}
		}
	}
}
