using UnityEngine;

namespace Cydetec {

	/// <summary>
	/// A text as one quad of the size the text takes, placed by Anchor (Center by default); no
	/// glyphs are drawn. A character is FontSize wide, half of that for Latin and half-width
	/// kana, and each line is FontSize * LineSpacing high.
	/// </summary>
	public class FontText : CydetecBehaviour {
		[SerializeField]
		string text = string.Empty;

		[SerializeField]
		float fontSize;

		[SerializeField]
		float lineSpacing = 1;

		[SerializeField]
		Anchor anchor = Anchor.Center;

		public string Text {
			get { return text; }
			set {
				text = value ?? string.Empty;
				UpdateMesh();
			}
		}

		public float FontSize {
			get { return fontSize; }
			set {
				fontSize = value;
				UpdateMesh();
			}
		}

		public float LineSpacing {
			get { return lineSpacing; }
			set {
				lineSpacing = value;
				UpdateMesh();
			}
		}

		public Anchor Anchor {
			get { return anchor; }
			set {
				anchor = value;
				UpdateMesh();
			}
		}

		public override float Width {
			get {
				float width = 0;
				foreach (string line in text.Split('\n')) {
					float w = 0;
					foreach (char c in line) {
						w += (c < 0x100 || (c >= 0xFF61 && c <= 0xFF9F)) ? fontSize / 2 : fontSize;
					}
					width = Mathf.Max(width, w);
				}
				return width;
			}
		}

		public override float Height {
			get { return text.Split('\n').Length * fontSize * lineSpacing; }
		}

		public static FontText Create(string text, float fontSize, float x, float y, float z) {
			GameObject obj = new GameObject("FontText");
			obj.transform.position = new Vector3(x, y, z);
			MeshRenderer mr = obj.AddComponent<MeshRenderer>();
			mr.sharedMaterial = ImageResources.MaterialWithColor;
			mr.castShadows = false;
			mr.receiveShadows = false;
			obj.AddComponent<MeshFilter>().sharedMesh = ColorRect.CreatePlaneMesh(0, 0);
			FontText fontText = obj.AddComponent<FontText>();
			fontText.fontSize = fontSize;
			fontText.Text = text;
			return fontText;
		}

		void UpdateMesh() {
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			float w = Width, h = Height;
			mesh.vertices = ColorRect.CreateVertices(anchor.GetX(0, w), anchor.GetY(0, h), w, h);
			mesh.RecalculateBounds();
		}
	}
}
