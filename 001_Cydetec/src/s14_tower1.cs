using UnityEngine;

public class s14_tower1 : FieldScript
{
	/// <summary>
	/// Room setup; it also plays an intro the first time the room is entered.
	/// </summary>
	public System.Collections.IEnumerator Event0()
	{
		// Spawns the fifteen search spots before anything else so events 20 to 34 exist this
		// visit.
		this.CreateBox();
		// With the invention, the chests at 50 and 51 open through events 60 and 61. Without it,
		// invisible characters with event -1 fill slots 52 to 54 instead.
		if (InventionBag.Get("34").Count != 0)
		{
			this.treasure14_0 = this.Character(CharacterName.Takarabako, 50, Direction.Down, 60);
			this.treasure14_1 = this.Character(CharacterName.Takarabako, 51, Direction.Down, 61);
		}
		else
		{
			this.Character(CharacterName.Invisible, 52, Direction.Down, -1);
			this.Character(CharacterName.Invisible, 53, Direction.Down, -1);
			this.Character(CharacterName.Invisible, 54, Direction.Down, -1);
		}
		// Chests whose treasure ids are already taken are shown open. The ids 9 and 10 match
		// Event60 and Event61.
		if (!this.@global.ExistsTreasure(9))
		{
			this.treasure14_0.SetSpecialAnimation("open", 1);
		}
		if (!this.@global.ExistsTreasure(10))
		{
			this.treasure14_1.SetSpecialAnimation("open", 1);
		}
		// The guard appears only until it has been beaten in Event10.
		if (!this.stage14.enemy2f)
		{
			this.enemy = this.Character(CharacterName.Rr_soldier_snow0, 2, Direction.Left, 10);
		}
		this.Character(CharacterName.Gyousyounin, 64, Direction.Left, 64);
		// stage14.init is set only after the intro runs, so the intro plays once per save.
		if (!this.stage14.init)
		{
			yield return base.Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_snow");
			yield return this.Dialogue("opening", false, false);
			yield return this.Wait(1f);
			yield return base.Effect.Eyecatch(4.1f);
			yield return base.Effect.FadeIn(0f, 0f);
			this.goku.Dir = Direction.Right;
			this.stage14.init = true;
		}
		// Encounter table and save run on every entry, not just the first.
		FieldEncount.Set("stage14_field01", 1);
		SaveData.Write(true);
		yield break;
	}

	public System.Collections.IEnumerator Event1()
	{
		yield return this.Next("s14_tower2", 1, Direction.Right);
		yield break;
	}

	/// <summary>
	/// The guard fight can happen only once. The flag set after the battle keeps the guard out of
	/// later Event0 setups.
	/// </summary>
	public System.Collections.IEnumerator Event10()
	{
		if (!this.stage14.enemy2f)
		{
			yield return this.Dialogue("floor2-0", this.enemy, Face.None, false, false);
			yield return this.Encount("stage14_field01_sboss_01", "j_battle", true);
			yield return this.enemy.Flash(4);
			this.enemy.RemoveSelf();
			this.stage14.enemy2f = true;
			SaveData.Write(true);
		}
		yield break;
	}

	public System.Collections.IEnumerator Event20()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event21()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event22()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event23()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event24()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event25()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event26()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event27()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event28()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event29()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event30()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event31()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event32()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event33()
	{
		yield return this.SearchBox();
		yield break;
	}

	public System.Collections.IEnumerator Event34()
	{
		yield return this.SearchBox();
		yield break;
	}

	/// <summary>
	/// Shared handler for the fifteen search spots. The player walks toward the spot and stops if
	/// not left one tile away, measured by Manhattan distance. For example, being at (3,5) with the
	/// spot at (4,6) gives 2, so nothing happens. It also stops if the hunt has not started or the
	/// spot was already searched.
	/// </summary>
	public System.Collections.IEnumerator SearchBox()
	{
		yield return this.goku.MoveTarget(this.Target, 0.2f, 3, new Direction[0]);
		if (Mathf.Abs(this.goku.TileX - this.Target.TileX) + Mathf.Abs(this.goku.TileY - this.Target.TileY) > 1)
		{
			yield break;
		}
		if (!this.stage14.huntstart)
		{
			yield break;
		}
		// box1 is indexed by raw event index 20 to 34, so it must hold at least 35 entries.
		if (this.stage14.box1[this.Target.EventIndex])
		{
			yield break;
		}
		// Seven of the fifteen spots hold parts. Each spot, right or wrong, is marked searched
		// before its dialogue, so it can never be counted twice.
		if (this.Target.EventIndex == 20 || this.Target.EventIndex == 22 || this.Target.EventIndex == 25 || this.Target.EventIndex == 28 || this.Target.EventIndex == 32 || this.Target.EventIndex == 33 || this.Target.EventIndex == 34)
		{
			this.stage14.box1[this.Target.EventIndex] = true;
			yield return this.CorrectBox();
		}
		else
		{
			this.stage14.box1[this.Target.EventIndex] = true;
			yield return this.IncorrectBox();
		}
		SaveData.Write(true);
		yield break;
	}

