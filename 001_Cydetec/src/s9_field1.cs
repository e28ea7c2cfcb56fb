/// <summary>
/// Sets up and runs one stage 9 field map: Event0 places the characters, chests and rocks and
/// starts the music and opening talk, and the other EventN coroutines yield dialogue, fades, waits
/// and battles for the caller to step through. Event0 has to run first, because it fills the
/// enemy0, enemy1 and treasure fields that later events test. Progress lives in shared flags on
/// global and stage9 (st9inv, adventure, invention_event, rescue_launch) and in SaveData writes
/// after scenes, and Event0 rebuilds the map from those flags on each entry. The last argument
/// given to Character matches an event number here (1, the rocks at 20 to 26, the chests at 40 and
/// 45, and the vendor at 50), while objects with no event get -1.
/// </summary>
public class s9_field1 : FieldScript
{
	/// <summary>
	/// Set by Event0 and cleared to null after Event10's battle, so the null test there keeps that
	/// fight from repeating while this script lives.
	/// </summary>
	private FieldCharacter enemy0;

	/// <summary>
	/// Set by Event0 and cleared to null after Event11's battle, which makes Event11 do nothing on
	/// later touches.
	/// </summary>
	private FieldCharacter enemy1;

	/// <summary>
	/// Chest for treasure index 6, drawn already open by Event0 when that treasure no longer
	/// exists.
	/// </summary>
	private FieldCharacter treasure9_0;

	/// <summary>
	/// Chest for treasure index 36, drawn open by Event0 on the same rule.
	/// </summary>
	private FieldCharacter treasure9_1;

	public System.Collections.IEnumerator Event0()
	{
		// Fades to black at once so that every character below is placed out of sight before the
		// FadeIn.
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
		enemy0 = Character(CharacterName.Kakutouka, 2, Direction.Left, -1);
		enemy1 = Character(CharacterName.Kakutouka, 3, Direction.Left, -1);
		Character(CharacterName.Gyousyounin, 50, Direction.Right, 50);
		// Once Event13 has set st9inv, the crack at tile 41 is rebuilt on every entry, so the
		// blasted spot stays after leaving and returning.
		if (global.st9inv)
		{
			Character(CharacterName.Crack, 41, Direction.Down, -1);
		}
		treasure9_0 = Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		if (!global.ExistsTreasure(6))
		{
			treasure9_0.SetSpecialAnimation("open");
		}
		treasure9_1 = Character(CharacterName.Takarabako, 45, Direction.Down, 45);
		if (!global.ExistsTreasure(36))
		{
			treasure9_1.SetSpecialAnimation("open");
		}
		// Rocks 20..26 sit on tiles and event ids 20..26, the indices Event20..26 pass to
		// DestroyRock; Event27 exists, but with this bound no rock is ever placed on tile 27.
		for (int i = 0; i < 7; i++)
		{
			if (stage9.ExistsRock(i + 20))
			{
				Character(CharacterName.Rock, i + 20, Direction.Down, i + 20);
			}
		}
		Character(CharacterName.Kintoun, 13, Direction.Left, 1);
		yield return Effect.Eyecatch(4.1f);
		yield return Effect.FadeIn(0f, 0f);
		yield return Wait(1f);
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_desert");
		yield return Dialogue("start0-0", goku, Face.NormalL);
		yield return Dialogue("start0-1", CharacterName.Kuririn, Face.NormalR);
		yield return Dialogue("start0-2", goku, Face.NormalL);
		yield return Dialogue("start0-3", CharacterName.Kuririn, Face.NormalR);
		// The random encounter table is set only after the opening dialogue, and then progress is
		// saved.
		FieldEncount.Set("stage09_field01");
		SaveData.Write(true);
	}

	public System.Collections.IEnumerator Event1()
	{
		yield return Dialogue("gal0-0", goku, Face.NormalL);
	}

	public System.Collections.IEnumerator Event10()
	{
		if (enemy0 != null)
		{
			yield return Dialogue("zako0-0", goku, Face.NormalL);
			yield return Dialogue("zako0-1", CharacterName.Kuririn, Face.NormalR);
			yield return Dialogue("zako0-2", CharacterName.Kakutouka, Face.None);
			yield return Encount("stage09_field01_sboss_01");
			// The foe is removed and the field nulled right after the battle, so touching event 10
			// again does nothing.
			enemy0.RemoveSelf();
			enemy0 = null;
			// Waits for the post-battle screen fade to end before the follow-up talk.
			yield return WaitScreenFade();
			yield return Dialogue("zako0-3", CharacterName.Kuririn, Face.NormalR);
			yield return Dialogue("zako0-4", goku, Face.NormalL);
			yield return Dialogue("zako0-5", CharacterName.Kuririn, Face.NormalR);
			yield return Dialogue("zako0-6", goku, Face.NormalL);
			yield return Dialogue("zako0-7", CharacterName.Kuririn, Face.NormalR);
			SaveData.Write(true);
		}
	}

