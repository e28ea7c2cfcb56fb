/*
 * Keeps stage definitions in a ScriptableObject, and StageData indexes them in a static dictionary
 * keyed by Index string. The dictionary is built on first use from DataRef.Instance.Stages.
 * Lookups by int convert the number to a string. The flags IsAppear, IsAnimation, IsNew and
 * IsClear change at runtime and are saved and restored through Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

[Serializable]
public class StageAsset : ScriptableObject
{
    public StageData[] data;
}

[Serializable]
public class StageData
{
	private static Dictionary<string, StageData> stages;
    
    [SerializeField]
    private int chapter;
    [SerializeField]
	private string index;
    [SerializeField]
	private string map;
    [SerializeField]
	private bool isAppear;
    [SerializeField]
	private bool isAnimation;
    [SerializeField]
	private int next;
    [SerializeField]
	private bool isLast;
	
	/// <summary>
	/// ToDictionary throws on a repeated key, so every stage's Index must be unique.
	/// </summary>
	private static Dictionary<string, StageData> Stages
	{ get { return stages ?? (stages = DataRef.Instance.Stages.data.ToDictionary(d => d.Index)); } }
    
    public int Chapter
    {
        get { return chapter; }
        private set { chapter = value; }
    }

	public string Index
	{
		get { return index; }
		private set { index = value; }
	}

	public string Map
	{
		get { return map; }
		private set { map = value; }
	}
	
	public bool IsAppear
	{
		get { return isAppear; }
		set { isAppear = value; }
	}
	
	public bool IsAnimation
	{
		get { return isAnimation; }
		set { isAnimation = value; }
	}
	
	public int NextStage
	{
		get { return next; }
		private set { next = value; }
	}
	
	public bool IsLast
	{
		get { return isLast; }
		private set { isLast = value; }
	}
    
    public string DisplayName
    {
        get { return Cydetec.TextResources.GetString("stage_names", Index); }
    }
    
	/// <summary>
	/// These two are plain auto-properties and are not serialized by Unity, so only Write and Read
	/// keep them between sessions.
	/// </summary>
	public bool IsNew { get; set; }
	public bool IsClear { get; set; }

    public static StageData[] GetStages(int chapter)
    {
        return Stages.Values.Where(d => d.Chapter == chapter).ToArray();
    }

	public static StageData Get(int stage)
	{
		StageData data;
		// The key is the number's string, so Get(3) finds Index "3" but not "03".
		if (Stages.TryGetValue(stage.ToString(), out data))
		{
			return data;
		}
		return null;
	}
	
	public static void Appear(int stage)
	{
		var data = Get(stage);
		data.IsAppear = true;
	}
	
	public static int GetClearCount(int chapter)
	{
		return Stages.Values.Count(stage =>
			stage.Chapter == chapter && stage.IsClear == true);
	}

	/// <summary>
	/// Each record holds the key followed by IsAppear, IsNew, IsAnimation and IsClear, and Read
	/// expects exactly this order.
	/// </summary>
	public static void Write(BinaryWriter bw)
	{
		// stageの数
		bw.Write(Stages.Count);
		foreach (var kvp in Stages)
		{
			// key
			bw.Write(kvp.Key);
			bw.Write(kvp.Value.IsAppear);
			bw.Write(kvp.Value.IsNew);
			bw.Write(kvp.Value.IsAnimation);
			bw.Write(kvp.Value.IsClear);
		}
	}
	
	public static void Read(BinaryReader br)
	{
		// keyの数
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			// key
			StageData stage = Stages[br.ReadString()];
			stage.IsAppear = br.ReadBoolean();
			stage.IsNew = br.ReadBoolean();
			stage.IsAnimation = br.ReadBoolean();
			stage.IsClear = br.ReadBoolean();
		}
	}
}
