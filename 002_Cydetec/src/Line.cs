/*
 * Draws a straight segment as a plane mesh whose length is the distance between the end points and
 * whose thickness is LineSize, placed at their midpoint and rotated about z. CreateLine adds the
 * renderer and filter first because SetLine assigns the filter's mesh; the size and colour
 * overloads apply their values after that mesh exists.
 */
using UnityEngine;

namespace Cydetec
{

    public class Line : CydetecBehaviour {
        [SerializeField]
        float distance;

        [SerializeField]
        float lineSize = 1f;

        float Distance{
            get { return distance; }
            set { distance = value; }
        }

        public float LineSize {
            get {
                return lineSize;
            }
            set {
                lineSize = value;
                // Rewrites the vertices of the mesh SetLine created, so SetLine must have run
                // first; the quad stays centred on the object.
                GetComponent<MeshFilter>().sharedMesh.vertices = ColorRect.CreateVertices (-Distance / 2, -lineSize / 2, Distance, lineSize);
            }
        }

        public static Line CreateLine (float x1, float y1, float x2, float y2, float z)
        {
            var line = new GameObject ("Line").AddComponent<Line> ();
            line.SetComponents ();
            line.SetLine(x1, y1, x2, y2);
            line.Z = z;
            return line;
        }



        public static Line CreateLine (float x1, float y1, float x2, float y2, float z, float size)
        {
            var line = CreateLine (x1, y1, x2, y2, z);
            line.LineSize = size;
            return line;
        }

        public static Line CreateLine (float x1, float y1, float x2, float y2, float z, float size, Color color)
        {
            var line = CreateLine (x1, y1, x2, y2, z, size);
            line.color = color;
            return line;
        }

        public void SetLine (float x1, float y1, float x2, float y2)
        {
            SetLine (new Vector2 (x1, y1), new Vector2 (x2, y2));
        }

        /// <summary>
        /// Builds a new mesh on every call. Example: (0,0) to (10,0) gives position (5,0), Distance
        /// 10 and, as x·y is 0, a rotation of 180 degrees, the angle between (-10,0) and (10,0).
        /// </summary>
        public void SetLine (Vector2 v1, Vector2 v2)
        {
            Position = Vector3.Lerp (v1, v2, 0.5f);

            Distance = Vector2.Distance (v1, v2);
            GetComponent<MeshFilter> ().sharedMesh = ColorRect.CreatePlaneMesh (Distance, LineSize);
            var vec = v2 - v1;
            // Vector2.Angle returns 0 to 180 with no sign, so it is negated when x and y share a
            // sign; otherwise segments mirrored about the x axis would get the same rotation.
            float angle = Vector2.Angle (new Vector2 (-vec.x, 0), vec) * (vec.x * vec.y > 0 ? -1 : 1);
            Rotate = new Vector3 (0, 0, angle);
        }

		void SetComponents(){
			gameObject.AddComponent<MeshRenderer>();
			// The new colour material is kept as OriginMaterial as well as on the renderer.
			renderer.sharedMaterial = OriginMaterial = ImageResources.MaterialWithColor;
			renderer.castShadows = false;
			renderer.receiveShadows = false;
			gameObject.AddComponent<MeshFilter>();
		}
    }
}
