/*
 * Keeps the whole game state in "data.bin". Write writes a bundle version string first, then each
 * subsystem's data in a fixed order. The field-screen buffer comes last as raw bytes and fills the
 * rest of the file. Read follows the same order, skips the version, and takes all remaining bytes
 * as FieldBuffer. If the file cannot be read, Read writes a fresh save without copying the field
 * screen.
 */
using UnityEngine;
using System.IO;
using Cydetec;

/// <summary>
/// セーブデータ
/// </summary>
public static class SaveData
{
    // 保存ファイル名
    private static readonly string SaveFile = "data.bin";

    // セーブできるか
    public static bool EnableSave { get; set; }
    
    // 保存中のバッファ
    public static byte[] FieldBuffer { get; private set; }

    // データが存在するか
    public static bool Exists { get { return CydetecFile.Exists(SaveFile); } }
    /// <summary>
    /// An empty array, as Read yields when nothing follows the subsystem data, counts as no field
    /// data.
    /// </summary>
    public static bool ExistsField { get { return FieldBuffer != null && FieldBuffer.Length > 0; } }

    static SaveData()
    {
        EnableSave = true;
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="copy">FieldScreenのバッファも保存するか</param>
    public static void Write(bool copy = true)
    {
        if (EnableSave == false)
        {
            return;
        }

        using (var ms = new MemoryStream())
        {
            using (var w = new BinaryWriter(ms))
            {
                // バージョン
                w.Write(MiTUtility.BundleVersion);
                
				Achievement.Write(w);
                Party.Write(w);
                StageData.Write(w);
                ItemBag.Write(w);
                Variables.Write(w);
                GameFunction.Write(w);
                InventionBag.Write(w);
                InventionStage.Write(w);
				
                // The previous FieldBuffer is kept when copy is false or no screen exists, so it
                // is still written out.
                if (copy && FieldScreen.Exists)
                {
                    FieldBuffer = FieldScreen.GetScreenBuffer();
                }
                if (FieldBuffer != null)
                {
                    // Writing a byte array adds no length prefix, so Read can recover it only
                    // because it is the final item.
                    w.Write(FieldBuffer);
                }

                CydetecFile.Write(SaveFile, ms.ToArray());
            }
        }
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    public static void Read()
    {
        byte[] bytes;
        if (!CydetecFile.Read(SaveFile, out bytes))
        {
            Write(false);
            return;
        }

        using (var ms = new MemoryStream(bytes))
        {
            using (var r = new BinaryReader(ms))
            {
                // The version string is read only to move the stream past it.
                r.ReadString();

				Achievement.Read(r);
                Party.Read(r);
                StageData.Read(r);
                ItemBag.Read(r);
                Variables.Read(r);
                GameFunction.Read(r);
                InventionBag.Read(r);
                InventionStage.Read(r);

                // The buffer is whatever remains; for a 1000-byte file at position 700, that is
                // 300 bytes.
                FieldBuffer = r.ReadBytes((int)(ms.Length - ms.Position));
            }
        }
    }

    /// <summary>
    /// 現在のフィールドバッファを削除
    /// </summary>
    public static void ClearFieldBuffer()
    {
        FieldBuffer = null;
    }

    /// <summary>
    /// データ削除
    /// </summary>
    public static void Delete()
    {
        CydetecFile.Delete(SaveFile);
    }
}
