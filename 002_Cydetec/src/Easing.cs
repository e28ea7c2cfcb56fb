/*
 * Maps normalized progress through easing curves and scales the result into a value range. Each
 * curve has a ratio overload and a four-argument overload that matches EasingDelegate. The
 * four-argument form calls Calc, which gets the ratio from GetRatio (clamped to 1 once timeNow
 * reaches timeMax) and returns start + (finish - start) * curve(ratio). InOut variants double the
 * ratio and join an In half and an Out half at 0.5. Back and Elastic curves leave 0..1, so their
 * results can pass beyond start or finish.
 */
using UnityEngine;
using System;

namespace Cydetec
{
    public static class Easing
    {
        /// <summary>
        /// Easingを順次実施するメソッド
        /// </summary>
        /// <param name="start">開始値</param>
        /// <param name="finish">終了値</param>
        /// <param name="timeNow">達成時間</param>
        /// <param name="timeMax">最大時間</param>
        public delegate float EasingDelegate(float start, float finish, float timeNow, float timeMax);

        public static float Linear(float ratio)
        {
            return ratio;
        }

        public static float Linear(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, Linear);
        }

        public static float InExpo(float ratio)
        {
            // Returns the ratio cubed, so 0.5 gives 0.125 and 1 gives 1.
            return ratio * ratio * ratio;
        }

