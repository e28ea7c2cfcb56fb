/*
 * Tracks the skills a character has learned, each held as an Item with count 1 and no empty
 * callback. SetNewSkills adds the qualifying skills not yet held and returns only those, so
 * callers can announce them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class SkillList
{
	private List<Item> Skills;

	public SkillList()
	{
		Skills = new List<Item>();
	}

	public List<ItemData> SetNewSkills(Ability ability, StatusData data)
	{
		var list = ItemData.GetSkills(ability, data);
		var newList = list.FindAll(d => !Skills.Exists(skill => skill.Data == d));
		newList.ForEach(skill => Skills.Add(new Item(skill, 1, null)));
		return newList;
	}

	public void Sort()
	{
		// Sorts by MP cost first and breaks ties with the Sort value.
		Skills.Sort((s1, s2) => s1.Data.UseMp == s2.Data.UseMp ? s1.Data.Sort - s2.Data.Sort : s1.Data.UseMp - s2.Data.UseMp);
	}
	
	public List<Item> GetList()
	{
		return Skills.ToList();
	}

	/// <summary>
	/// Only skill names are written, and Read rebuilds each skill from ItemData.Get.
	/// </summary>
	public void Write(BinaryWriter bw)
	{
		// Skillsの数
		bw.Write(Skills.Count);
		foreach (var skill in Skills)
		{
			bw.Write(skill.Data.SkillName.ToString());
		}
	}
	
	/// <summary>
	/// Read appends to the current skills without clearing them first.
	/// </summary>
	public void Read(BinaryReader br)
	{
		// keyの数
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			// skillName
			SkillName name = (SkillName)Enum.Parse(typeof(SkillName), br.ReadString());
			Skills.Add(new Item(ItemData.Get(name), 1, null));
		}
	}
}
