using System.Text;

/// <summary>
/// 文字コード関係のユーティリティクラス
/// </summary>
public static class SsEncoding
{
    /// <summary>
    /// Shift_JISエンコーディングを取得します。
    /// </summary>
    public static Encoding SJIS { get { return Encoding.GetEncoding(932); } }

    /// <summary>
    /// UTF-8エンコーディングを取得します。
    /// </summary>
    public static Encoding UTF8 { get { return System.Text.Encoding.GetEncoding("utf-8"); } }

    /// <summary>
    /// src の文字列を dst に変換します.
    /// </summary>
    /// <param name="srcEnc">In 文字列のエンコード</param>
    /// <param name="dstEnc">Out 変換したいエンコード</param>
    /// <param name="srcStr">In 変換したい文字列</param>
    /// <returns>変換後の文字列</returns>
    public static string ConvertTo(Encoding srcEnc, Encoding dstEnc, string srcStr)
    {
        // The string is first encoded with srcEnc, then those bytes are re-encoded into dstEnc
        // before being decoded back.
        byte[] srcBytes = srcEnc.GetBytes(srcStr);
        byte[] dstBytes = Encoding.Convert(srcEnc, dstEnc, srcBytes);
        // The buffer is sized from dstEnc's own count, so GetChars fills it exactly with no
        // trailing empty characters.
        char[] dstChars = new char[dstEnc.GetCharCount(dstBytes, 0, dstBytes.Length)];
        dstEnc.GetChars(dstBytes, 0, dstBytes.Length, dstChars, 0);
        return new string(dstChars);
    }
}
