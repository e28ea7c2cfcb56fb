/*
 * Draws an integer as a row of digit sprites cut from one ten-glyph strip, optionally over base
 * sprites that fill unused slots, and can count it down on a timer. The Number setter picks each
 * slot's glyph by UV offset, and UpdatePosition lays slots out right to left from the anchor.
 * Setters that relayout skip it while numImages is null, so factories may set spacing and anchor
 * first.
 */
using UnityEngine;
using System;

namespace Cydetec
{
	[ExecuteInEditMode]
	public class UINumber : UIView
	{
		#region variable
		[SerializeField]
		private Anchor anchor;
		
		[SerializeField]
		private Rect numAtlas;
		[SerializeField]
		private int _digit;
		[SerializeField]
		private float _numberSpacing;
		[SerializeField]
		private Image[] numImages;
		[SerializeField]
		private Image[] baseImages;
		[SerializeField]
		private int number;
		private float time = 0;
		private bool timer = false;
		private float interval;
		private Action OnFinish;
		#endregion
		#region property
		public Anchor Anchor
		{
			get { return anchor; }
			set {
				anchor = value;
				if(numImages != null) {
					UpdatePosition();
				}
			}
		}
		
		public Rect NumAtlas {
			get { return numAtlas; }
			set {
				foreach(var one in numImages) {
					// keta is the glyph index the slot shows now, read from its UV offset in the
					// old atlas (old x 0, width 20, slot x 60 gives 3), so the same glyph is
					// picked from the new atlas; numAtlas must change only after this loop.
					int keta = (int)((one.Atlas.x - NumAtlas.x) / NumAtlas.width);
					one.SetUV(value.x + keta * value.width, value.y, value.width, value.height);
					one.Size = new Vector2(value.width, value.height);
				}
				numAtlas = value;
				UpdatePosition();
			}
		}
		
		public Rect BaseAtlas {
			get {
				if(baseImages != null && baseImages.Length > 0) {
					return baseImages[0].Atlas;
				} else
					return new Rect(0,0,0,0);
			}
			set {
				foreach(var one in baseImages) {
					one.SetUV(value.x, value.y, value.width, value.height);
					one.Size = new Vector2 (value.width, value.height);
				}
			}
		}
		
		public int Digit {
			get { return _digit; }
			private set { _digit = value; }
		}
		
		/// <summary>
		/// Zero, even false when displaying the master screen [0]
		/// </summary>
		private bool zero;
		/// <summary>
		/// With base images, false makes 0 show only base images; true shows a 0 glyph in the
		/// rightmost slot.
		/// </summary>
		public bool Zero {
			get { return zero; }
			set { zero = value; }
		}

		private float width;
		
