using UnityEngine;

namespace Cydetec
{
	/// <summary>
	/// View to display image and text.
	/// </summary>
	public class UIImage : UIView
	{
		[SerializeField]
		protected Image _image;
		public Image image {
			get { return _image; }
			protected set { _image = value; }
		}
		
		/// <summary>
		/// Create with Collider.
		/// </summary>
		public virtual void Start()
		{
			// The collider is sized at scale 1 and the scale is put back afterwards, so the
			// collider takes the unscaled renderer rect and the transform scales it with the view.
			var scale = Scale;
			Scale = new Vector3(1,1,1);
			CreateCollider(RendererRect);
			Scale = scale;
		}
		
		/// <summary>
		/// Width of image
		/// </summary>
		/// <value>
		/// The width.
		/// </value>
		public override float Width {
			// Width and height come from the collider bounds, so they are valid only after a
			// collider exists.
			get { return this.collider.bounds.size.x; }
		}
		
		/// <summary>
		/// Height of image
		/// </summary>
		/// <value>
		/// The height.
		/// </value>
		public override float Height {
			get { return this.collider.bounds.size.y; }
		}
		
		/// <summary>
		/// Create the image view.
		/// </summary>
		/// <param name='image'>
		/// Image to display
		/// </param>
		/// <param name='x'>
		/// Coordinates of x-axis.
		/// </param>
		/// <param name='y'>
		/// Coordinates of y-axis.
		/// </param>
		public static UIImage CreateImageView(Image image, float x, float y)
		{
			return CreateImageView(image, x, y, 0);
		}
		public static UIImage CreateImageView(string path, float x, float y, float z, float cx, float cy, float cw, float ch)
		{
			Image image = Image.CreateImage(path, cx, cy, cw, ch);
			return CreateImageView(image, x, y, z);
		}
		
		/// <summary>
		/// Create the image view.
		/// </summary>
		/// <param name='image'>
		/// Image to display
		/// </param>
		/// <param name='x'>
		/// Coordinates of x-axis.
		/// </param>
		/// <param name='y'>
		/// Coordinates of y-axis.
		/// </param>
		/// <param name='z'>
		/// The z coordinate.
		/// </param>
		public static UIImage CreateImageView(Image image, float x, float y, float z)
		{
			GameObject go = new GameObject("UIImage");
			UIImage img = go.AddComponent<UIImage>();
			// The backing field is set directly because the image setter is protected.
			img._image = image;
			img.image.transform.parent = img.transform;
			img.SetPosition(x, y, z);
			img.CreateCollider(img.RendererRect);
			return img;
		}
	}
}