	public System.Collections.IEnumerator Event11()
	{
		if (enemy1 != null)
		{
			yield return Dialogue("zako1-0", goku, Face.NormalR);
			yield return Dialogue("zako1-1", CharacterName.Kuririn, Face.ConfuseR);
			yield return Dialogue("zako1-2", goku, Face.NormalR);
			yield return Dialogue("zako1-3", CharacterName.Kakutouka, Face.None);
			yield return Encount("stage09_field01_sboss_01");
			enemy1.RemoveSelf();
			enemy1 = null;
			// While the screen is still dark from the battle, goku is moved to tile 10 and a
			// scene-only Kuririn is placed at 11, so the scene is already staged when
			// WaitScreenFade reveals it.
			goku.SetTilePosition(10, Direction.Right);
			FieldCharacter kuririn = Character(CharacterName.Kuririn, 11, Direction.Left, -1);
			yield return SetCameraPoint(12, 0f);
			yield return WaitScreenFade();
			yield return Dialogue("zako2-0", goku, Face.NormalL);
			yield return Dialogue("zako2-1", kuririn, Face.NormalR);
			yield return Dialogue("zako2-2", CharacterName.Launch, Face.None);
			yield return Dialogue("zako2-3", goku, Face.NormalL);
			yield return Dialogue("zako2-4", kuririn, Face.NormalR);
			yield return Dialogue("zako2-5", goku, Face.NormalL);
			// Launch and two police are placed for the camera pan to point 9 over 7 seconds. They
			// are scene props only and are removed under the fade below, together with the
			// temporary Kuririn.
			FieldCharacter launch = Character(CharacterName.Launch, 4, Direction.Right, -1);
			FieldCharacter police0 = Character(CharacterName.Police, 5, Direction.Left, -1);
			FieldCharacter police1 = Character(CharacterName.Police, 6, Direction.Left, -1);
			yield return SetCameraPoint(9, 7f);
			yield return Wait(1f);
			yield return Dialogue("zako2-6", kuririn, Face.ConfuseR);
			yield return Dialogue("zako2-7", goku, Face.NormalL);
			yield return Dialogue("zako2-8", kuririn, Face.NormalR);
			yield return Dialogue("zako2-9", goku, Face.NormalL);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			launch.RemoveSelf();
			police0.RemoveSelf();
			police1.RemoveSelf();
			kuririn.RemoveSelf();
			yield return SetCamera(goku, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			SaveData.Write(true);
		}
	}

	public System.Collections.IEnumerator Event12()
	{
		// The same kind of staging as Event11, built under a black screen, but with goku at tile 7
		// and Kuririn at 8.
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		goku.SetTilePosition(7, Direction.Left);
		FieldCharacter kuririn = Character(CharacterName.Kuririn, 8, Direction.Left, -1);
		FieldCharacter launch = Character(CharacterName.Launch, 4, Direction.Right, -1);
		FieldCharacter police0 = Character(CharacterName.Police, 5, Direction.Left, -1);
		FieldCharacter police1 = Character(CharacterName.Police, 6, Direction.Left, -1);
		yield return SetCameraPoint(9, 0f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Wait(0.5f);
		yield return Dialogue("launch0-0", police0, Face.None);
		yield return Dialogue("launch0-1", goku, Face.AngryR);
		yield return Dialogue("launch0-2", police0, Face.None);
		yield return Encount("stage09_field01_sboss_03");
		police0.RemoveSelf();
		police1.RemoveSelf();
		yield return WaitScreenFade();
		// The adventure achievement is granted only when exactly one party member is active and
		// flag 8 is unset. Setting the flag makes it count once, and num_adventure is the running
		// total passed to Achievement.Unlock.
		if (Party.ActiveCount == 1 && !global.adventure[8])
		{
			global.adventure[8] = true;
			global.num_adventure++;
			Achievement.Unlock(global.num_adventure, "goku");
		}
		yield return Dialogue("launch0-3", goku, Face.NormalR);
		yield return Dialogue("launch0-4", launch, Face.NormalL);
		yield return Dialogue("launch0-5", goku, Face.NormalR);
		yield return Dialogue("launch0-6", kuririn, Face.NormalR);
		yield return Wait(0.5f);
		// Launch is marked as rescued before Next moves to s9_field0 at tile 6, facing left.
		stage9.rescue_launch = true;
		yield return Next("s9_field0", 6, Direction.Left);
	}

	public System.Collections.IEnumerator Event13()
	{
		// There are three cases. Without invention "29" in the bag, Bulma only speaks. With it,
		// the first touch plays the blast scene. Once st9inv is set, a touch just warps goku to
		// tile 42.
		if (!global.st9inv && InventionBag.Get("29").Count == 0)
		{
			yield return Dialogue("st9rock0-0", CharacterName.Bulma, Face.NormalL);
		}
		else if (!global.st9inv && InventionBag.Get("29").Count != 0)
		{
			// The flag is set before the scene plays; Event0 reads it to rebuild the crack on
			// later entries.
			global.st9inv = true;
			yield return Dialogue("st9rock1-0", CharacterName.Bulma, Face.NormalL);
			yield return Dialogue("st9rock1-1", CharacterName.Bulma, Face.NormalL);
			yield return goku.Move(44, 0.2f);
			goku.Dir = Direction.Down;
			yield return Wait(1f);
			// Two white flashes, each with a blast sound, 0.1 seconds apart; Parallel lets a flash
			// run while the script goes on.
			Parallel(Effect.Flash(1f, 1f, 1f, 0.1f));
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
			yield return Wait(0.1f);
			Parallel(Effect.Flash(1f, 1f, 1f, 0.1f));
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
			// This is the same crack object at tile 41 that Event0 places when st9inv is true.
			Character(CharacterName.Crack, 41, Direction.Down, -1);
			yield return Wait(1f);
			yield return Dialogue("st9rock1-2", CharacterName.Bulma, Face.LaughL);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(42, Direction.Down);
			yield return Effect.FadeIn(0.5f, 0.5f);
		}
		else if (global.st9inv)
		{
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(42, Direction.Down);
			yield return Effect.FadeIn(0.5f, 0.5f);
		}
	}

	public System.Collections.IEnumerator Event14()
	{
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		// Warps goku back to tile 43 facing up, the reverse of Event13's warp to 42.
		goku.SetTilePosition(43, Direction.Up);
		yield return Effect.FadeIn(0.5f, 0.5f);
	}

	public System.Collections.IEnumerator Event20()
	{
		// Each of Event20 to Event27 passes its own number to DestroyRock, the same id Event0 used
		// when it placed the rock.
		yield return DestroyRock(20);
	}

	public System.Collections.IEnumerator Event21()
	{
		yield return DestroyRock(21);
	}

	public System.Collections.IEnumerator Event22()
	{
		yield return DestroyRock(22);
	}

	public System.Collections.IEnumerator Event23()
	{
		yield return DestroyRock(23);
	}

	public System.Collections.IEnumerator Event24()
	{
		yield return DestroyRock(24);
	}

	public System.Collections.IEnumerator Event25()
	{
		yield return DestroyRock(25);
	}

	public System.Collections.IEnumerator Event26()
	{
		yield return DestroyRock(26);
	}

	public System.Collections.IEnumerator Event27()
	{
		yield return DestroyRock(27);
	}

	/// <summary>
	/// Chooses the drop for a broken rock from one roll of Cydetec.Random.GetIntAbs(100). Rolls 0
	/// and 1 give None, 2 to 11 give Recovercapsule, 12 to 26 give Mp_simple_0, 27 to 51 give
	/// Hp_simple_0, and 52 or higher give None. For example, a roll of 30 passes the first two
	/// tests, fails the checks against 12 and 27, and returns Hp_simple_0.
	/// </summary>
	protected override ItemName GetRockItem()
	{
		int intAbs = Cydetec.Random.GetIntAbs(100);
		if (intAbs < 1)
		{
			return ItemName.None;
		}
		// A roll of exactly 1 fails this test and falls through to the final None.
		if (intAbs >= 2)
		{
			if (intAbs < 12)
			{
				return ItemName.Recovercapsule;
			}
			if (intAbs < 27)
			{
				return ItemName.Mp_simple_0;
			}
			if (intAbs < 52)
			{
				return ItemName.Hp_simple_0;
			}
		}
		return ItemName.None;
	}

	public System.Collections.IEnumerator Event40()
	{
		yield return OpenTreasure(6, ItemName.Treasurerader);
		// After the Treasurerader chest opens, the invention-event achievement is counted once,
		// guarded by flag 3.
		if (!global.invention_event[3])
		{
			global.invention_event[3] = true;
			global.num_invention_event++;
			Achievement.Unlock(global.num_invention_event, "invention_event");
		}
	}

	public System.Collections.IEnumerator Event45()
	{
		// Treasure index 36 matches the check that Event0 uses to draw this chest open.
		yield return OpenTreasure(36, ItemName.Sleepring);
	}

	public System.Collections.IEnumerator Event50()
	{
		yield return Dialogue("hostage0", CharacterName.Gyousyounin, Face.None);
		yield return Dialogue("goku10-0", CharacterName.Goku, Face.NormalR);
		yield return Dialogue("hostage1", CharacterName.Gyousyounin, Face.None);
		// After the two vendor lines, opens the shop with these six items.
		yield return Shop(ItemName.Hp_simple_0, ItemName.Hp_all_1, ItemName.Mp_simple_0, ItemName.Recovercapsule, ItemName.Grenade, ItemName.Kamehamecapsule_0);
	}
}
