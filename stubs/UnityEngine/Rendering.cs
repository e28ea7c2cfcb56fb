// Stands in for Unity 4's engine API: meshes, renderers, materials, shaders, textures, cameras and colliders (state and geometry only, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		Bounds box;

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); RecalculateBounds(); } }
		public Bounds bounds { get { return box; } }
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { box = new Bounds(); return; }
			box = new Bounds(verts[0], Vector3.zero);
			foreach (var v in verts) box.Encapsulate(v);
		}
		// Nothing is lit, so normals are not kept.
		public void RecalculateNormals() { }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Renderer : Component
	{
		Material shared;
		bool owned;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public Material sharedMaterial { get { return shared; } set { shared = value; owned = false; } }
		// As in Unity, the first read of material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (!owned && shared != null)
				{
					shared = new Material(shared) { name = shared.name + " (Instance)" };
					owned = true;
				}
				return shared;
			}
			set { shared = value; owned = true; }
		}
		internal override void AfterClone() { owned = false; }

		// The mesh's bounds through the transform, in world space.
		public Bounds bounds
		{
			get
			{
				var f = GetComponent<MeshFilter>();
				var m = f == null ? null : f.sharedMesh;
				return m == null ? new Bounds(transform.position, Vector3.zero) : Geometry.ToWorld(transform, m.bounds);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	static class Geometry
	{
		// The world axis-aligned box around a local box seen through a transform.
		internal static Bounds ToWorld(Transform t, Bounds local)
		{
			Vector3 lo = local.min, hi = local.max;
			var b = new Bounds(t.TransformPoint(lo), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
			return b;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		Shader() { }
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s) || s == null) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}
		public Shader shader { get; set; }
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
	}

	public enum TextureFormat { RGBA32 = 4 }

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			w = width;
			h = height;
		}

		// Reads the size from the PNG header; the pixels stay blank. Other data fails, as in Unity.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
			{
				w = h = 8;
				return false;
			}
			w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public enum CameraClearFlags { Skybox = 1, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		Camera() { }

		// A screen point (pixels from the bottom left; z is the distance in front of the camera) in world space,
		// through the camera's viewport rect; a perspective camera sees 60 degrees high.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var r = rect;
			float pw = r.width * Screen.width, ph = r.height * Screen.height;
			float nx = (position.x - r.x * Screen.width) / pw * 2f - 1f, ny = (position.y - r.y * Screen.height) / ph * 2f - 1f;
			float half = orthographic ? orthographicSize : position.z * 0.577350269f;
			return transform.position + transform.rotation * new Vector3(nx * half * (pw / ph), ny * half, position.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.rotation * new Vector3(0, 0, 1) : near - transform.position);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		// Empty when the collider is disabled or its object inactive, as in Unity.
		public Bounds bounds { get { return enabled && gameObject.activeInHierarchy ? WorldBounds() : new Bounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		BoxCollider() { }
		internal override Bounds WorldBounds() { return Geometry.ToWorld(transform, new Bounds(center, size)); }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		SphereCollider() { }
		internal override Bounds WorldBounds()
		{
			var s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))) * 2;
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r));
		}
	}
}
