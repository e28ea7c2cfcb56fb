/*
 * Wraps UnityEngine.Random with signed and non-negative int and float helpers. The static
 * constructor seeds Unity's shared generator, so the first use of any member here reseeds it.
 */
using UnityEngine;

namespace Cydetec
{
    // 演算方法
    public static class Random
    {
        static Random()
        {
            // 現在時間をミリ秒に直した値で初期化する
            Seed = System.DateTime.Now.Millisecond;
        }

        public static int Seed
        {
            set
            {
                UnityEngine.Random.seed = value;
            }
            get
            {
                return UnityEngine.Random.seed;
            }
        }

        public static int GetInt()
        {
            return UnityEngine.Random.Range(int.MinValue + 1, int.MaxValue);
        }

        public static int GetInt(int max)
        {
            // Integer Range excludes its upper bound, so GetInt(5) returns -4..4.
            return UnityEngine.Random.Range(-(max - 1), max);
        }

        public static int GetIntAbs()
        {
            // The lower bound is int.MinValue + 1, so Abs never sees int.MinValue and cannot
            // overflow.
            return Mathf.Abs(GetInt());
        }
        public static int GetIntAbs(int max)
        {
            return UnityEngine.Random.Range(0, max);
        }

        public static float Get()
        {
            return UnityEngine.Random.value;
        }

        public static float Get(float max)
        {
            return UnityEngine.Random.Range(-max, max);
        }

        public static float GetAbs()
        {
            return Mathf.Abs(UnityEngine.Random.value);
        }

        public static float GetAbs(float max)
        {
            return UnityEngine.Random.Range(0, max);
        }

        /// <summary>
        /// max中rateが出る確率(厳密には異なる)
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="rate">確率</param>
        public static bool Drawlots(int max, int rate)
        {
            // The draw is 0..max-1 and the test is inclusive, so Drawlots(10, 3) is true for draws
            // 0..3, four chances in ten.
            return GetIntAbs(max) <= rate;
        }
    }
}
