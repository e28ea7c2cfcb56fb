/*
 * Outlines a rectangle with four Line objects parented to this one. The rectangle is centred on
 * the origin, so 100 by 50 gives DrawRect (-50, -25, 100, 50). Assigning DrawRect later re-runs
 * SetLine on each existing line, which keeps their thickness.
 */
using UnityEngine;

namespace Cydetec
{
    public class LineRect : CydetecBehaviour
    {
        [SerializeField]
        Line[] lines;

        [SerializeField]
        Rect drawRect;

        Line[] Lines
        {
            set { lines = value; }
            get { return lines; }
        }

        public Rect DrawRect
        {
            get { return drawRect; }
            set { 
                drawRect = value;
                // During InitLineRect the lines do not exist yet, so this skips UpdateLines on the
                // first assignment.
                if (Lines != null)
                    UpdateLines ();
            }
        }

        static readonly int LineMax = 4;

        public static LineRect CreateLineRect (float x, float y, float z, float width, float height, float lineSize)
        {
            var rect = new GameObject ("LineRect").AddComponent<LineRect> ();
            rect.InitLineRect (x, y, z, width, height, lineSize);
            return rect;
        }

        void InitLineRect (float x, float y, float z, float width, float height, float lineSize)
        {
            DrawRect = new Rect (-width / 2, -height / 2, width, height);
            Lines = new Line[ LineMax ];
            Lines[ 0 ] = Line.CreateLine(DrawRect.x - 1, DrawRect.y, DrawRect.xMax, DrawRect.y, 0, lineSize);
            Lines[ 1 ] = Line.CreateLine(DrawRect.x, DrawRect.yMax, DrawRect.xMax, DrawRect.yMax, 0, lineSize);
            Lines[ 2 ] = Line.CreateLine(DrawRect.x, DrawRect.y, DrawRect.x, DrawRect.yMax, 0, lineSize);
            Lines[ 3 ] = Line.CreateLine(DrawRect.xMax, DrawRect.y, drawRect.xMax, DrawRect.yMax, 0, lineSize);
            foreach (var line in Lines) {
                line.SetParent (this);
            }
            // Position is assigned only after all four lines are parented.
            Position = new Vector3 (x, y, z);
        }

        void UpdateLines ()
        {
            Lines[ 0 ].SetLine(DrawRect.x - 1, DrawRect.y, DrawRect.xMax, DrawRect.y);
            Lines[ 1 ].SetLine(DrawRect.x, DrawRect.yMax, DrawRect.xMax, DrawRect.yMax);
            Lines[ 2 ].SetLine(DrawRect.x, DrawRect.y, DrawRect.x, DrawRect.yMax);
            Lines[ 3 ].SetLine(DrawRect.xMax, DrawRect.y, drawRect.xMax, DrawRect.yMax);

        }
    }
}
