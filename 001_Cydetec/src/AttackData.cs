/*
 * Holds one attack's numbers as they are stored in item and skill data, and works out how many
 * hits the attack makes. Unity serializes the private fields. The enum-typed properties keep their
 * value as a name string and convert it when it is read. CalcAttackCount combines the fixed and
 * random hit settings into a count for one use.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Cydetec;

[XmlType("attack_data")]
[Serializable]
public class AttackData
{
	[SerializeField]
	private string attributeType; 
	[SerializeField]
	private string damageType; 
	[SerializeField]
	private float damage;
	[SerializeField]
	private int hitRate;
	[SerializeField]
	private int attackCount;
	[SerializeField]
	private int attackRandomCount;
	[SerializeField]
	private int damageNumberCount;
	[SerializeField]
	private bool drainDamage;

	/// <summary>
	/// The enum is stored as its name string in attributeType, so the setter writes
	/// value.ToString() and the getter parses that string back through ToEnum.
	/// </summary>
	[XmlElement("attribute_type")]
	public AttributeType AttributeType
	{
		get { return attributeType.ToEnum<AttributeType>(); }
		private set { attributeType = value.ToString(); }
	}
	
	[XmlElement("damage_type")]
	public DamageType DamageType
	{
		get { return damageType.ToEnum<DamageType>(); }
		private set { damageType = value.ToString(); }
	}

	[XmlElement("damage")]
	public float Damage
	{
		get { return damage; }
		private set { damage = value; }
	}

	[XmlElement("hit_rate")]
	public int HitRate
	{
		get { return hitRate; }
		private set { hitRate = value; }
	}
	
	[XmlElement("attack_count")]
	public int AttackCount
	{
		get { return attackCount; }
		private set { attackCount = value; }
	}
	
	[XmlElement("attack_random_count")]
	public int AttackRandomCount
	{
		get { return attackRandomCount; }
		private set { attackRandomCount = value; }
	}
	
	[XmlElement("damage_number_count")]
	public int DamageNumberCount
	{
		get { return damageNumberCount; }
		private set { damageNumberCount = value; }
	}

	[XmlElement("drain_damage")]
	public bool DrainDamage
	{
		get { return drainDamage; }
		private set { drainDamage = value; }
	}
	
	/// <summary>
	/// At least one hit, plus the random extra. For example, AttackCount 0 and AttackRandomCount 1
	/// always give 2 hits, while AttackRandomCount 3 adds a value from Cydetec.Random.GetIntAbs(3).
	/// </summary>
	public int CalcAttackCount()
	{
		var count = Math.Max(1, AttackCount);
		// A random count of 1 or less is added as it stands (0 adds nothing), and only values
		// above 1 are passed to GetIntAbs.
		if (AttackRandomCount > 1) count += Cydetec.Random.GetIntAbs(AttackRandomCount);
		else count += AttackRandomCount;
		return count;
	}
}
