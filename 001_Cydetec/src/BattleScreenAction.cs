/*
 * Base class for battle-screen input modes. Actions registered through Add go into a shared static
 * list, and Add runs Init at registration. RemoveAll calls Exit on each in reverse order of
 * registration and then clears the list, while Remove drops one action and destroys it.
 */
using Cydetec;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleScreenAction : CydetecBehaviour
{
	private static List<BattleScreenAction> ActionList { get; set; }

	static BattleScreenAction()
	{
		ActionList = new List<BattleScreenAction>();
	}

	protected static void Add(BattleScreenAction action)
	{
		ActionList.Add(action);
		action.Init();
	}

	public static void RemoveAll()
	{
		foreach (var a in ActionList.Reverse<BattleScreenAction>())
		{
			a.Exit();
		}
		ActionList.Clear();
	}

	protected BattleScreen screen;

	/// <summary>
	/// Create does not call Add, so an action made here is not in ActionList and RemoveAll never
	/// reaches it.
	/// </summary>
	public static BattleScreenAction Create(BattleScreen screen)
	{
		var obj = new GameObject("BattleScreenAction").AddComponent<BattleScreenAction>();
		obj.screen = screen;
		obj.SetParent(screen);
		return obj;
	}

	public virtual void Init()
	{
	}

	public virtual void Exit()
	{
	}

	public virtual void Remove()
	{
		ActionList.Remove(this);
		Destroy();
	}
}
