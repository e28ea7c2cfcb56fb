/*
 * Builds the mesh-backed views (labels, atlas images, nine-slice images, rects, number strips and
 * lines) directly, without touches. It checks their sizes, vertex positions, UVs and colours
 * against values worked out from their parameters. Vertices reads the shared mesh of a component's
 * MeshFilter, and Ends turns a line's first two vertices into rounded world points.
 */
using System.Linq;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	public class MeshTests {
		public MeshTests() {
			TestSetup.Start();
		}

		static Vector3[] Vertices(Component c) {
			return c.GetComponent<MeshFilter>().sharedMesh.vertices;
		}

		[Fact]
		public void LabelIsAsLargeAsItsCharacters() {
			// Latin characters are half as wide as the font size, others as wide.
			UILabel label = UILabel.CreateLabelView("ab", 100, 100, 0, 20);
			// Two Latin characters at size 20 are 10 units wide each, so the label is 20 wide.
			Assert.Equal(20, label.GetWidth());
			Assert.Equal(new Rect(-10, -10, 20, 20), label.ColliderRect);
			label.Text = "あい\nabc";
			label.SetLineSpacing(1.5f);
			Assert.Equal(40, label.GetWidth());
			// Two lines of 20 at a spacing of 1.5, centred.
			Assert.Equal(new Vector3(-20, -30, 0), Vertices(label.GetComponentsInChildren<FontText>()[0])[0]);
		}

		[Fact]
		public void ImageTakesItsAtlasCellAndAnchor() {
			Material material = ImageResources.MaterialWithColor;
			material.mainTexture = new Texture2D(256, 128, TextureFormat.RGBA32, false, false);
			Image image = Image.CreateImage(material, 0, 0, 0, new Rect(64, 32, 64, 32));
			Assert.Equal(new Vector2(64, 32), image.Size);
			// The 64 x 32 cell is centred, so its first vertex is at half its size. Its UV is u =
			// 64 / 256 = 0.25 and v = 1 - 32 / 128 = 0.75.
			Assert.Equal(new Vector3(-32, -16, 0), Vertices(image)[0]);
			// The top-left UV of the cell, with UV y growing upwards.
			Assert.Equal(new Vector2(0.25f, 0.75f), image.GetComponent<MeshFilter>().sharedMesh.uv[0]);
			image.Anchor = Anchor.RightBottom;
			Assert.Equal(new Vector3(-64, -32, 0), Vertices(image)[0]);
			Assert.Equal(Color.gray, image.color);
		}

		[Fact]
		public void NineSliceBuildsNineCells() {
			Material material = ImageResources.MaterialWithColor;
			material.mainTexture = new Texture2D(64, 64, TextureFormat.RGBA32, false, false);
			NineSliceImage image = NineSliceImage.CreateNineSliceImage(material, 0, 0, 0, 200, 100, 0, 0, 64, 64, 16, 48, 16, 48);
			Mesh mesh = image.GetComponent<MeshFilter>().sharedMesh;
			// Nine cells of four vertices each make 36 vertices, and two triangles of three
			// indices each make 54 indices.
			Assert.Equal(36, mesh.vertices.Length);
			Assert.Equal(36, mesh.uv.Length);
			Assert.Equal(54, mesh.triangles.Length);
			Assert.Equal(200, image.Width);
			Assert.Equal(100, image.Height);
			// The cells span Size and the 16-pixel corners keep their size, also after a resize.
			Assert.Equal(new Vector3(-100, -50, 0), mesh.vertices[0]);
			image.Size = new Vector2(300, 120);
			Assert.Equal(new Vector3(-150, -60, 0), mesh.vertices[0]);
			Assert.Equal(new Vector3(150, 60, 0), mesh.vertices[35]);
			// With 16-pixel corners, the second vertex sits at -150 + 16 = -134 and the ninth at
			// 150 - 16 = 134.
			Assert.Equal(new[] { -134f, 134f }, new[] { mesh.vertices[1].x, mesh.vertices[8].x });
		}

		[Fact]
		public void RectViewTakesItsSizeAndColour() {
			UIRect rect = UIRect.CreateRectView(100, 200, 0, 50, 30, new Color(1, 0, 0, 1));
			TestSetup.Frames(1);
			// The 50 x 30 rect centred at (100, 200) starts at 100 - 25 = 75 and 200 - 15 = 185.
			Assert.Equal(new Rect(75, 185, 50, 30), rect.ViewRect);
			Assert.Equal(new Color(1, 0, 0, 1), rect.DrawRect.color);
		}

		[Fact]
		public void NumbersLayOutTheirDigits() {
			Image strip = Ui.Image(100, 20);
			// The 100-wide strip holds ten digit cells 10 wide, and the digits are placed 12
			// apart.
			UINumber number = UINumber.CreateNumberView(strip, 0, 0, 0, 12, 3, Anchor.LeftTop);
			number.Number = 45;
			// Two digits: one step of 12 plus a cell of 10.
			Assert.Equal(22, number.Width);
			Image[] digits = number.GetComponentsInChildren<Image>();
			Assert.Equal(new[] { 0f, 12f }, digits.Select(d => d.X));
			// Each digit's atlas x is ten times its value, so 4 and 5 take 40 and 50.
			Assert.Equal(new[] { 40f, 50f }, digits.Select(d => d.Atlas.x));

			Digit digit = Digit.Create(strip.material, 0, 0, 0, 0, 0, 10, 20, 2);
			digit.Number = 7;
			// Created for two places, the Digit pads 7 with a leading zero, so its cells take 0
			// and 70.
			Assert.Equal(new[] { 0f, 70f }, digit.GetComponentsInChildren<Image>().Select(d => d.Atlas.x));
		}

		static string Ends(Line line) {
			// Sorting the two points ordinally makes the string the same whichever end the mesh
			// lists first.
			return string.Join(" ", Vertices(line).Take(2).Select(v => line.transform.TransformPoint(v))
				.Select(p => Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y)).OrderBy(s => s, System.StringComparer.Ordinal));
		}

		[Fact]
		public void LinesSpanTheirEnds() {
			Line line = Line.CreateLine(0, 0, 100, 0, 5, 4, new Color(1, 0, 0, 1));
			// The line is placed at the midpoint of its ends, (50, 0), at depth 5. Its width of 4
			// gives half-heights of 2.
			Assert.Equal(new Vector3(50, 0, 5), line.Position);
			Assert.Equal(new Vector3(-50, -2, 0), Vertices(line)[0]);
			Assert.Equal(new Color(1, 0, 0, 1), line.color);

			// Top, bottom, left and right; the top one reaches one unit further left.
			Line[] lines = LineRect.CreateLineRect(100, 100, 0, 80, 40, 2).GetComponentsInChildren<Line>();
			// The spans are the x distances between each line's first two vertices. lines[2] is
			// turned 90 degrees, so its span along local x is the rect's height of 40.
			Assert.Equal(new[] { 81f, 80f, 40f, 40f }, lines.Select(l => Vertices(l)[1].x - Vertices(l)[0].x));
			Assert.Equal(90, lines[2].RotateZ, 3);

			// Down-right and up-right lines run between their ends (size 0: the quad is the segment).
			Assert.Equal("130,140 30,40", Ends(Line.CreateLine(30, 40, 130, 140, 0, 0)));
			Assert.Equal("130,40 30,140", Ends(Line.CreateLine(30, 140, 130, 40, 0, 0)));
		}
	}
}
