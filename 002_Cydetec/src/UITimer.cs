/*
 * Elapsed-time display made of three two-digit Digit groups for hours, minutes and seconds. Create
 * cuts a template image's atlas into ten equal glyphs, builds the groups uw apart and destroys the
 * template. RunView adds Time.deltaTime unless paused and redraws the whole seconds each frame.
 * Number jumps to a given time and Reset returns it to zero; both take effect on screen at the
 * next redraw or immediately through Number's own redraw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Cydetec
{
    public class UITimer : UIView
    {
        private List<Digit> items = new List<Digit>();

        public float Number
        {
            set
            {
                time = value;
                // 359999 seconds is 99:59:59, the most the three fields can show.
                time = Math.Min(359999, time);
                float rest = time;
                // Float % keeps the fractions, but the int casts drop them: 3725.7 shows 01:02:05.
                items[2].Number = (int)(rest % 60);
                rest = rest / 60;
                items[1].Number = (int)(rest % 60);
                rest = rest / 60;
                items[0].Number = (int)(rest);
            }
        }

        private float time = 0;

        private bool pause;

        public bool Pause
        {
            get { return pause; }
            set { pause = value; }
        }

        public static UITimer Create(Image image, float x, float y, float z, float nw, float uw)
        {
            GameObject go = new GameObject("UITimer");
            var timer = go.AddComponent<UITimer>();
            go.transform.localPosition = new Vector3(x, y, z);
            Material material = image.gameObject.renderer.material;

            for (int i = 0; i < 3; i++)
            {
                // ディジットを作る
                var d = Digit.Create(material, x, y, 0, nw, image.Atlas.height, image.Atlas.x, image.Atlas.y, image.Atlas.width / 10, image.Atlas.height, 2);
                d.SetParent(go.transform, false);
                timer.items.Add(d);
                x += uw;
            }
            // The template is only a source of material and atlas, and it is removed once the
            // groups are built.
            UnityEngine.Object.Destroy(image.gameObject);
            return timer;
        }

        private void SetTime(int time)
        {
            time = Math.Min(359999, time);
            items[2].Number = time % 60;
            time = time / 60;
            items[1].Number = time % 60;
            time = time / 60;
            items[0].Number = time;
        }

        // Update
        protected override void RunView()
        {
            // Time stops accumulating at 10,000,000 seconds, and SetTime caps the display at
            // 99:59:59.
            if (this.time < 10000000 && !this.pause)
            {
                this.time += Time.deltaTime;
            }
            SetTime((int)time);
        }

        public void Reset()
        {
            this.time = 0;
        }

    }
}