	public System.Collections.IEnumerator CorrectBox()
	{
		if (this.stage14.parts_count < 4)
		{
			yield return this.Dialogue("hunt0", false, false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return this.Dialogue("hunt1", CharacterName.Bulma, Face.NormalL, false, false);
			this.stage14.parts_count++;
		}
		else if (this.stage14.parts_count == 4)
		{
			yield return this.Dialogue("hunt0", false, false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return this.Dialogue("hunt2-1", CharacterName.Bulma, Face.NormalL, false, false);
			yield return base.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return this.Wait(0.2f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return this.Wait(0.2f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return base.Effect.FadeIn(0.5f, 0.5f);
			yield return this.Dialogue("hunt2-2", CharacterName.Bulma, Face.NormalL, false, false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return this.Dialogue("hunt2-3", false, false);
			this.stage14.parts_count++;
			ItemBag.Add(ItemName.Treasurerader);
			this.@global.huntend = true;
		}
		yield break;
	}

	public System.Collections.IEnumerator IncorrectBox()
	{
		// The huntstart check repeats one SearchBox already makes. The count check keeps the
		// wrong-spot line quiet after the hunt ends.
		if (this.stage14.parts_count < 5 && this.stage14.huntstart)
		{
			yield return this.Dialogue("hunt3", CharacterName.Bulma, Face.NormalL, false, false);
		}
		yield break;
	}

	private void CreateBox()
	{
		// The loop runs for indices 20 to 34 inclusive. Each spot's event index equals its slot,
		// which is what lets SearchBox read Target.EventIndex.
		for (int index = 20; index < 35; index++)
		{
			this.Character(CharacterName.Invisible, index, Direction.Left, index);
		}
	}

	/// <summary>
	/// The first talk with the invention plays the chest line. Without it, a hint plays once
	/// instead. tin10 and tin10_2 are kept on this script object, not in stage14.
	/// </summary>
	public System.Collections.IEnumerator Event50()
	{
		if (InventionBag.Get("34").Count != 0 && !this.tin10)
		{
			yield return this.Dialogue("tresure10", CharacterName.Bulma, Face.NormalL, false, false);
			this.tin10 = true;
			// invention_event[6] is shared with Event51, so only the first of the two bumps
			// num_invention_event. The new total is passed to Achievement.Unlock.
			if (!this.@global.invention_event[6])
			{
				this.@global.invention_event[6] = true;
				this.@global.num_invention_event++;
				Achievement.Unlock((int)this.@global.num_invention_event, new string[1] { "invention_event" });
			}
			SaveData.Write(true);
		}
		else if (!this.tin10_2 && !this.tin10)
		{
			yield return this.Dialogue("hint0-0", CharacterName.Uron, Face.NormalL, false, false);
			yield return this.Dialogue("hint0-1", CharacterName.Bulma, Face.NormalR, false, false);
			this.tin10_2 = true;
			SaveData.Write(true);
		}
		yield break;
	}

	public System.Collections.IEnumerator Event51()
	{
		if (InventionBag.Get("34").Count != 0 && !this.tin11)
		{
			yield return this.Dialogue("tresure11", CharacterName.Bulma, Face.NormalL, false, false);
			this.tin11 = true;
			if (!this.@global.invention_event[6])
			{
				this.@global.invention_event[6] = true;
				this.@global.num_invention_event++;
				Achievement.Unlock((int)this.@global.num_invention_event, new string[1] { "invention_event" });
			}
			SaveData.Write(true);
		}
		yield break;
	}

	/// <summary>
	/// Opens treasure id 9, the same id Event0 checks to show this chest open.
	/// </summary>
	public System.Collections.IEnumerator Event60()
	{
		yield return this.OpenTreasure(9, ItemName.Zennyrader);
		yield break;
	}

	public System.Collections.IEnumerator Event61()
	{
		yield return this.OpenTreasure(10, ItemName.Summon_buyon);
		yield break;
	}

	/// <summary>
	/// Shop stock is fixed at these ten items, offered after the greeting line.
	/// </summary>
	public System.Collections.IEnumerator Event64()
	{
		yield return this.Dialogue("hostage0", CharacterName.Gyousyounin, Face.None, false, false);
		yield return this.Shop(new ItemName[]
		{
			ItemName.Hp_simple_1,
			ItemName.Hp_all_1,
			ItemName.Mp_simple_0,
			ItemName.Recovercapsule,
			ItemName.Flashcapsule,
			ItemName.Sleepcapsule,
			ItemName.Grenade,
			ItemName.Bomb,
			ItemName.Kamehamecapsule_0,
			ItemName.Kamehamecapsule_1
		});
		yield break;
	}

	private FieldCharacter treasure14_0;

	private FieldCharacter treasure14_1;

	private FieldCharacter enemy;

	private bool tin10;

	private bool tin10_2;

	private bool tin11;

	public s14_tower1()
	{
	}
}
