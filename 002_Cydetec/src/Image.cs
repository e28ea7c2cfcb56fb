/*
 * Draws a textured quad showing a pixel rectangle (Atlas) cut from the material's texture.
 * CreateImage builds the GameObject with renderer, filter and a plane mesh sized to that
 * rectangle, then sets Size, Atlas and the material. Assigning Atlas turns the rectangle into mesh
 * UVs and resizes the quad. The material setter and CreateCopyMaterial reapply the UVs after
 * swapping materials, and the setter keeps color across the swap.
 */
using UnityEngine;

namespace Cydetec{
	[ExecuteInEditMode]
	public class Image : ColorRect
	{
		public Material material{
			set{
				Color col = color;
				renderer.sharedMaterial = OriginMaterial = value;
				MainTexture = OriginMaterial.mainTexture;
				SetTextureUV(Atlas);
				color = col;
			}
			get
			{
				return renderer.sharedMaterial;
			}
		}

		[SerializeField]
		Texture mainTexture;

		[SerializeField]
		Rect textureAtlas;



		public virtual void Start()
		{
		}

		public override Color DefaultColor{
			get{ return Color.gray; }
		}

		/// <summary>
		/// Picks the colour shader matching the original: the alpha-only texture shader maps to its
		/// alpha-colour counterpart, any other shader to the generic colour-image shader.
		/// </summary>
		protected override void SetColorMaterial(Renderer renderer)
		{
			// インスタンスで読んでおかないと、下手すると、他のImageの色も変わって、UnityCrashする。
			renderer.sharedMaterial = (Material)Object.Instantiate(renderer.sharedMaterial);
			// 色付きのShaderを作ります。
			if (OriginMaterial.shader == ImageResources.ShaderWithAlphaImage)
			{
				renderer.sharedMaterial.shader = ImageResources.ShaderWithAlphaColorImage;
			}
			else
				renderer.sharedMaterial.shader = ImageResources.ShaderWithColorImage;
		}

		public Texture MainTexture {
			get {
				return mainTexture;
			}
			private set {
				mainTexture = value;
			}
		}

		public Rect Atlas {
			get {
				return textureAtlas;
			}
			set {
				textureAtlas = value;
				SetTextureUV(textureAtlas);
				Size = new UnityEngine.Vector2(textureAtlas.width, textureAtlas.height);
			}
		}



		public static Image CreateImage (string file, float tx, float ty, float tw, float th)
		{
			return CreateImage (file, 0, 0, 0, tx, ty, tw, th);
		}

		public static Image CreateImage (string file, float x, float y, float z, float tx, float ty, float tw, float th)
		{
			Image img = CreateImage(ImageResources.GetMaterial (file), x, y, z, new Rect (tx, ty, tw, th));
			img.name = file;
			return img;
		}

		public static Image CreateImage(Material material, float x, float y, float z, Rect atlas)
		{
			// A width or height of zero or less means the full texture size.
			if(atlas.width <= 0) atlas.width = material.mainTexture.width;
			if(atlas.height <= 0) atlas.height = material.mainTexture.height;

			GameObject obj = new GameObject("Image");
			obj.transform.position = new Vector3(x,y,z);

			//([関数]コンポーネントの制作/追加)
			Image script = obj.AddComponent<Image>();
			MeshRenderer mr = obj.AddComponent<MeshRenderer>();
			mr.material = material;
			mr.castShadows = false;
			mr.receiveShadows = false;
			MeshFilter filter = obj.AddComponent<MeshFilter>();
			filter.sharedMesh = CreatePlaneMesh(atlas.width, atlas.height);

			script.Size = new Vector2(atlas.width, atlas.height);
			// Material and mesh are attached first because the Atlas setter writes UVs through
			// renderer.sharedMaterial and the MeshFilter's mesh.
			script.Atlas = atlas;
			script.OriginMaterial = material;
			script.color = script.DefaultColor;
			script.mainTexture = material.mainTexture;
			return script;
		}

		protected override void CreateCopyMesh()
		{
			base.CreateCopyMesh();
			if(renderer.sharedMaterial != null)
			{
				SetTextureUV(Atlas);
			}
		}

		protected override void CreateCopyMaterial()
		{
			if(OriginMaterial == null){
				// Falls back to a material found by the GameObject's name; CreateImage(string,
				// ...) names the object after its file, so this lookup resolves for those images.
				OriginMaterial = ImageResources.GetMaterial(name);
				MainTexture = OriginMaterial.mainTexture;
			}
			renderer.sharedMaterial = OriginMaterial;
			renderer.sharedMaterial.mainTexture = MainTexture;
			color = baseColor;
			SetTextureUV (Atlas);
		}

		public void SetUV(float tx, float ty, float tw, float th){
			// UVを切り替えます。
			Atlas = new Rect(tx,ty,tw,th);
			SetTextureUV (Atlas);
			Size = new Vector2 (tw, th);
		}

		/// <summary>
		/// The clip is an offset inside the current Atlas and changes only UVs and Size, so a later
		/// SetTextureUV(Atlas) shows the full rectangle again.
		/// </summary>
		public void SetClipArea(float cx, float cy, float cw, float ch)
		{
			SetTextureUV (new Rect (Atlas.x + cx, Atlas.y + cy, cw, ch));
			Size = new Vector2 (cw, ch);
		}

		/// <summary>
		/// Returns without change when the material has no texture, since UVs are measured against
		/// its pixel size.
		/// </summary>
		void SetTextureUV(Rect atlas){
			var mat = renderer.sharedMaterial;
			if(mat.mainTexture == null) return ;

			MeshFilter filter = GetComponent<MeshFilter>();
			var mesh = filter.sharedMesh;
			mesh.uv = CreateUV(atlas, mat.mainTexture.width, mat.mainTexture.height);
		}

		//初期設定　座標と画像のサイズを指定します
		public static Vector2[] CreateUV(Rect atlas, float texWidth, float texHeight){

			// Texture rectangles count y down from the top while UV v counts up, so v is flipped.
			// Example: a 256×256 texture with atlas (0, 0, 64, 32) gives size (0.25, 0.125) and
			// pos (0, 0.875), so the UVs are (0,1), (0.25,1), (0,0.875), (0.25,0.875).
			Vector2 size = new Vector2(atlas.width / texWidth, atlas.height / texHeight);
			Vector2 pos = new Vector2(atlas.x / texWidth, 1 - atlas.y / texHeight - size.y);

			return new Vector2[] {
				new Vector2(pos.x, pos.y + size.y),
				new Vector2(pos.x + size.x, pos.y + size.y),
				new Vector2(pos.x,pos.y),
				new Vector2(pos.x + size.x, pos.y)
			};
		}
	}
}
