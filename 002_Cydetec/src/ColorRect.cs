using UnityEngine;

namespace Cydetec {

	/// <summary>
	/// A quad mesh of Size drawn in one colour, placed around its position by Anchor (Center by
	/// default). Vertices run top-left, top-right, bottom-left, bottom-right, y growing downwards.
	/// </summary>
	public class ColorRect : CydetecBehaviour {
		[SerializeField]
		Vector2 size;

		[SerializeField]
		Anchor anchor = Anchor.Center;

		public Vector2 Size {
			get { return size; }
			set {
				size = value;
				RecalculateVertices();
			}
		}

		public Anchor Anchor {
			get { return anchor; }
			set {
				anchor = value;
				RecalculateVertices();
			}
		}

		public override float Width {
			get { return size.x; }
			set { Size = new Vector2(value, size.y); }
		}

		public override float Height {
			get { return size.y; }
			set { Size = new Vector2(size.x, value); }
		}

		/// <summary>
		/// A copy (Instantiate) arrives with its size already set; it gets its own mesh and
		/// material, since both are still shared with the original.
		/// </summary>
		public override void Awake() {
			if (size == Vector2.zero) {
				base.Awake();
			} else {
				CreateCopyMesh();
				CreateCopyMaterial();
			}
		}

		public static ColorRect CreateRect(float x, float y, float z, float w, float h) {
			GameObject obj = new GameObject("ColorRect");
			obj.transform.position = new Vector3(x, y, z);
			MeshRenderer mr = obj.AddComponent<MeshRenderer>();
			mr.castShadows = false;
			mr.receiveShadows = false;
			obj.AddComponent<MeshFilter>().sharedMesh = CreatePlaneMesh(w, h);
			ColorRect rect = obj.AddComponent<ColorRect>();
			mr.sharedMaterial = rect.OriginMaterial = ImageResources.MaterialWithColor;
			rect.Size = new Vector2(w, h);
			return rect;
		}

		/// <summary>
		/// The four corners of the rectangle at (x, y) of size w by h.
		/// </summary>
		public static Vector3[] CreateVertices(float x, float y, float w, float h) {
			return new Vector3[] {
				new Vector3(x, y, 0),
				new Vector3(x + w, y, 0),
				new Vector3(x, y + h, 0),
				new Vector3(x + w, y + h, 0)
			};
		}

		/// <summary>
		/// A w by h quad centred on the origin, with the whole texture mapped on it.
		/// </summary>
		public static Mesh CreatePlaneMesh(float w, float h) {
			Mesh mesh = new Mesh();
			mesh.vertices = CreateVertices(-w / 2, -h / 2, w, h);
			mesh.uv = new Vector2[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0) };
			mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}

		/// <summary>
		/// The shared origin material is never tinted: the first colour gives this object a copy.
		/// </summary>
		protected override Color MaterialColor {
			set {
				if (renderer.sharedMaterial == OriginMaterial) {
					SetColorMaterial(renderer);
				}
				base.MaterialColor = value;
			}
		}

		protected virtual void SetColorMaterial(Renderer renderer) {
			renderer.sharedMaterial = new Material(renderer.sharedMaterial);
		}

		protected virtual void RecalculateVertices() {
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			mesh.vertices = CreateVertices(anchor.GetX(0, size.x), anchor.GetY(0, size.y), size.x, size.y);
			mesh.RecalculateBounds();
		}

		protected virtual void CreateCopyMesh() {
			MeshFilter filter = GetComponent<MeshFilter>();
			Mesh mesh = filter.sharedMesh;
			filter.sharedMesh = new Mesh();
			filter.sharedMesh.vertices = mesh.vertices;
			filter.sharedMesh.uv = mesh.uv;
			filter.sharedMesh.triangles = mesh.triangles;
			filter.sharedMesh.RecalculateBounds();
		}

		/// <summary>
		/// The origin material is not kept by a copy, so a plain colour material takes its place.
		/// </summary>
		protected virtual void CreateCopyMaterial() {
			if (OriginMaterial == null) {
				OriginMaterial = ImageResources.MaterialWithColor;
			}
			renderer.sharedMaterial = OriginMaterial;
			color = baseColor;
		}
	}
}
