using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Status data for one character or enemy, read once per StatusName from XML and kept in a shared
/// cache.
/// </summary>
[XmlType("status")]
public class StatusData
{
    /// <summary>
    /// Cache keyed by StatusName; entries stay until ClearWithoutMember drops those not in the
    /// party.
    /// </summary>
    private static Dictionary<StatusName, StatusData> data = new Dictionary<StatusName, StatusData>();

	#region XML properties
	public StatusName StatusName { get; private set; }

	[XmlAttribute("player")]
	public bool IsPlayer { get; private set; }
	
	[XmlElement("enemy_type")]
	public EnemyType EnemyType { get; private set; }
    
    [XmlAttribute("sort")]
    public int Sort { get; private set; }

    [XmlAttribute("name")]
    public string Name
    {
        get
        {
            // The stored value is a key into the "names" text table, so the getter returns the
            // looked-up text, not the raw attribute.
            return Cydetec.TextResources.GetString("names", name);
        }
        private set
        {
            name = value;
        }
    }

    private Ability initial;
    private Ability growth;
    private Ability request;
    private string name;
	[XmlElement("init_level")]
	public int InitLevel { get; private set; }
	[XmlElement("max_level")]
	public int MaxLevel { get; private set; }
    [XmlElement("name_obj")]
    public string NameObj{ get; private set; }
    [XmlElement("face_obj")]
    public string FaceObj{ get; private set; }
	[XmlElement("attack_type")]
	public AttributeType AttackType { get; private set; }
	[XmlElement("strong_point_type")]
	public StrongPointType StrongPointType { get; private set; }
    [XmlElement("damage_number_count")]
    public int DamageNumberCount{ get; private set; }
    [XmlElement("skill_avoid")]
    public int SkillAvoid { get; private set; }
	[XmlElement("battle_script")]
	public string BattleScript { get; private set; }
	[XmlElement("battle_symbol")]
	public string BattleSymbol { get; private set; }
	[XmlElement("grow_point")]
	public int GrowPoint { get; private set; }
	[XmlElement("initial")]
	public Ability Init { get { return initial.Clone(); } private set { initial = value; } }
	[XmlElement("growth")]
	public Ability Growth { get { return growth.Clone(); } private set { growth = value; } }
	[XmlElement("request")]
	public Ability Request { get { return request.Clone(); } private set { request = value; } }
	[XmlElement("exp")]
	public int Exp { get; private set; }
	[XmlElement("money")]
	public int Money { get; private set; }
	[XmlElement("drop_item")]
	public ItemName DropItem { get; private set; }
	[XmlElement("drop_count")]
	public int DropCount { get; private set; }
	[XmlElement("drop_rate")]
	public int DropRate { get; private set; }
	#endregion
	
	
	/// <summary>
	/// Loads from "data/status/&lt;lowercased enum name&gt;" on first use and caches it; later
	/// calls return the same instance.
	/// </summary>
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
			// StatusName is not in the XML, so it is set from the requested key after loading.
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
		// Builds a new dictionary instead of removing during the foreach, which would invalidate
		// the enumerator.
		Dictionary<StatusName, StatusData> newData = new Dictionary<StatusName, StatusData>();
		foreach (var pair in data)
		{
			if (Party.ContainsMember (pair.Key)) {
				newData[pair.Key] = pair.Value;
			}
		}
		data = newData;
	}
}
