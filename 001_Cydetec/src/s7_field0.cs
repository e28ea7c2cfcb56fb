/// <summary>
/// Sets up and scripts the first area of stage 7. Event0 runs whenever the area loads. It places
/// the merchant, each rock that stage7.ExistsRock still reports, and two treasure chests, and on
/// the first visit it plays an opening cutscene. The number given as both arguments to Character
/// matches the EventNN handler for that object: rock i uses 20 + i, and the chests use 40 and 41.
/// Event10–12 are one-time encounters, each guarded by its own stage7 flag. GetRockItem overrides
/// the item roll used when a rock is broken.
/// </summary>
public class s7_field0 : FieldScript
{
	private FieldCharacter treasure7_0;

	private FieldCharacter treasure7_1;

	public System.Collections.IEnumerator Event0()
	{
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_field");
		Character(CharacterName.Gyousyounin, 50, Direction.Right, 50);
		// Only rock indices 0–15 are checked here, and each rock present is placed with id 20 + i.
		for (int i = 0; i < 16; i++)
		{
			if (stage7.ExistsRock(i))
			{
				Character(CharacterName.Rock, i + 20, Direction.Down, i + 20);
			}
		}
		treasure7_0 = Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		// A chest whose treasure no longer exists is shown already open, so it looks looted when
		// the area is revisited.
		if (!@global.ExistsTreasure(3))
		{
			treasure7_0.SetSpecialAnimation("open", 1);
		}
		treasure7_1 = Character(CharacterName.Takarabako, 41, Direction.Down, 41);
		if (!@global.ExistsTreasure(4))
		{
			treasure7_1.SetSpecialAnimation("open", 1);
		}
		// stage7.init is false only until this cutscene has finished and been saved, so the
		// cutscene plays once.
		if (!stage7.init)
		{
			// Fades to black at once so the temporary characters and the camera move happen off
			// screen.
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
			yield return Wait(0.5f);
			goku.Dir = Direction.Right;
			// Bulma and Uron are placed relative to Goku's current tile, so the scene works
			// wherever he enters.
			FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX, goku.TileY + 2, Direction.Right);
			FieldCharacter uron = Character(CharacterName.Uron, goku.TileX + 2, goku.TileY + 1, Direction.Left);
			yield return SetCamera(goku.TileX + 1, goku.TileY + 1, 0f);
			yield return Dialogue("event0-0", false, false);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Wait(0.5f);
			yield return Dialogue("event0-1", goku, Face.NormalL, false, false);
			yield return Dialogue("event0-2", bulma, Face.NormalL, false, false);
			yield return Dialogue("event0-3", uron, Face.NormalR, false, false);
			yield return Wait(2f);
			// Parallel lets the eyecatch run while the script goes on waiting, so the camera reset
			// happens during it.
			Parallel(Effect.Eyecatch(4.1f));
			yield return Wait(1f);
			yield return SetCamera(goku, 0f);
			// These two exist only for the cutscene and are removed before control returns.
			bulma.RemoveSelf();
			uron.RemoveSelf();
			// The flag is set before the save so that the save records the cutscene as seen.
			stage7.init = true;
			SaveData.Write(copy: true);
		}
	}

	public System.Collections.IEnumerator Event1()
	{
		yield return Next("s7_field1", 1, Direction.None);
	}

	public System.Collections.IEnumerator Event10()
	{
		// The flag is set and saved only after Encount returns, so the encounter repeats on each
		// trigger until then; Event11 and Event12 follow the same pattern with their own flags.
		if (!stage7.field0_battle0)
		{
			yield return SystemDialogue("battle2");
			yield return Encount("stage07_field01_sboss_01", "j_battle");
			stage7.field0_battle0 = true;
			SaveData.Write(copy: true);
		}
	}

	public System.Collections.IEnumerator Event11()
	{
		if (!stage7.field0_battle1)
		{
			yield return SystemDialogue("battle2");
			yield return Encount("stage07_field01_sboss_01", "j_battle");
			stage7.field0_battle1 = true;
			SaveData.Write(copy: true);
		}
	}

	public System.Collections.IEnumerator Event12()
	{
		if (!stage7.field0_battle2)
		{
			yield return SystemDialogue("battle2");
			yield return Encount("stage07_field01_sboss_01", "j_battle");
			stage7.field0_battle2 = true;
			SaveData.Write(copy: true);
		}
	}

	public System.Collections.IEnumerator Event20()
	{
		yield return DestroyRock(0);
	}

	public System.Collections.IEnumerator Event21()
	{
		yield return DestroyRock(1);
	}

	public System.Collections.IEnumerator Event22()
	{
		yield return DestroyRock(2);
	}

	public System.Collections.IEnumerator Event23()
	{
		yield return DestroyRock(3);
	}

	public System.Collections.IEnumerator Event24()
	{
		yield return DestroyRock(4);
	}

	public System.Collections.IEnumerator Event25()
	{
		yield return DestroyRock(5);
	}

	public System.Collections.IEnumerator Event26()
	{
		yield return DestroyRock(6);
	}

	public System.Collections.IEnumerator Event27()
	{
		yield return DestroyRock(7);
	}

	public System.Collections.IEnumerator Event28()
	{
		yield return DestroyRock(8);
	}

	public System.Collections.IEnumerator Event29()
	{
		yield return DestroyRock(9);
	}

	public System.Collections.IEnumerator Event30()
	{
		yield return DestroyRock(10);
	}

	public System.Collections.IEnumerator Event31()
	{
		yield return DestroyRock(11);
	}

	public System.Collections.IEnumerator Event32()
	{
		yield return DestroyRock(12);
	}

	public System.Collections.IEnumerator Event33()
	{
		yield return DestroyRock(13);
	}

	public System.Collections.IEnumerator Event34()
	{
		yield return DestroyRock(14);
	}

	public System.Collections.IEnumerator Event35()
	{
		yield return DestroyRock(15);
	}

	public System.Collections.IEnumerator Event36()
	{
		yield return DestroyRock(16);
	}

	protected override ItemName GetRockItem()
	{
		// For a roll r: r of 0 or 1 gives None, 2–16 gives Flashcapsule (15 values), 17–31 gives
		// Recovercapsule (15), 32–36 gives Hp_simple_1 (5), and 37 or more gives None. For
		// example, r = 20 passes the first check, fails < 17, and returns Recovercapsule.
		int intAbs = Cydetec.Random.GetIntAbs(100);
		ItemName result = ItemName.None;
		if (intAbs < 1)
		{
			return result;
		}
		if (intAbs >= 2)
		{
			if (intAbs < 17)
			{
				result = ItemName.Flashcapsule;
			}
			else if (intAbs < 32)
			{
				result = ItemName.Recovercapsule;
			}
			else if (intAbs < 37)
			{
				result = ItemName.Hp_simple_1;
			}
		}
		return result;
	}

	public System.Collections.IEnumerator Event40()
	{
		// Treasure index 3 is the same one Event0 checks for chest 40, so opening it changes how
		// that chest is drawn later.
		yield return OpenTreasure(3, ItemName.Summon_gyumaou);
	}

	public System.Collections.IEnumerator Event41()
	{
		yield return OpenTreasure(4, ItemName.Darknessring);
	}

	public System.Collections.IEnumerator Event50()
	{
		yield return Dialogue("hostage0", CharacterName.Gyousyounin, Face.None, false, false);
		// Shows the merchant's line, then opens a shop with a fixed list of five items.
		yield return Shop(ItemName.Hp_simple_0, ItemName.Hp_all_1, ItemName.Mp_simple_0, ItemName.Grenade, ItemName.Kamehamecapsule_0);
	}
}
