/*
 * Defines one record type that serves as both an item and a skill, with IsItem telling them apart.
 * Unity serializes the fields, and the property attributes map them to XML elements. Static Get
 * and GetSkills look definitions up in two ItemRef components, found by the "item" and "skill"
 * tags and cached on first use. Names and descriptions come from TextResources tables, chosen by
 * IsItem. The battle helpers at the end read the conditions, the effect and the attack data, and
 * they pick the boss variant when the target is not a normal enemy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Cydetec;

[XmlType("item")]
[Serializable]
public class ItemData
{
	[SerializeField]
	private string unique;
	[SerializeField]
	private bool isItem;
	[SerializeField]
	private int stack;
	[SerializeField]
	private string displayName;
	[SerializeField]
	private Ability effectStatus;
	[SerializeField]
	private Ability needStatus;
	[SerializeField]
	private ConditionParamData[] conditions;
	/// <summary>
	/// Boss conditions are kept apart from conditions, and IsDeadRecovery, IsRecovery and
	/// IsCondition read only the normal set.
	/// </summary>
	[SerializeField]
	private ConditionParamData[] conditionsForBoss;
	[SerializeField]
	private string script;
	[SerializeField]
	private string hitEffect;
	[SerializeField]
	private string hitEffect2;
	[SerializeField]
	private string actionType;
	[SerializeField]
	private SummonData summonData;
	[SerializeField]
	private string itemCategory;
	[SerializeField]
	private string target;
	[SerializeField]
	private int expBonus;
	[SerializeField]
	private int zennyBonus;
	[SerializeField]
	private int dropBonus;
	[SerializeField]
	private AttackData attackData;
	[SerializeField]
	private bool separateForBoss;
	[SerializeField]
	private AttackData attackDataForBoss;
	[SerializeField]
	private int useHp;
	[SerializeField]
	private int useMp;
	[SerializeField]
	private string[] members;
	[SerializeField]
	private bool canStack;
	[SerializeField]
	private int sort;
	[SerializeField]
	private int zenny;
	[SerializeField]
	private string icon;

	/// <summary>
	/// These static caches are shared by every ItemData and filled on first access, so a GameObject
	/// with the matching tag must exist when Get or GetSkills first runs.
	/// </summary>
	private static ItemRef itemPrefab;
	private static ItemRef skillPrefab;
	/// <summary>
	/// The null test uses Unity's overloaded equality, so a destroyed ItemRef also counts as null
	/// and the tag search runs again.
	/// </summary>
	private static ItemRef ItemPrefab
	{ get { if (itemPrefab == null) itemPrefab = GameObject.FindGameObjectWithTag("item").GetComponent<ItemRef>(); return itemPrefab; } }
	private static ItemRef SkillPrefab
	{ get { if (skillPrefab == null) skillPrefab = GameObject.FindGameObjectWithTag("skill").GetComponent<ItemRef>(); return skillPrefab; } }

	/// <summary>
	/// ItemName and SkillName both parse the same unique string, and the caller picks the one that
	/// fits IsItem.
	/// </summary>
	public ItemName ItemName
	{ get { return unique.ToEnum<ItemName>(); } }
	
	public SkillName SkillName
	{ get { return unique.ToEnum<SkillName>(); } }
	
	public bool IsItem
	{ get { return isItem; } }

	[XmlElement("name")]
	public string DisplayName
	{
		// The stored displayName is a lowercased lookup key, and the getter returns the localized
		// text from the items table or the skills table.
		get { return IsItem ? TextResources.GetString("item_names", displayName.ToLower()) : TextResources.GetString("skill_names", displayName.ToLower()); }
		protected set { displayName = value; }
	}

	public string Description
	{
		// The description has no field of its own and reuses displayName's key in the matching
		// description table.
		get { return IsItem ? TextResources.GetString("item_description", displayName.ToLower()) : TextResources.GetString("skill_description", displayName.ToLower()); }
	}
	
	[XmlElement("script")]
	public string Script
	{
		get { return script; }
		private set { script = value; }
	}
	
	[XmlElement("hit_effect")]
	public string HitEffect
	{
		get { return hitEffect; }
		private set { hitEffect = value; }
	}
	
	[XmlElement("hit_effect2")]
	public string HitEffect2
	{
		get { return hitEffect2; }
		private set { hitEffect2 = value; }
	}

	[XmlElement("action_type")]
	public BattleActionType ActionType
	{
		get { return actionType.ToEnum<BattleActionType>(); }
		private set { actionType = value.ToString(); }
	}
	
	[XmlElement("summon")]
	public SummonData SummonData
	{
		get { return summonData; }
		private set { summonData = value; }
	}

	[XmlElement("category")]
	public ItemCategory Category
	{
		get { return itemCategory.ToEnum<ItemCategory>(); }
		private set { itemCategory = value.ToString(); }
	}
	
	[XmlElement("target")]
	public TargetType Target
	{
		get { return target.ToEnum<TargetType>(); }
		private set { target = value.ToString(); }
	}

	[XmlElement("effect_status")]
	public Ability EffectStatus
	{
		get { return effectStatus.Clone(); }
		private set { effectStatus = value; }
	}
	
	[XmlElement("exp_bonus")]
	public int ExpBonus
	{
		get { return expBonus; }
		private set { expBonus = value; }
	}
	
	[XmlElement("zenny_bonus")]
	public int ZennyBonus
	{
		get { return zennyBonus; }
		private set { zennyBonus = value; }
	}
	
	[XmlElement("drop_bonus")]
	public int DropBonus
	{
		get { return dropBonus; }
		private set { dropBonus = value; }
	}
	
    [XmlElement("need_status")]
    public Ability NeedStatus
    {
        get { return needStatus.Clone(); }
        private set { needStatus = value; }
    }
    
	[XmlElement("attack")]
	public AttackData AttackData
	{
		get { return attackData; }
		private set { attackData = value; }
	}

	[XmlElement("conditions")]
	public ConditionParamData[] Conditions
	{
		// A null array is replaced with an empty one and stored. The getter returns Array.Clone, a
		// shallow copy, so callers can change the array without touching the stored one, though
		// the elements are shared.
		get { if (conditions == null) conditions = new ConditionParamData[0]; return (ConditionParamData[])conditions.Clone(); }
		private set { conditions = value; }
	}
	
	[XmlElement("separate_for_boss")]
	public bool SeparateForBoss
	{
		get { return separateForBoss; }
		private set { separateForBoss = value; }
	}
	
	[XmlElement("attack_boss")]
	public AttackData AttackDataForBoss
	{
		get { return attackDataForBoss; }
		private set { attackDataForBoss = value; }
	}
	
	[XmlElement("conditions_boss")]
	public ConditionParamData[] ConditionsForBoss
	{
		get { if (conditionsForBoss == null) conditionsForBoss = new ConditionParamData[0]; return (ConditionParamData[])conditionsForBoss.Clone(); }
		private set { conditionsForBoss = value; }
	}
	
    [XmlElement("use_hp")]
    public int UseHp
    {
        get { return useHp; }
        private set { useHp = value; }
    }
    
	[XmlElement("use_mp")]
	public int UseMp
	{
		get { return useMp; }
		private set { useMp = value; }
	}

	[XmlElement("members")]
	public StatusName[] Members
	{
		// Members are stored as name strings and parsed into a new array on every read.
		get
		{
			if (members == null) members = new string[0];
			var mem = new StatusName[members.Length];
			for (var i = 0; i < members.Length; i++) mem[i] = members[i].ToEnum<StatusName>();
			return mem;
		}
		private set
		{
		    if (value == null) { members = new string[0]; return; }
			members = new string[value.Length];
            for (var i = 0; i < value.Length; i++) members[i] = value[i].ToString();
        }
	}
	
	[XmlElement("stack_number")]
	public int StackNumber
	{
		get { return stack; }
		private set { stack = value; }
	}
	
	[XmlElement("stack")]
	public bool CanStack
	{
		get { return canStack; }
		private set { canStack = value; }
	}
	
	[XmlElement("sort")]
	public int Sort
	{
		get { return sort; }
		private set { sort = value; }
	}
	
	[XmlElement("zenny")]
	public int Zenny
	{
		get { return zenny; }
		private set { zenny = value; }
	}
	
	[XmlElement("icon")]
	public string Icon
	{
		get { return icon; }
		private set { icon = value; }
	}
	
	/// <summary>
	/// Both Get overloads pass the enum name to ItemRef's indexer, which compares it in lower case.
	/// </summary>
	public static ItemData Get(ItemName name)
	{
		return ItemPrefab[name.ToString()];
	}
	
	public static ItemData Get(SkillName name)
	{
		return SkillPrefab[name.ToString()];
	}
	
	/// <summary>
	/// A skill qualifies only when the ability meets its NeedStatus and the character's StatusName
	/// appears in its Members.
	/// </summary>
	public static List<ItemData> GetSkills(Ability ability, StatusData data)
	{
		var list = new List<ItemData>();
		foreach (var item in SkillPrefab.ToList())
		{
			if (ability.IsSatisfy(item.NeedStatus) &&
				Array.Exists(item.Members, m => m == data.StatusName))
				list.Add(item);
		}
		return list;
	}

	public bool CanUse(Status status)
	{
		// Only Members is checked here, not NeedStatus.
		return Array.Exists(Members, m => m == status.Data.StatusName);
	}

	public bool IsDeadRecovery()
	{
		foreach (var param in Conditions)
		{
			if (param.ConditionId == ConditionId.Dead && param.RecoverFlag) return true;
		}
		return false;
	}

	public bool IsRecovery()
	{
		// An item counts as recovery when its effect raises Hp or Mp, or when any of its
		// conditions has RecoverFlag set.
		if (EffectStatus.Hp > 0 || EffectStatus.Mp > 0) return true;
		foreach (var param in Conditions)
		{
			if (param.RecoverFlag) return true;
		}
		return false;
	}

	public bool IsAttack()
	{
		// Only the normal attack data is checked, not attackDataForBoss.
		return AttackData.Damage > 0;
	}

	public AttackData GetAttackData(BattleCharacter target)
	{
		// Both tests must hold for the boss data. For example, a Normal enemy always gets
		// attackData even when SeparateForBoss is true.
		return target.StatusData.Base.Data.EnemyType != EnemyType.Normal && SeparateForBoss ?
			attackDataForBoss : attackData;
	}
	
	public bool IsCondition()
	{
		// Each call to Conditions builds a fresh copy, so this check allocates every time.
		return Conditions.Count() > 0;
	}
}
