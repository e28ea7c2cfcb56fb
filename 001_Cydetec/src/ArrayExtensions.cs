using System;

/// <summary>
/// 配列拡張メソッドクラス
/// </summary>
public static class ArrayExtensions
{
    /// <summary>
    /// 配列のシャッフル
    /// </summary>
    /// <typeparam name="T">配列の型</typeparam>
    /// <param name="src">シャッフルする配列</param>
    public static void Shuffle<T>(this T[] src)
    {
        // Fisher-Yates shuffle in place; GetIntAbs(i + 1) is expected to give 0..i. Arrays of
        // length 0 or 1 stay as they are.
        for (int i = src.Length - 1; i > 0; --i)
        {
            int j = Cydetec.Random.GetIntAbs(i + 1);
            T tmp = src[i];
            src[i] = src[j];
            src[j] = tmp;
        }
    }
}
