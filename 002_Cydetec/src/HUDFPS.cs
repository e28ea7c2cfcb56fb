/*
 * Shows an averaged frame rate. Start creates a FontText child and begins the countdown. Each
 * Update adds one sample to a running sum until updateInterval seconds pass, then prints the mean
 * and resets the sum, the count and the countdown.
 */
using UnityEngine;

namespace Cydetec
{
    public class HUDFPS : MonoBehaviour
    {
        public float updateInterval = 0.5f;

        private float accum = 0;
        private int frames = 0;
        private float timeleft;
        private FontText text;

        public static HUDFPS CreateInstance()
        {
            GameObject obj = new GameObject("HUDFPS");
            return obj.AddComponent<HUDFPS>();
        }

        void Start()
        {
            this.text = FontText.Create("fps", 30, 0, 0, 400);
            text.FontSize = 16.0f;
            text.SetColor(1.0f, 1.0f, 1.0f,1.0f);
            text.transform.parent = this.transform;
            timeleft = updateInterval;
        }

        void Update()
        {
            timeleft -= Time.deltaTime;
            // Each sample is the instant rate scaled by timeScale: deltaTime 0.02 at timeScale 1
            // adds 50. The text shows the mean of these per-frame rates.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            if (timeleft <= 0.0)
            {
                text.Text = string.Format("fps {0:F2}", accum / frames);
                timeleft = updateInterval;
                accum = 0.0F;
                frames = 0;
            }
        }
    }
}
