/*
 * XML-mapped stat record for a character or enemy. Get loads each StatusName on first use from
 * "data/status/" plus the lower-cased name, using the root "status", and caches it in a shared
 * dictionary. Name stores a key and returns the matching string from the "names" text resources.
 * The Ability properties return clones, so callers can change a result without altering the cached
 * record. ClearWithoutMember rebuilds the cache and keeps only party members.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlType("status")]
public class StatusData
{
    private static Dictionary<StatusName, StatusData> data = new Dictionary<StatusName, StatusData>();

	#region XML properties
	public StatusName StatusName { get; set; }

	[XmlAttribute("player")]
	public bool IsPlayer { get; set; }
	
	[XmlElement("enemy_type")]
	public EnemyType EnemyType { get; set; }
    
    [XmlAttribute("sort")]
    public int Sort { get; set; }

    [XmlAttribute("name")]
    public string Name
    {
        get
        {
            // The getter returns localized text for the stored key, not the raw XML value.
            return Cydetec.TextResources.GetString("names", name);
        }
        set
        {
            name = value;
        }
    }

    private Ability initial;
    private Ability growth;
    private Ability request;
    private string name;
	[XmlElement("init_level")]
	public int InitLevel { get; set; }
	[XmlElement("max_level")]
	public int MaxLevel { get; set; }
    [XmlElement("name_obj")]
    public string NameObj{ get; set; }
    [XmlElement("face_obj")]
    public string FaceObj{ get; set; }
	[XmlElement("attack_type")]
	public AttributeType AttackType { get; set; }
	[XmlElement("strong_point_type")]
	public StrongPointType StrongPointType { get; set; }
    [XmlElement("damage_number_count")]
    public int DamageNumberCount{ get; set; }
    [XmlElement("skill_avoid")]
    public int SkillAvoid { get; set; }
	[XmlElement("battle_script")]
	public string BattleScript { get; set; }
	[XmlElement("battle_symbol")]
	public string BattleSymbol { get; set; }
	[XmlElement("grow_point")]
	public int GrowPoint { get; set; }
	[XmlElement("initial")]
	public Ability Init { get { return initial.Clone(); } set { initial = value; } }
	[XmlElement("growth")]
	public Ability Growth { get { return growth.Clone(); } set { growth = value; } }
	[XmlElement("request")]
	public Ability Request { get { return request.Clone(); } set { request = value; } }
	[XmlElement("exp")]
	public int Exp { get; set; }
	[XmlElement("money")]
	public int Money { get; set; }
	[XmlElement("drop_item")]
	public ItemName DropItem { get; set; }
	[XmlElement("drop_count")]
	public int DropCount { get; set; }
	[XmlElement("drop_rate")]
	public int DropRate { get; set; }
	#endregion
	
	
	public static StatusData Get(StatusName name)
	{
		StatusData status = null;
		if (data.ContainsKey(name))
		{
			status = data[name];
		}
		if (status == null)
		{
			// read from file
			status = Cydetec.XmlUtils.Deserialize<StatusData>("data/status/" + name.ToString().ToLower(), "status");
			// The key is filled in from the requested name after loading, so the record knows
			// which entry it is.
			status.StatusName = name;
			data.Add(name, status);
		}
		return status;
	}

	/// <summary>
	/// リソースキャッシュ対象から除外されてないデータのみ削除
	/// </summary>
	public static void ClearWithoutMember()
	{
		Dictionary<StatusName, StatusData> newData = new Dictionary<StatusName, StatusData>();
		foreach (var pair in data)
		{
			if (Party.ContainsMember (pair.Key)) {
				newData[pair.Key] = pair.Value;
			}
		}
		// Entries dropped here are read from file again on their next Get.
		data = newData;
	}
}
