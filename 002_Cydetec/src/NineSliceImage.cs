/*
 * Draws a nine-slice picture: two vertical and two horizontal slice lines cut a clip rectangle of
 * the texture into nine cells, each drawn as its own quad, giving 36 vertices and 18 triangles.
 * NineSliceParam builds vertex, UV and triangle arrays in one shared cell order, so entry i in
 * each array refers to the same corner. Border cells keep their pixel size while the middle row
 * and column stretch to the requested width and height. RecalculateVertices rebuilds positions
 * only and leaves UVs and triangles as created.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cydetec
{
    public class NineSliceImage : Image
    {
        /// <summary>
        /// Holds the slice layout given at creation; RecalculateVertices reads it.
        /// </summary>
        NineSliceParam dp;
        NineSliceParam Param
        {
            get
            {
                return dp;
            }
            set
            {
                dp = value;
            }
        }

        /// <summary>
        /// Resolves the material from the file through ImageResources.GetMaterial, then delegates.
        /// </summary>
        public static NineSliceImage CreateNineSliceImage(
            string file, float x, float y, float z,
            float sw, float sh,
            float tx, float ty, float tw, float th,
            float sliceX1, float sliceX2, float sliceY1, float sliceY2
            )
        {
            return CreateNineSliceImage(
                ImageResources.GetMaterial(file),
                x, y, z, sw, sh, tx, ty, tw, th, sliceX1, sliceX2, sliceY1, sliceY2);
        }

        public static NineSliceImage CreateNineSliceImage(
            Material material,
            float x, float y, float z,
            float sw, float sh,
            float tx, float ty, float tw, float th,
            float sliceX1, float sliceX2, float sliceY1, float sliceY2)
        {
            // Returns null when no material was found.
            if (material == null)
                return null;

            // Zero or negative sizes fall back to the texture's full width or height: sw and sh
            // for the drawn size, tw and th for the clip.
            if (sw <= 0) sw = material.mainTexture.width;
            if (sh <= 0) sh = material.mainTexture.height;
            if (tw <= 0) tw = material.mainTexture.width;
            if (th <= 0) th = material.mainTexture.height;

            var param = new NineSliceParam(tx, ty, tw, th, sliceX1, sliceX2, sliceY1, sliceY2);
            var obj = new GameObject("NineSliceImage");
            obj.transform.position = new Vector3(x, y, z);
            obj.AddComponent("MeshRenderer");
            obj.renderer.sharedMaterial = material;
            var filter = obj.AddComponent<MeshFilter>();
            filter.sharedMesh = CreateMesh(param, sw, sh, material);

            var script = obj.AddComponent<NineSliceImage>();
            script.Param = param;
            script.Size = new Vector2(sw, sh);
            return script;
        }

        protected override void RecalculateVertices()
        {
            var mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
            // Vertices are in pixels around the centre, so the mesh takes the new size.
            mesh.vertices = Param.GetVertices(Width, Height);
            mesh.RecalculateBounds();
        }

        static Mesh CreateMesh(NineSliceParam param, float width, float height, Material material)
        {
            var mesh = new Mesh();
            mesh.vertices = param.GetVertices(width, height);
            // UVs need the texture's pixel size because the clip and slices are given in texture
            // pixels.
            mesh.uv = param.GetUVs(material.mainTexture.width, material.mainTexture.height);
            // Triangles are set after vertices, since Unity rejects indices past the current
            // vertex count.
            mesh.triangles = param.GetTriangles();
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            return mesh;
        }
    }
    /// <summary>
    /// Clip and slice offsets are in texture pixels; sliceX1/sliceX2 and sliceY1/sliceY2 are
    /// measured from the clip's left and top, so the right border is clip width minus sliceX2 and
    /// the bottom border clip height minus sliceY2.
    /// </summary>
    class NineSliceParam
    {
        public Rect clipArea = new Rect();
        public float sliceX1;
        public float sliceX2;
        public float sliceY1;
        public float sliceY2;

        public NineSliceParam(float tx, float ty, float tw, float th,
            float sliceX1, float sliceX2, float sliceY1, float sliceY2)
        {
            this.clipArea.Set(tx, ty, tw, th);
            this.sliceX1 = sliceX1;
            this.sliceX2 = sliceX2;
            this.sliceY1 = sliceY1;
            this.sliceY2 = sliceY2;
        }

        /// <summary>
        /// Each cell's rectangle goes through Image.CreateUV, which flips y into UV space. Example:
        /// a texture 100 wide with clip x 0, width 30, sliceX1 10 and sliceX2 20 gives column edges
        /// at 0, 10, 20 and 30 pixels, so u = 0, 0.1, 0.2 and 0.3.
        /// </summary>
        public Vector2[] GetUVs(float texWidth, float texHeight)
        {
            var left = clipArea.x;
            var insLeft = clipArea.x + sliceX1;
            var insRight = clipArea.x + sliceX2;
            var right = clipArea.x + clipArea.width;

            var top = clipArea.y;
            var insTop = clipArea.y + sliceY1;
            var insBottom = clipArea.y + sliceY2;
            var bottom = clipArea.y + clipArea.height;

            var uvs = new List<Vector2>();
            uvs.AddRange(Image.CreateUV(new Rect(left, top, insLeft - left, insTop - top), texWidth, texHeight));
            uvs.AddRange(Image.CreateUV(new Rect(insLeft, top, insRight - insLeft, insTop - top), texWidth, texHeight));
            uvs.AddRange(Image.CreateUV(new Rect(insRight, top, right - insRight, insTop - top), texWidth, texHeight));

            uvs.AddRange(Image.CreateUV(new Rect(left, insTop, insLeft - left, insBottom - insTop), texWidth, texHeight));
            uvs.AddRange(Image.CreateUV(new Rect(insLeft, insTop, insRight - insLeft, insBottom - insTop), texWidth, texHeight));
            uvs.AddRange(Image.CreateUV(new Rect(insRight, insTop, right - insRight, insBottom - insTop), texWidth, texHeight));

            uvs.AddRange(Image.CreateUV(new Rect(left, insBottom, insLeft - left, bottom - insBottom), texWidth, texHeight));
            uvs.AddRange(Image.CreateUV(new Rect(insLeft, insBottom, insRight - insLeft, bottom - insBottom), texWidth, texHeight));

            uvs.AddRange(Image.CreateUV(new Rect(insRight, insBottom, right - insRight, bottom - insBottom), texWidth, texHeight));
            return uvs.ToArray();
        }

        public Vector3[] GetVertices(float width, float height)
        {
            // Positions are local units centred on the object; the left and top borders keep
            // widths sliceX1 and sliceY1.
            var left = 0 - width / 2.0f;
            var insLeft = -width / 2.0f + sliceX1;
            // The right border keeps its pixel width (clip width minus sliceX2). Example: width
            // 100, clip 30, sliceX2 20 gives 40.
            var insRight = width / 2.0f - (clipArea.width - sliceX2);
            var right = width / 2.0f;

            var top = 0 - height / 2.0f;
            var insTop = -height / 2.0f + sliceY1;
            var insBottom = height / 2.0f - (clipArea.height - sliceY2);
            var bottom = height / 2.0f;

            var verts = new List<Vector3>();
            verts.AddRange(CalcVertex(new Rect(left, top, insLeft - left, insTop - top)));
            verts.AddRange(CalcVertex(new Rect(insLeft, top, insRight - insLeft, insTop - top)));
            verts.AddRange(CalcVertex(new Rect(insRight, top, right - insRight, insTop - top)));

            verts.AddRange(CalcVertex(new Rect(left, insTop, insLeft - left, insBottom - insTop)));
            verts.AddRange(CalcVertex(new Rect(insLeft, insTop, insRight - insLeft, insBottom - insTop)));
            verts.AddRange(CalcVertex(new Rect(insRight, insTop, right - insRight, insBottom - insTop)));

            verts.AddRange(CalcVertex(new Rect(left, insBottom, insLeft - left, bottom - insBottom)));
            verts.AddRange(CalcVertex(new Rect(insLeft, insBottom, insRight - insLeft, bottom - insBottom)));
            verts.AddRange(CalcVertex(new Rect(insRight, insBottom, right - insRight, bottom - insBottom)));
            return verts.ToArray();
        }

        /// <summary>
        /// Steps over the nine quads, four vertices apart; each uses corners 0-1-2 and 2-1-3 in
        /// CalcVertex's order (x,y), (xMax,y), (x,yMax), (xMax,yMax), which gives both triangles
        /// the same winding.
        /// </summary>
        public int[] GetTriangles()
        {
            var tri = new List<int>();
            for (int i = 0; i < 36; i += 4)
            {
                tri.AddRange(new int[]{
					i + 0,i + 1,i + 2,
					i + 2,i + 1,i + 3,
				});
            }
            return tri.ToArray();
        }

        Vector3[] CalcVertex(Rect pos)
        {
            var vertices = new Vector3[]{
				new Vector3(pos.x, pos.y, 0f),
				new Vector3(pos.xMax, pos.y, 0f),
				new Vector3(pos.x, pos.yMax, 0f),
				new Vector3(pos.xMax, pos.yMax, 0f),
			};
            return vertices;
        }
    }
}