		/// <summary>
		/// Width of the entire display
		/// </summary>
		/// <value>
		/// The width.
		/// </value>
		public override float Width {
			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// スペース幅
		/// </summary>
		/// <value>
		/// The space.
		/// </value>
		public float NumberSpacing {
			get { return _numberSpacing; }
			set {
				if(_numberSpacing != value) {
					_numberSpacing = value;
					if(numImages != null) {
						UpdatePosition();
					}
				}
			}
		}
		
		public int Number {
			get { return number; }
			set {
				// Any change restarts the current countdown interval.
				time = interval;
				number = value;
				// Character count of the value, e.g. 305 gives 3; without base images 0 counts as
				// one and shows a 0 glyph.
				int len = (value + " ").Length - 1;
				if(baseImages != null && baseImages.Length > 0) {
					if(value == 0 && !Zero) {
						len = 0;
					}
				}
				// i counts from the rightmost slot and value drops one decimal digit per pass:
				// Digit 4 with 305 fills slots 3, 2, 1 with 5, 0, 3 and leaves slot 0 to its base
				// image.
				for(int i = 0; i < Digit; i++) {
					int keta = Digit - i - 1;
					if(i < len) {
						int n = value % 10;
						numImages[keta].Active = true;
						// Glyph n sits n glyph widths right of the strip start.
						numImages[keta].SetUV(NumAtlas.x + (n * NumAtlas.width), NumAtlas.y, NumAtlas.width, NumAtlas.height);
						if(baseImages != null && keta < baseImages.Length) {
							baseImages[keta].Active = false;
						}
					} else {
						numImages[keta].Active = false;
						if(baseImages != null && keta < baseImages.Length) {
							baseImages[keta].Active = true;
						}
					}
					value /= 10;
				}
				
				UpdatePosition();
			}
		}
		
		public Texture NumTexture {
			// Needs at least one digit slot.
			get { return numImages[0].MainTexture; }
		}
		
		public Material NumMaterial {
			get { return numImages[0].material; }
			set {
				foreach(var one in numImages) {
					one.material = value;
				}
			}
		}
		
		public Texture BaseTexture {
			get {
				if((baseImages == null) || (baseImages.Length == 0)) {
					return null;
				} else
					return baseImages[0].MainTexture;
			}
		}
		
		public Material BaseMaterial {
			get {
				if((baseImages == null) || (baseImages.Length == 0)) {
					return null;
				} else
					return baseImages[0].material;
			}
			set {
				foreach(var one in baseImages) {
					one.material = value;
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Base images are built before digit images so both arrays share slot indices; digit slots
		/// stay inactive until Number is assigned.
		/// </summary>
		public static UINumber CreateNumberView(Image baseImage, Image numberImage, float x, float y, float z, float sw, int digitmax, Anchor anchor)
		{
			GameObject go = new GameObject("UINumber");
			UINumber num = go.AddComponent<UINumber>();
			num.Digit = digitmax;
			num.NumberSpacing = sw;
			num.Anchor = anchor;
			num.Zero = false;
			num.SetPosition(x, y, z);
			num.InitDefault(baseImage);
			num.InitNumber(numberImage);
			num.UpdatePosition();

			return num;
		}
		
		public static UINumber CreateNumberView(Image numberImage, float x, float y, float z, float sw, int digitmax, Anchor anchor)
		{
			GameObject go = new GameObject("UINumber");
			UINumber num = go.AddComponent<UINumber>();
			num.Digit = digitmax;
			num.NumberSpacing = sw;
			num.Anchor = anchor;
			num.Zero = false;
			num.SetPosition(x, y, z);
			num.InitNumber(numberImage);
			num.UpdatePosition();
			num.Number = 0;
			
			return num;
		}
		
		public void SetTimer(int time, float interval, Action onFinish)
		{
			// Number goes first because its setter resets time from the old interval; the next
			// lines load the new one.
			Number = time;
			this.interval = interval;
			this.time = interval;
			timer = true;
			OnFinish = onFinish;
		}

		public void ClearTimer()
		{
			timer = false;
		}

		/// <summary>
		/// At most one step per call even if the frame delta spans several intervals; OnFinish
		/// fires when the count reaches 0, and the timer stays on but Number stops changing.
		/// </summary>
		protected override void RunView()
		{
			if(timer) {
				time -= Time.deltaTime;
				if(time <= 0) {
					if(Number > 0) {
						Number -= 1;
						if(Number == 0) {
							if(OnFinish != null) {
								OnFinish();
							}
						}
					}
					time = interval;
				}
			}
		}
		
		private void InitNumber(Image numberImage)
		{
			numImages = new Image[Digit];
			Material mat = numberImage.gameObject.renderer.sharedMaterial;
			
			numAtlas = numberImage.Atlas;
			// The strip holds glyphs 0 to 9 side by side, so a width of 200 gives 20 per glyph.
			numAtlas.width /= 10;
			for(int i = 0; i < Digit; i++) {
				float x = i * NumberSpacing;
				numImages[i] = Image.CreateImage(mat, x, 0, 0, NumAtlas);
				numImages[i].name = numberImage.name;
				numImages[i].Anchor = Anchor.LeftTop;
				numImages[i].SetParent(this);
				numImages[i].Active = false;
			}
			
			// Digit minus one spacings plus one full glyph: Digit 3, spacing 18, glyph 20 gives
			// 56.
			Width = Digit * NumberSpacing + (NumAtlas.width - NumberSpacing);
		}
		
		private void InitDefault(Image baseImage)
		{
			baseImages = new Image[Digit];
			Material mat = baseImage.gameObject.renderer.sharedMaterial;
			for(int i = 0; i < Digit; i++) {
				float x = i * NumberSpacing;
				baseImages[i] = Image.CreateImage(mat, x, 0, 0, baseImage.Atlas);
				baseImages[i].Anchor = Anchor.LeftTop;
				baseImages[i].SetParent(this);
			}
		}
		
		private void UpdatePosition()
		{
			// With base images every slot is laid out; otherwise only as many as the value has
			// characters, and the rest keep their old positions.
			int len = (Number + " ").Length - 1;
			if(baseImages != null && baseImages.Length > 0) {
				len = Digit;
			}
			Width = (len) * NumberSpacing + (NumAtlas.width - NumberSpacing);
			// Starts one glyph width short of the anchored span's far end, at the rightmost slot,
			// then steps left by NumberSpacing.
			float x = AnchorExtension.GetX(Anchor, 0, Width) + (Width - NumAtlas.width);
			for(int i = 0; i < Digit; i++) {
				int keta = Digit - i - 1;
				if(i < len) {
					if(baseImages != null && keta < baseImages.Length) {
						baseImages[keta].X = x;
						baseImages[keta].Y = AnchorExtension.GetY(Anchor, 0, baseImages[keta].Height);
					}
					numImages[keta].X = x;
					numImages[keta].Y = AnchorExtension.GetY(Anchor, 0, numImages[keta].Height);
					x -= NumberSpacing;
				}
			}
		}
		
		public string NumImageName {
			// Reads the first digit image; the setter renames all of them.
			get { return numImages[0].name; }
			set {
				foreach(var one in numImages) {
					one.name = value;
				}
			}
		}
	}
}
