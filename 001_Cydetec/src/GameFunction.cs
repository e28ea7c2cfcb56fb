/*
 * Tracks which game functions are unlocked in a static map and saves it as a count followed by
 * name and flag pairs. A function never set reads as locked, and Read merges loaded entries into
 * the map without clearing it.
 */
using System.Collections.Generic;
using System.IO;
using Cydetec;

public class GameFunction
{
	private static Dictionary<Function, bool> functions = new Dictionary<Function, bool>();

	public static bool IsUnlocked(Function func)
	{
		bool ret;
		functions.TryGetValue(func, out ret);

		return ret;
	}

	public static void Unlock(Function func)
	{
		functions[func] = true;
	}

	public static void Lock(Function func)
	{
		functions[func] = false;
	}
	
	public static void Write(BinaryWriter bw)
	{
		bw.Write(functions.Keys.Count);
		foreach(var function in functions)
		{
			bw.Write(function.Key.ToString());
			bw.Write(function.Value);
		}
	}
	
	public static void Read(BinaryReader br)
	{
		var length = br.ReadInt32();
		for(var i=0; i<length; ++i)
		{
			var name = br.ReadString();
			var unlock = br.ReadBoolean();
			
			var function = name.ToEnum<Function>();
			functions[function] = unlock;
		}
	}
}
