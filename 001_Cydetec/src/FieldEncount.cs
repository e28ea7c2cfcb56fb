/*
 * Walking encounters: a 100-slot table holds rate marked slots in shuffled order. Each IsEncount
 * advances Index, reshuffles at the end of the table or on a hit, and on a hit picks EncountData
 * for Unique. Write and Read store Unique, Index and the table in that order.
 */
using System.IO;

/// <summary>
/// 徒歩エンカウントを制御するクラスです。
/// </summary>
public static class FieldEncount
{
	static FieldEncount()
	{
		Unique = string.Empty;
		Table = new byte[100];
		Enable = true;
	}

	private static int Index { get; set; }
	private static byte[] Table { get; set; }
	private static string Unique { get; set; }

	public static EncountData Data { get; private set; }
	public static bool Enable { get; set; }

	/// <summary>
	/// エンカウントデータを設定します。
	/// </summary>
	/// <param name="unique">ユニークコード</param>
	/// <param name="rate">確率</param>
	public static void Set(string unique, int rate = 1)
	{
		Clear ();
		for (int i = 0; i < rate; i++) {
			// Marks the last rate slots before the shuffle, e.g. rate 3 sets slots 97–99.
			Table [Table.Length - 1 - i] = 1;
		}
		Shuffle ();
		Unique = unique;
	}

	/// <summary>
	/// エンカウントテーブルを初期化します。
	/// </summary>
	public static void Clear()
	{
		Index = 0;
		Table = new byte[100];
	}

	/// <summary>
	/// ステップ数が増えているかを調べます。
	/// </summary>
	public static bool IsEncount()
	{
		if (!Enable) return false;
		// The index is advanced before it is read, so after a reset the first step checks slot 1;
		// reaching 100 reshuffles and checks slot 0.
		if (++Index == Table.Length) Shuffle ();
		if (Table[Index] != 0) {
			Shuffle ();
			Data = EncountData.GetRandom (Unique);
			return true;
		}
		return false;
	}

	/// <summary>
	/// シリアライズします。
	/// </summary>
	/// <param name="bw">bw.</param>
	public static void Write(BinaryWriter bw)
	{
		bw.Write (Unique);
		bw.Write (Index);
		bw.Write (Table);
	}

	/// <summary>
	/// デシリアライズします。
	/// </summary>
	/// <param name="br">br.</param>
	public static void Read(BinaryReader br)
	{
		Unique = br.ReadString ();
		Index = br.ReadInt32 ();
		// Reads exactly 100 bytes, the table size used everywhere else.
		Table = br.ReadBytes (100);
	}

	/// <summary>
	/// テーブルをシャッフルします。
	/// </summary>
	private static void Shuffle()
	{
		Index = 0;
		Table.Shuffle ();
	}
}