        public static float InExpo(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InExpo);
        }

        public static float OutExpo(float ratio)
        {
            // Shifting the ratio into -1..0 makes the cube rise from 0 to 1 quickly at first: 0.5
            // gives -0.125 + 1 = 0.875.
            ratio--;
            return ratio * ratio * ratio + 1;
        }

        public static float OutExpo(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, OutExpo);
        }

        public static float InOutExpo(float ratio)
        {
            // After doubling, the first half scales InExpo into 0..0.5 and the second lifts
            // OutExpo into 0.5..1. Ratio 0.25 becomes 0.5, giving 0.125 / 2 = 0.0625, and the end
            // gives (OutExpo(1) + 1) / 2 = 1.
            ratio /= 0.5f;
            if (ratio < 1)
            {
                return InExpo(ratio) / 2.0f;
            }
            return (OutExpo(ratio - 1) + 1) / 2;
        }

        public static float InOutExpo(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InOutExpo);
        }

        public static float InBounce(float ratio)
        {
            // Mirrors OutBounce in both time and value, so the bounces come at the start.
            return 1.0f - OutBounce(1.0f - ratio);
        }

        public static float InBounce(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InBounce);
        }

        public static float OutBounce(float ratio)
        {
            ratio /= 1.0f;
            // Four parabolas split at 1/2.75, 2/2.75 and 2.5/2.75. Each later one is a smaller dip
            // that starts and ends at 1 and bottoms out at 0.75, 0.9375 and 0.984375. At ratio 1
            // the last gives 7.5625 * (0.125/2.75)^2 + 0.984375 = 1.
            if (ratio < (1 / 2.75f))
            {
                return 7.5625f * ratio * ratio;
            }
            else if (ratio < (2 / 2.75f))
            {
                ratio -= (1.5f / 2.75f);
                return 7.5625f * ratio * ratio + .75f;
            }
            else if (ratio < (2.5f / 2.75f))
            {
                ratio -= (2.25f / 2.75f);
                return 7.5625f * ratio * ratio + .9375f;
            }
            else
            {
                ratio -= (2.625f / 2.75f);
                return 7.5625f * ratio * ratio + .984375f;
            }
        }

        public static float OutBounce(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, OutBounce);
        }

        public static float InOutBounce(float ratio)
        {
            // The first half halves InBounce on the doubled ratio into 0..0.5, and the second
            // lifts OutBounce on 2r - 1 into 0.5..1.
            if (ratio < 0.5f)
            {
                return InBounce(ratio * 2) / 2.0f;
            }
            return OutBounce(ratio * 2 - 1) / 2 + 0.5f;
        }

        public static float InOutBounce(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InOutBounce);
        }

        public static float InBack(float ratio)
        {
            ratio /= 1;
            // s sets the overshoot depth, and the curve dips below 0 before rising: ratio 0.5
            // gives 0.25 * (1.35079 - 1.70158), about -0.088.
            float s = 1.70158f;
            return ratio * ratio * ((s + 1) * ratio - s);
        }

        public static float InBack(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InBack);
        }

        public static float OutBack(float ratio)
        {
            float s = 1.70158f;
            // Shifting to -1..0 makes the curve pass above 1 and settle back to exactly 1 at ratio
            // 1.
            ratio = ratio / 1 - 1;
            return (ratio * ratio * ((s + 1) * ratio + s) + 1);
        }

        public static float OutBack(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, OutBack);
        }

        public static float InOutBack(float ratio)
        {
            float s = 1.70158f;
            ratio /= 0.5f;
            if (ratio < 1)
            {
                // Each half scales the overshoot constant by 1.525, so the InOut variant
                // overshoots more than InBack or OutBack.
                s *= 1.525f;
                return ratio * ratio * ((s + 1) * ratio - s) / 2;
            }
            ratio -= 2;
            s *= 1.525f;
            return (ratio * ratio * ((s + 1) * ratio + s) + 2) / 2;
        }

        public static float InOutBack(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InOutBack);
        }

        public static float InCirc(float ratio)
        {
            // Rises slowly along a quarter circle; a ratio outside -1..1 takes Sqrt of a negative
            // and returns NaN.
            return -(Mathf.Sqrt(1 - ratio * ratio) - 1);
        }

        public static float InCirc(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InCirc);
        }

        public static float OutCirc(float ratio)
        {
            ratio--;
            return Mathf.Sqrt(1 - ratio * ratio);
        }

        public static float OutCirc(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, OutCirc);
        }

        public static float InOutCirc(float ratio)
        {
            // Each half is a circle segment: InCirc scaled into 0..0.5, then an OutCirc shape
            // lifted into 0.5..1.
            ratio /= 0.5f;
            if (ratio < 1)
            {
                return -(Mathf.Sqrt(1 - ratio * ratio) - 1) / 2;
            }
            ratio -= 2;
            return (Mathf.Sqrt(1 - ratio * ratio) + 1) / 2;
        }

        public static float InOutCirc(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InOutCirc);
        }

        public static float InElastic(float ratio)
        {
            // p starts at 0 and is then set to s / 4 = 0.075, so the phase is fixed. The amplitude
            // a is the ratio itself. The ratio -= 1 inside Pow also shifts the ratio that Sin
            // uses, because arguments are evaluated left to right. At ratio 1 this gives -1 * (1 *
            // 1 * sin(-π/2)) = 1, and at ratio 0 it gives 0.
            float s = 0.3f;
            float a = ratio;
            float p = 0;
            if (0 == p)
            {
                p = s / 4;
            }
            return -1 * (a * Mathf.Pow(2, 10 * (ratio -= 1)) * Mathf.Sin((ratio * 1 - p) * (2 * Mathf.PI) / s));
        }

        public static float InElastic(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InElastic);
        }

        public static float OutElastic(float ratio)
        {
            // Mirrors InElastic in time and value, so the oscillation comes at the end.
            return 1 - InElastic(1 - ratio);
        }

        public static float OutElastic(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, OutElastic);
        }

        public static float InOutElastic(float ratio)
        {
            ratio /= 0.5f;
            if (ratio < 1)
            {
                return InElastic(ratio) / 2.0f;
            }
            // The second half mirrors InElastic on 2 minus the doubled ratio. At the end
            // InElastic(0) is 0, so the result is 1.
            return 1 - InElastic(2 - ratio) / 2;
        }

        public static float InOutElastic(float start, float finish, float timeNow, float timeMax)
        {
            return Calc(start, finish, timeNow, timeMax, InOutElastic);
        }


        private static float GetRatio(float start, float end)
        {
            // Returns 1 once time reaches the total, so timeMax 0 with timeNow 0 yields 1 instead
            // of dividing by zero. Example: 1.5 of 3 gives 0.5. A negative timeNow passes through
            // as a negative ratio.
            return (start >= end) ? 1.0f : (start / end);
        }

        /// <summary>
        /// 値の計算を行う
        /// </summary>
        /// <param name="start">開始値</param>
        /// <param name="finish">終了値</param>
        /// <param name="timeNow">達成時間</param>
        /// <param name="timeMax">掛かる時間</param>
        /// <param name="func">関数</param>
        private static float Calc(float start, float finish, float timeNow, float timeMax, Func<float, float> func)
        {
            // Example: Linear from 10 to 20 at 1.5 of 3 seconds gives 10 + 10 * 0.5 = 15.
            return start + (finish - start) * func(GetRatio(timeNow, timeMax));
        }
    }
}
