/*
 * Shows a non-negative integer as a row of digit sprites cut from one texture strip. Create builds
 * the GameObject, stores the digit spacing and the clip rect of the glyph for 0, then Init lays
 * out digitMax Image children spaced by that width. Setting Number walks the images from right to
 * left, taking one decimal digit for each and shifting its UV by the glyph width times that digit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cydetec
{
    public class Digit : CydetecBehaviour
    {
        private List<Image> images;
        private int digitMax;
        private int number;
        public int Number
        {
            set
            {
                number = value;
                var self = value;
                // Fills from the last image leftward, and images left over once the value runs out
                // show 0, so 7 with digitMax 2 shows 07. Higher digits are dropped: 123 with two
                // images gives 3 then 2 and shows 23. Zero or negative values show all zeros.
                for (int i = digitMax - 1; i >= 0; i--)
                {
                    var image = images[i];
                    int n = 0;
                    if (0 < self)
                    {
                        n = self % 10;
                        self /= 10;
                    }
                    // The UV x is clipArea.x + width * n, so glyphs 0 to 9 must sit side by side
                    // at equal width, starting at clipArea.x.
                    image.SetUV(clipArea.x + clipArea.width * n, clipArea.y, clipArea.width, clipArea.height);
                }
            }
        }
        private Rect clipArea = new Rect();
        private float spaceWidth;

        public static Digit Create(Material material, float x, float y, float z, float tx, float ty, float tw, float th, int digitMax)
        {
            // Passes the glyph size tw and th as the spacing arguments, so digit spacing equals
            // the glyph's texture width.
            return Create(material, x, y, z, tw, th, tx, ty, tw, th, digitMax);
        }

        public static Digit Create(Material material, float x, float y, float z, float sw, float sh, float tx, float ty, float tw, float th, int digitMax)
        {
            var digit = new GameObject("Digit").AddComponent<Digit>();
            digit.spaceWidth = sw;
            digit.clipArea.Set(tx, ty, tw, th);
            digit.Init(material, digitMax);
            digit.transform.localPosition = new Vector3(x, y, z);
            return digit;
        }

        private void Init(Material material, int digitMax)
        {
            this.digitMax = digitMax;
            images = new List<Image>();
            float totalWidth = spaceWidth;
            for (int i = 0; i < digitMax; i++)
            {
                // Image i sits at x = spaceWidth * i, so Init must run after spaceWidth and
                // clipArea are set, as Create does.
                var image = Image.CreateImage(material, totalWidth * i, 0, 0, clipArea);
                image.SetParent(this.gameObject.transform);
                images.Add(image);
            }
        }
    }
}
