using System;
using System.Collections.Generic;
using System.Text;
using Cydetec;

/// <summary>
/// 発明の種類
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute("row")]
public class InventionData
{
    /// <summary>
    /// Filled once by the static constructor and keyed by Id; a duplicate Id in the data throws
    /// from Add and aborts type initialization.
    /// </summary>
    private static Dictionary<string, InventionData> dataMap;

    static InventionData()
    {
        InventionData[] datas = XmlUtils.Deserialize<InventionData[]>("data/invention/invention", "rows");

        // ソートされている前提だが・・・
        List<InventionData> sortedList = new List<InventionData>(datas);
        // Subtraction comparer assumes Sort values stay small enough that the difference cannot
        // overflow int.
        sortedList.Sort((InventionData s1, InventionData s2) => { return s1.Sort - s2.Sort; });

        // 発明品のデータを作成
        dataMap = new Dictionary<string, InventionData>();

        // 一覧に使用するグループ
        GroupDataMap = new Dictionary<string, List<InventionData>>();

        // Iterating the sorted list means each group's list, and the order groups are first met,
        // follows Sort ascending.
        foreach (var data in sortedList)
        {
            // Always three slots, even when a material column is empty, so index i lines up with
            // MaterialCounts[i].
            data.Materials = new List<string>();
            data.Materials.Add(data.Material1);
            data.Materials.Add(data.Material2);
            data.Materials.Add(data.Material3);

            data.MaterialCounts = new List<int>();
            data.MaterialCounts.Add(data.MaterialCount1);
            data.MaterialCounts.Add(data.MaterialCount2);
            data.MaterialCounts.Add(data.MaterialCount3);

            dataMap.Add(data.Id, data);

            // A SetId seen for the first time creates its group here, so groups appear in order of
            // their lowest Sort value.
            if (!GroupDataMap.ContainsKey(data.SetId))
            {
                GroupDataMap.Add(data.SetId, new List<InventionData>());
            }

            GroupDataMap[data.SetId].Add(data);
        }
    }

    /// <summary>
    /// 一覧に利用するグループ
    /// </summary>
    /// <value>The data group map.</value>
    public static Dictionary<string, List<InventionData>> GroupDataMap { get; private set; }

    /// <summary>
    /// IDで検索する
    /// </summary>
    /// <returns>The get.</returns>
    /// <param name="unique">Unique.</param>
    public static InventionData Get(string unique)
    {
        // An unknown Id throws rather than returning null, so callers must pass an Id present in
        // the data.
        if (dataMap.ContainsKey(unique))
        {
            return dataMap[unique];
        }
        else
        {
            throw new ArgumentException("[" + unique + "] was not found");
        }
    }

    /// <summary>
    /// グループIDから発明の一覧を得る
    /// </summary>
    /// <returns>The inventions of the group.</returns>
    public static List<InventionData> GetFromGroupId(string groupId)
    {
        // Unknown group ids throw; use GetGroupCount and GetGroupId to enumerate valid ones.
        if (GroupDataMap.ContainsKey(groupId))
        {
            return GroupDataMap[groupId];
        }
        else
        {
            throw new ArgumentException("[" + groupId + "] was not found");
        }
    }
    
    /// <summary>
    /// 全グループ数を得る
    /// </summary>
    /// <returns>The group count.</returns>
    public static int GetGroupCount()
    {
        return GroupDataMap.Count;
    }

    /// <summary>
    /// 番号からグループIDを取得する
    /// </summary>
    /// <returns>The group identifier.</returns>
    /// <param name="index">Index.</param>
    public static string GetGroupId(int index)
    {
        // Walks the Dictionary keys to reach position index; this relies on key enumeration order
        // matching insertion order, which Dictionary does not promise once entries are removed.
        foreach(var key  in GroupDataMap.Keys)
        {
            // A negative index returns the first key, as zero does.
            if (index <= 0)
            {
                return key;
            }
            --index;
        }

        // An index at or past the group count yields an empty string, not an exception.
        return string.Empty;
    }

    #region 必要素材
    /// <summary>
    /// 必要な素材
    /// </summary>
    /// <value>The materials.</value>
    public List<string> Materials { get; set; }

    /// <summary>
    /// 必要な素材の数
    /// </summary>
    /// <value>The material counts.</value>
    public List<int> MaterialCounts { get; set; }
    #endregion

    /// <summary>
    /// 識別子。
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("id")]
    public string Id { get; set; }
    
    /// <summary>
    /// DisplayName
    /// </summary>
    /// <value>The display name.</value>
    public string DisplayName {
        get {
            // The text key is "id" plus the lower-cased Id, so the resource table must use
            // lower-case keys.
            return TextResources.GetString("invention_names", "id" + Id.ToLower());
        }
    }

    /// <summary>
    /// セットID
    /// </summary>
    /// <value>The set identifier.</value>
    [System.Xml.Serialization.XmlElementAttribute("set_id")]
    public string SetId { get; set; }

    /// <summary>
    /// 開放セットID
    /// </summary>
    /// <value>The open set identifier.</value>
    [System.Xml.Serialization.XmlElementAttribute("open_set_id")]
    public string OpenSetId { get; set; }

    /// <summary>
    /// ソート
    /// </summary>
    /// <value>The sort.</value>
    [System.Xml.Serialization.XmlElementAttribute("sort")]
    public int Sort { get; set; }

    /// <summary>
    /// 素材ID１
    /// </summary>
    /// <value>The material1.</value>
    [System.Xml.Serialization.XmlElementAttribute("material_1")]
    public string Material1 { get; set; }

    /// <summary>
    /// 素材ID２
    /// </summary>
    /// <value>The material2.</value>
    [System.Xml.Serialization.XmlElementAttribute("material_2")]
    public string Material2 { get; set; }

    /// <summary>
    /// 素材ID３
    /// </summary>
    /// <value>The material3.</value>
    [System.Xml.Serialization.XmlElementAttribute("material_3")]
    public string Material3 { get; set; }

    /// <summary>
    /// 素材数１
    /// </summary>
    /// <value>The material count1.</value>
    [System.Xml.Serialization.XmlElementAttribute("material_1_count")]
    public int MaterialCount1 { get; set; }

    /// <summary>
    /// 素材数２
    /// </summary>
    /// <value>The material count2.</value>
    [System.Xml.Serialization.XmlElementAttribute("material_2_count")]
    public int MaterialCount2 { get; set; }

    /// <summary>
    /// 素材数３
    /// </summary>
    /// <value>The material count3.</value>
    [System.Xml.Serialization.XmlElementAttribute("material_3_count")]
    public int MaterialCount3 { get; set; }

    /// <summary>
    /// ノルマ
    /// </summary>
    /// <value>The norma.</value>
    [System.Xml.Serialization.XmlElementAttribute("norma")]
    public int Norma { get; set; }

    /// <summary>
    /// スタックアップするかどうか
    /// </summary>
    /// <value>The stack up.</value>
    [System.Xml.Serialization.XmlElementAttribute("stack_up")]
    public bool StackUp { get; set; }

    /// <summary>
    /// アイテムのID
    /// </summary>
    /// <value>The item identifier.</value>
    [System.Xml.Serialization.XmlElementAttribute("item_id")]
    public string ItemId { get; set; }

}
