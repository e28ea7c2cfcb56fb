using UnityEngine;
using System.IO;
using System.Text;
using System;

namespace Cydetec
{
    public static class CydetecFile
    {
        public enum Opt{
            None,
            Obfuscation
        }

        static readonly string HeaderString = "MiT";
        static readonly byte ObfuscationValue = 0x62;

        /// <summary>
        /// Writes the text plus a line terminator in StreamWriter's default encoding and without
        /// the frame, so Read cannot parse the result; the try only covers the write, so a failure
        /// to open the file throws to the caller.
        /// </summary>
        public static bool WriteText (string filename, string text)
        {
            filename = GetDataPath () + "/" + filename;

            FileStream fs = new FileStream (filename, FileMode.Create, FileAccess.Write);
            using (fs) {
                StreamWriter writer = new StreamWriter (fs);
                using (writer) {
                    try {
                        writer.WriteLine (text);
                        writer.Close ();
                    } catch (Exception e) {
                        Debug.Log (e);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Defaults to the XOR option.
        /// </summary>
        public static bool Write (string filename, byte[] buff)
        {
            return Write (filename, buff, Opt.Obfuscation);
        }

        public static bool Write (string filename, byte[] buff, Opt option)
        {
            filename = GetDataPath () + "/" + filename;
            buff = MakeByteArray (buff, option);
            if (buff == null)
                return false;
            // The stream buffer is sized to the whole frame so it fits in one buffer.
            FileStream fs = new FileStream (filename, FileMode.Create, FileAccess.Write, FileShare.Write, buff.Length);
            using (fs) {
                try {
                    fs.Write (buff, 0, buff.Length);
                } catch (Exception e) {
                    Debug.Log (e);
                    return false;
                }
            }
            return true;
        }


        public static bool WriteASync (string filename, string text, Opt option, Action<bool> onFinished)
        {
            return WriteASync (filename, Encoding.Unicode.GetBytes (text), option, onFinished);
        }

        /// <summary>
        /// Returning true only means the write was started; the result arrives later through
        /// onFinished, which gets the async result's IsCompleted after EndWrite and is invoked from
        /// the asynchronous completion, not necessarily on Unity's main thread.
        /// </summary>
        public static bool WriteASync (string filename, byte[] buff, Opt option, Action<bool> onFinished )
        {
            filename = GetDataPath () + "/" + filename;
            buff = MakeByteArray (buff, option);
            if (buff == null)
                return false;

            AsyncCallback callback = null;
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Write, buff.Length, true);
            try {
                fs.BeginWrite(buff, 0, buff.Length, callback = ar =>
                {
                    // The stream is disposed inside the callback because it has to stay open until
                    // the asynchronous write is done.
                    using (fs) {
                        fs.EndWrite(ar);
                    }
                    onFinished(ar.IsCompleted);
                }, filename);
            }
            catch (Exception)
            {
                // When BeginWrite throws, the callback never runs, so the stream is closed here
                // instead.
                fs.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null when building the frame throws; applying the same XOR a second time
        /// restores the bytes, which is what Read relies on.
        /// </summary>
        static byte[] MakeByteArray (byte[] buff, Opt option)
        {
            // The XOR runs before the CRC so the checksum covers the bytes exactly as they are
            // written to disk.
            if (option == Opt.Obfuscation) {
                for (int i = 0; i < buff.Length; i++) {
                    buff [i] ^= ObfuscationValue;
                }
            }
            // Calc CRC-32
            int crc = MakeCrc (buff);
            
            byte[] ret = null;
            MemoryStream ms = new MemoryStream ();
            using (ms) {
                BinaryWriter writer = new BinaryWriter (ms);
                using (writer) {
                    try {
                        int length = buff.Length;
                        // BinaryWriter.Write(string) prefixes the string with its encoded length,
                        // which is what lets Read recover it with ReadString.
                        writer.Write (HeaderString);
                        writer.Write ((int)option);
                        writer.Write (length);
                        writer.Write (buff);
                        writer.Write (crc);
                        writer.Close ();
                        ret = ms.ToArray ();
                    } catch (Exception e) {
                        Debug.Log (e);
                        return null;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns false with buff null when the file is missing, the header differs or the CRC
        /// fails; on success buff holds the decoded payload. The option stored in the file, not the
        /// caller, decides whether the XOR is undone.
        /// </summary>
        public static bool Read (string filename, out byte[] buff)
        {
            buff = null;
            filename = GetDataPath () + "/" + filename;
            if (!File.Exists (filename)) {
                return false;
            }
            int crc;
            int format;
            FileStream fs = new FileStream (filename, FileMode.Open, FileAccess.Read);
            using (fs) {
                BinaryReader reader = new BinaryReader (fs);
                using (reader) {
                    try {
                        string header = reader.ReadString ();
                        if (header != HeaderString) {
                            return false;
                        }
                        format = reader.ReadInt32 ();
                        int length = reader.ReadInt32 ();
                        buff = reader.ReadBytes (length);
                        crc = reader.ReadInt32 ();
                        reader.Close ();
                    } catch (Exception e) {
                        Debug.Log (e);
                        return false;
                    }
                }
            }
            // Checked before undoing the XOR because the CRC was taken over the stored form.
            if (crc != MakeCrc (buff)) {
                buff = null;
                return false;
            }
            if (format == 1) {
                for (int i = 0; i < buff.Length; i++) {
                    buff [i] ^= ObfuscationValue;
                }
            }
            return true;
        }

        public static bool WriteObfuscation (string filename, string text)
        {
            byte[] buff = Encoding.Unicode.GetBytes (text);
            return Write (filename, buff, Opt.Obfuscation);
        }

        /// <summary>
        /// On failure text stays empty and false is returned; because Read already honours the
        /// stored option, this also reads files written with Opt.None.
        /// </summary>
        public static bool ReadObfuscation (string filename, out string text)
        {
            text = "";
            byte[] buff = null;
            if (Read (filename, out buff)) {
                try {
                    text = Encoding.Unicode.GetString (buff);
                } catch (Exception e) {
                    Debug.Log (e);
                    return false;
                }
                return true;
            }
            return false;
        }

        public static bool Exists (string filename)
        {
            return File.Exists (GetDataPath () + "/" + filename);
        }

        /// <summary>
        /// Does nothing when the file is not there.
        /// </summary>
        public static bool Delete (string filename)
        {
            filename = GetDataPath () + "/" + filename;
            if (File.Exists (filename)) {
                File.Delete (filename);
            }
            return false;
        }

        /// <summary>
        /// Removes the folder and everything inside it, and does nothing when it is absent.
        /// </summary>
        public static void DeleteDirectory (string directory)
        {
            var dir = GetDataPath () + "/" + directory;
            if (Directory.Exists (dir)) {
                Directory.Delete (dir, true);
            }
        }

        /// <summary>
        /// No frame is written; an existing file is truncated, and the caller owns the returned
        /// writer and must dispose it to close the file.
        /// </summary>
        public static BinaryWriter OpenBinaryWriter (string filename)
        {
            filename = GetDataPath () + "/" + filename;
            return new BinaryWriter (new FileStream (filename, FileMode.Create, FileAccess.Write));
        }

        /// <summary>
        /// Opening a file that does not exist throws; the caller owns and disposes the reader.
        /// </summary>
        public static BinaryReader OpenBinaryReader (string filename)
        {
            filename = GetDataPath () + "/" + filename;
            return new BinaryReader (new FileStream (filename, FileMode.Open, FileAccess.Read));
        }

        /// <summary>
        /// On iOS the last five characters of dataPath are cut, then its last path segment, and
        /// "/Documents" is appended: "/a/b/App.app/Data" becomes "/a/b/App.app", then "/a/b",
        /// giving "/a/b/Documents". Other platforms use persistentDataPath.
        /// </summary>
        public static string GetDataPath ()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                var path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
                path = path.Substring(0, path.LastIndexOf('/'));
                return path + "/Documents";
            } else
                return Application.persistentDataPath;
        }

        /// <summary>
        /// Table-driven CRC-32 with the reflected polynomial, starting from all ones and inverting
        /// at the end; the 256-entry table is rebuilt on every call. long holds the unsigned 32-bit
        /// values, and the final cast to int may be negative, which matches because Read compares
        /// two ints from this method.
        /// </summary>
        public static int MakeCrc (byte[] buf)
        {
            long[] table = new long[256];
            for (int n = 0; n < 256; n++) {
                long c = n;
                for (int k = 0; k < 8; k++) {
                    if ((c & 1) != 0) {
                        c = 0xEDB88320L ^ (c >> 1);
                    } else {
                        c >>= 1;
                    }
                }
                table [n] = c;
            }
            long crc = 0xFFFFFFFF;
            for (int n = 0; n < buf.Length; n++) {
                // The low byte of the running CRC XORed with the next input byte picks the table
                // entry, and the CRC then moves right by one byte.
                crc = table [(crc ^ buf [n]) & 0xff] ^ (crc >> 8);
            }
            return (int)(crc ^ 0xFFFFFFFF);
        }
    }
}
