/*
 * Keeps the running quest as static state (stage id, start time, items found, bonus count) beside
 * a cache of per-stage objects, each pairing stage data with five slots of previous finds. Write
 * and Read save and restore all of it in one fixed field order, so the two must change together.
 */
using System.Collections.Generic;
using UnityEngine;
using Cydetec;
using System.IO;

public class InventionStage
{
	public static readonly int ItemMax = 15;
	/// <summary>
	/// Filled lazily by Get and rebuilt from scratch by Read.
	/// </summary>
	private static Dictionary<string , InventionStage> stages = new Dictionary<string , InventionStage>();
    static InventionStage()
	{
		StageGetItems = new List<InventionGetItem>();
	}

	public InventionStage(string id)
	{
		Init(InventionStageData.Get(id));
	}

	public InventionStage(InventionStageData data)
	{
		Init(data);
	}

	/// <summary>
	/// クエスト中かどうか
	/// </summary>
	/// <value><c>true</c> if this instance is quest; otherwise, <c>false</c>.</value>
	public static bool IsQuest
	{
		get
		{
			// Null and empty both mean no quest is running.
			return !string.IsNullOrEmpty(QuestStageId);
		}
		set
		{
			// Assigning true changes nothing; a quest starts only when QuestStageId is set.
			if (!value)
			{
				QuestStageId = string.Empty;
			}
		}
	}

	public static string QuestStageId { get; set; }
	public static long QuestStartTime { get; set; }
	public static long QuestRestTime
    {
        get
        {
            if (GameDebug.InventionDebug)
            {
                return -1;
            }

            if (!IsQuest)
            {
                return 0;
            }

            var stage = InventionStage.Get(InventionStage.QuestStageId);
            // Duration plus start minus now, in seconds: a 30-minute stage started at 1000 with
            // the clock at 1600 leaves 1800 + 1000 - 1600 = 1200, and the value turns negative
            // once time is up.
            return stage.Data.TimeSeconds + QuestStartTime - UnixTime.UnixTimeSeconds;
        }
    }
    public static int QuestRestTimeSeconds
    {
        get
        {
            return (int)QuestRestTime;
        }
    }

	/// <summary>
	/// クエスト中に入手できる
	/// </summary>
	/// <value>The stage get items.</value>
	public static List<InventionGetItem> StageGetItems { get; set; }

    /// <summary>
    /// ボーナス対象物の獲得数
    /// </summary>
    /// <value>The bonus geted count.</value>
    public static int BonusGetCount { get; set; }

	public static InventionStage Get(string stageId)
	{
		if (!stages.ContainsKey(stageId))
		{
			// InventionStageData.Get throws ArgumentException for an id missing from the stage
			// table, so nothing is cached for it.
			stages.Add(stageId , new InventionStage(InventionStageData.Get(stageId)));
		}
		return stages[stageId];
	}

	/// <summary>
	/// 前回の入手物
	/// </summary>
	/// <value>The previus prev item identifiers.</value>
	public List<string> PrevItems { get; set; }

	/// <summary>
	/// ステージデータ
	/// </summary>
	/// <value>The stage data.</value>
	public InventionStageData Data { get; private set; }

	private void Init(InventionStageData data)
	{
		Data = data;
		// Five empty slots, the size ShapePrevItems keeps and the slots Read overwrites by index.
		PrevItems = new List<string>();
		PrevItems.Add("");
		PrevItems.Add("");
		PrevItems.Add("");
		PrevItems.Add("");
		PrevItems.Add("");
	}

	/// <summary>
	/// 一律5つとなるようにリストを整える
	/// </summary>
	public void ShapePrevItems()
	{
		// Seven entries lose the last two; three entries gain two empty strings.
		if (PrevItems.Count > 5)
		{
			PrevItems.RemoveRange(5, PrevItems.Count - 5);
		}

		for (int i = PrevItems.Count; i < 5; ++i)
		{
			PrevItems.Add("");
		}
	}

	/// <summary>
	/// データの読み書き
	/// </summary>
	/// <param name="bw">Bw.</param>
	public static void Write(BinaryWriter bw)
	{
        bw.Write(BonusGetCount);

		// BinaryWriter rejects a null string, so no quest is saved as empty, which Read brings
		// back as no quest.
		if (QuestStageId == null)
		{
			QuestStageId = "";
		}
		bw.Write(QuestStageId);
		bw.Write(QuestStartTime);

		bw.Write(stages.Count);
		foreach (var stage in stages.Values)
		{
			bw.Write(stage.Data.Id);
			bw.Write(stage.PrevItems.Count);
			foreach (var id in stage.PrevItems)
			{
				bw.Write(id);
			}
		}

		bw.Write(StageGetItems.Count);
		foreach(var item in StageGetItems)
		{
			bw.Write(item.itemId);
			bw.Write(item.number);
		}
	}

	public static void Read(BinaryReader br)
    {
        BonusGetCount = br.ReadInt32();

		QuestStageId = br.ReadString();
		QuestStartTime = br.ReadInt64();

		stages.Clear();
		int count = br.ReadInt32();
		for (int i = 0 ; i < count ; ++i)
		{
			var stageId = br.ReadString();
			// The constructor supplies the five empty slots that the loop below overwrites in
			// order.
			stages.Add(stageId , new InventionStage(stageId));

			int num = br.ReadInt32();
			for (int j = 0 ; j < num ; ++j)
			{
				stages[stageId].PrevItems[j] = br.ReadString();
			}
		}

		StageGetItems.Clear();
		count = br.ReadInt32();
		for (int i = 0 ; i < count ; ++i)
		{
			var item = new InventionGetItem();
			item.itemId = br.ReadString();
			item.number = br.ReadInt32();
			// The geted flag is never saved, so restored items always start as false.
			item.geted = false;
			StageGetItems.Add(item);
		}
	}
}
