/*
 * Wraps a Unity Camera as an orthographic 2D camera over a virtual screen coordinate space. The
 * factories build a GameObject, apply SetDefault to its Camera, then adjust clip rectangle,
 * viewport, depth, clear flags and culling layers through the wrapper properties. ClipRect maps a
 * region of the virtual screen onto both the camera position and its normalized viewport, so one
 * rectangle sets what is seen and where it is drawn. GetEmptyLayer scans the culling masks of
 * every Camera2D found in the scene to pick a layer that none of them renders.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Cydetec
{
    public class Camera2D : CydetecBehaviour
    {
        /// <summary>
        /// Used both as the camera's z position and as its far clip plane, so content between the
        /// near plane and z = 0 stays in view.
        /// </summary>
        public static readonly float DefaultDepth = 10000;

        /// <summary>
        /// GetEmptyLayer never returns an index below this, even when a lower layer is unused.
        /// </summary>
        private static readonly int FreeLayer = 8;

        /// <summary>
        /// Starts as the full virtual screen, matching the framing SetDefault gives a new camera.
        /// </summary>
        private Rect clipRect = new Rect(0, 0, VirtualScreen.Width, VirtualScreen.Height);

        public static Camera2D CreateDefault()
        {
            GameObject gameObject = new GameObject("Camera2D");
            SetDefault(gameObject.AddComponent<Camera>());
            Camera2D camera = gameObject.AddComponent<Camera2D>();
            return camera;
        }

        /// <summary>
        /// Clear flags Nothing lets this camera draw over whatever earlier cameras rendered without
        /// erasing it.
        /// </summary>
        public static Camera2D CreateClipCamera(Rect rect, params int[] layers)
        {
            Camera2D c = Camera2D.CreateDefault();
            c.ClipRect = rect;
            c.SetCullingMask(layers);
            c.clearFlags = CameraClearFlags.Nothing;
            return c;
        }

        /// <summary>
        /// ClipRect is set before ViewPort, so the explicit viewport replaces the one ClipRect
        /// derives; Position is set last and overrides the x/y that ClipRect placed at the
        /// rectangle's center.
        /// </summary>
        public static Camera2D CreateCamera(Vector3 position, Rect rect, Rect viewport, float depth, CameraClearFlags flags, params int[] layers)
        {
            Camera2D c = Camera2D.CreateDefault();
            c.ClipRect = rect;
            c.ViewPort = viewport;
            c.depth = depth;
            c.clearFlags = flags;
            c.SetCullingMask(layers);
            c.Position = position;
            return c;
        }

        public CameraClearFlags clearFlags
        {
            get { return camera.clearFlags; }
            set { camera.clearFlags = value; }
        }

        public int cullingMask
        {
            get { return camera.cullingMask; }
            set { camera.cullingMask = value; }
        }

        public float orthographicSize
        {
            get { return camera.orthographicSize; }
            set { camera.orthographicSize = value; }
        }

        public float depth
        {
            get { return camera.depth; }
            set { camera.depth = value; }
        }

        public Rect ViewPort
        {
            get { return camera.rect; }
            set { camera.rect = value; }
        }

        /// <summary>
        /// Virtual y grows downward while Unity viewports start at the bottom, hence the flip.
        /// Example: the lower half of the screen (y = Height/2, height = Height/2) gives
        /// orthographicSize = CenterY * 0.5 and viewport (0, max(0, 1 - 1) = 0, 1, 0.5), the bottom
        /// half of the display.
        /// </summary>
        public Rect ClipRect
        {
            get { return this.clipRect; }
            set
            {
                this.clipRect = value;
                transform.position = new Vector3(value.x + value.width / 2, value.y + value.height / 2, transform.position.z);
                this.orthographicSize = VirtualScreen.CenterY * (value.height / VirtualScreen.Height);

                float x = value.x / VirtualScreen.Width;
                // y is floored at 0, and width and height are capped at 1; x is not clamped.
                float y = Mathf.Max(0, 1 - (value.y + value.height) / VirtualScreen.Height);
                float w = Mathf.Min(1, value.width / VirtualScreen.Width);
                float h = Mathf.Min(1, value.height / VirtualScreen.Height);
                camera.rect = new Rect(x, y, w, h);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 v)
        {
            return camera.ScreenToWorldPoint(v);
        }

        public Ray ScreenPointToRay(Vector3 v)
        {
            return camera.ScreenPointToRay(v);
        }

        /// <summary>
        /// Layer 1 is always included, then each listed layer is added; an empty list leaves only
        /// layer 1.
        /// </summary>
        public void SetCullingMask(params int[] flags)
        {          
            camera.cullingMask = 1 << 1;
            foreach (int layer in flags)
                camera.cullingMask |= 1 << layer;
        }

        public static void SetDefault(Camera camera)
		{
			camera.transform.position = new Vector3(VirtualScreen.CenterX, VirtualScreen.CenterY, DefaultDepth);
			// This rotation together with the camera sitting at positive z makes it look back
			// toward the origin with the vertical axis flipped, giving the y-down virtual space.
			camera.transform.eulerAngles = new Vector3(0,180,180);
            camera.transform.localScale = new Vector3(1, 1, 1);
			camera.orthographic = true;
			camera.orthographicSize = VirtualScreen.CenterY;
			camera.backgroundColor = new Color(0,0,0,0);
			camera.nearClipPlane = 0.3f;
			camera.farClipPlane = DefaultDepth;
            camera.clearFlags = CameraClearFlags.Skybox;
            // New cameras render layers 0 and 1 until SetCullingMask replaces the mask.
            camera.cullingMask = (1 << 1) | (1 << 0);
            camera.depth = 0;
		}


        /// <summary>
        /// Each camera's mask becomes a 32-bit BitArray, lowest bit first, and all are ORed
        /// together; the first clear bit from FreeLayer up is returned, and an exception is thrown
        /// when layers FreeLayer through 31 are all in use.
        /// </summary>
        public static int GetEmptyLayer()
        {
            BitArray bf = new BitArray(32);
            foreach (Camera2D c in UnityEngine.Object.FindObjectsOfType(typeof(Camera2D)))
                bf.Or(new BitArray(new[] { c.cullingMask }));

            for (int i = FreeLayer; i < 32; i++)
                if (!bf[i]) return i;

            throw new InvalidOperationException("could not found an empty layer");
        }

    }
}
