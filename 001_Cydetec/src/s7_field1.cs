/// <summary>
/// Scripts the second area of stage 7, where three Usagidan are fought and then a boss. Event0
/// places the merchant, the villagers and any Usagidan not yet marked as beaten, then saves. Event2
/// plays an arrival scene once and sets stage7.usagidan_number to 3. Event49–51 each mark their
/// Usagidan and pass control to UsagiDialogue, which fights the battle and counts the number down.
/// The win that finds the count at 1 plays the boss fight, can unlock an achievement, and ends with
/// ClearStage. All villagers share Event33, which picks random chatter.
/// </summary>
public class s7_field1 : FieldScript
{
	public System.Collections.IEnumerator Event0()
	{
		CreateUsagidan();
		Character(CharacterName.Gyousyounin, 60, Direction.Right, 60);
		// Every villager passes 33 as the last argument, so they all share the Event33 handler.
		Character(CharacterName.Hito1, 33, Direction.Right, 33);
		Character(CharacterName.Hito2, 34, Direction.Left, 33);
		Character(CharacterName.Hito3, 35, Direction.Left, 33);
		Character(CharacterName.Hito1, 36, Direction.Left, 33);
		Character(CharacterName.Hito2, 37, Direction.Right, 33);
		Character(CharacterName.Hito3, 38, Direction.Right, 33);
		Character(CharacterName.Hito2, 39, Direction.Left, 33);
		// If the arrival scene has already played, the town music is restored here, since Event2
		// will not start it again.
		if (stage7.field1_end)
		{
			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_town");
		}
		SaveData.Write(copy: true);
		yield break;
	}

	public System.Collections.IEnumerator Event1()
	{
		yield return Next("s7_field0", 2, Direction.None);
	}

	public System.Collections.IEnumerator Event2()
	{
		if (!stage7.field1_end)
		{
			// Runs only once; field1_end is set and saved at the end of this block.
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			yield return Wait(0.5f);
			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_town");
			goku.SetTilePosition(2, Direction.Right);
			FieldCharacter bulma = Character(CharacterName.Bulma, 3, Direction.Right, -1);
			FieldCharacter uron = Character(CharacterName.Uron, 4, Direction.Left, -1);
			yield return SetCameraPoint(5, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return SetCameraPoint(6, 3f);
			yield return Wait(0.5f);
			yield return Dialogue("event2-0", bulma, Face.NormalL, false, false);
			yield return Dialogue("event2-1", uron, Face.NormalR, false, false);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			bulma.RemoveSelf();
			uron.RemoveSelf();
			// Resets the Usagidan counter that UsagiDialogue counts down, one for each of the
			// three fights.
			stage7.usagidan_number = 3;
			stage7.field1_end = true;
			yield return SetCamera(goku, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			SaveData.Write(copy: true);
		}
	}

	public System.Collections.IEnumerator Event33()
	{
		yield return goku.MoveTarget(Target);
		// The Manhattan distance must be at most 1 after the move; if Goku could not get next to
		// the villager, nothing is said.
		if (UnityEngine.Mathf.Abs(goku.TileX - Target.TileX) + UnityEngine.Mathf.Abs(goku.TileY - Target.TileY) > 1)
		{
			yield break;
		}
		// For a roll r: 0–20 gives npc0, 21–40 gives npc1, 41–60 gives npc2, 61–80 gives npc3, and
		// anything higher gives npc4. For example, r = 50 fails < 21 and < 41, then passes < 61,
		// so npc2 is shown.
		int intAbs = Cydetec.Random.GetIntAbs(100);
		if (intAbs < 21)
		{
			yield return Dialogue("npc0-0", Target, Face.None, false, false);
			yield return Dialogue("npc0-1", CharacterName.Bulma, Face.NormalL, false, false);
		}
		else if (intAbs < 41)
		{
			yield return Dialogue("npc1-0", Target, Face.None, false, false);
			yield return Dialogue("npc1-1", goku, Face.NormalL, false, false);
		}
		else if (intAbs < 61)
		{
			yield return Dialogue("npc2-0", Target, Face.None, false, false);
		}
		else if (intAbs < 81)
		{
			yield return Dialogue("npc3-0", Target, Face.None, false, false);
			yield return Dialogue("npc3-1", CharacterName.Bulma, Face.NormalL, false, false);
		}
		else
		{
			yield return Dialogue("npc4-0", Target, Face.None, false, false);
		}
		SaveData.Write(copy: true);
	}

	public System.Collections.IEnumerator Event49()
	{
		yield return MoveGokuToUsagi();
		// Sets this Usagidan's flag now, so that CreateUsagidan skips it on later loads once the
		// flag has been saved.
		stage7.usagidan1 = true;
		yield return Dialogue("usagi0-0", Target, Face.None, false, false);
		yield return UsagiDialogue();
	}

	public System.Collections.IEnumerator Event50()
	{
		yield return MoveGokuToUsagi();
		stage7.usagidan2 = true;
		yield return Dialogue("usagi1-0", Target, Face.None, false, false);
		yield return UsagiDialogue();
	}

	public System.Collections.IEnumerator Event51()
	{
		yield return MoveGokuToUsagi();
		stage7.usagidan3 = true;
		yield return Dialogue("usagi2-0", Target, Face.None, false, false);
		yield return Dialogue("usagi2-1", CharacterName.Bulma, Face.NormalL, false, false);
		yield return Dialogue("usagi2-2", Target, Face.None, false, false);
		yield return UsagiDialogue();
	}

	public System.Collections.IEnumerator MoveGokuToUsagi()
	{
		// Moves Goku to the tile one row below the target (TileY + 1), then sets his facing to Up.
		yield return goku.Move(Target.TileX, Target.TileY + 1);
		goku.Dir = Direction.Up;
	}

	public System.Collections.IEnumerator UsagiDialogue()
	{
		yield return Dialogue("usagi0-1", CharacterName.Bulma, Face.NormalL, false, false);
		yield return Dialogue("usagi0-2", goku, Face.AngryL, false, false);
		yield return Encount("stage07_field01_sboss_02", "j_battle");
		yield return WaitScreenFade();
		// The count starts at 3. The first win sees 3 and leaves 2, and the second sees 2 and
		// leaves 1. The third win sees 1, fails this check and goes on to the boss scene.
		if (stage7.usagidan_number > 1)
		{
			// The beaten Usagidan flashes, is removed, and the lower count is saved right away.
			yield return Target.Flash();
			Target.RemoveSelf();
			stage7.usagidan_number--;
			SaveData.Write(copy: true);
			yield break;
		}
		yield return Dialogue("usagi3-0", Target, Face.None, false, false);
		yield return Dialogue("usagi3-1", CharacterName.Bulma, Face.NormalL, false, false);
		yield return Dialogue("usagi3-2", Target, Face.None, false, false);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return SetCameraPoint(9, 0f);
		goku.SetTilePosition(10, Direction.Left);
		FieldCharacter bulma = Character(CharacterName.Bulma, 11, Direction.Left, -1);
		Character(CharacterName.Yamcha, 12, Direction.Left, -1);
		FieldCharacter ninjin = Character(CharacterName.To_ninzin, 13, Direction.Right, -1);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("to-ninjin0-0", ninjin, Face.NormalL, false, false);
		yield return Dialogue("to-ninjin0-1", CharacterName.Bulma, Face.NormalR, false, false);
		yield return Dialogue("to-ninjin0-2", CharacterName.Uron, Face.NormalR, false, false);
		yield return Encount("stage07_field01_boss", "j_boss");
		yield return WaitScreenFade();
		// The achievement needs exactly one active party member and adventure[6] not yet set. The
		// increased num_adventure is the value passed to Achievement.Unlock.
		if (Party.ActiveCount == 1 && !@global.adventure[6])
		{
			@global.adventure[6] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}
		yield return Dialogue("to-ninjin1-0", goku, Face.NormalR, false, false);
		yield return Dialogue("to-ninjin1-1", ninjin, Face.NormalL, false, false);
		yield return Dialogue("to-ninjin1-2", goku, Face.NormalR, false, false);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		// The boss sprite is removed while the screen is black, and Goku is moved onto the tile
		// where it stood.
		ninjin.RemoveSelf();
		ninjin = null;
		goku.SetTilePosition(13, Direction.Right);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_kame1");
		yield return Wait(1f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("to-ninjin1-3", goku, Face.NormalL, false, false);
		yield return Dialogue("to-ninjin1-4", bulma, Face.NormalL, false, false);
		yield return Dialogue("to-ninjin1-5", goku, Face.LaughL, false, false);
		yield return Wait(0.5f);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return Dialogue("to-ninjin1-6", false, false);
		yield return Wait(0.5f);
		// ClearStage runs only at the end of the final Usagidan's battle chain.
		yield return ClearStage();
	}

	private void CreateUsagidan()
	{
		// Each Usagidan is placed with an id equal to its handler (49, 50 or 51), and only while
		// its flag is unset.
		if (!stage7.usagidan1)
		{
			Character(CharacterName.Usagidan, 49, Direction.Left, 49);
		}
		if (!stage7.usagidan2)
		{
			Character(CharacterName.Usagidan, 50, Direction.Left, 50);
		}
		if (!stage7.usagidan3)
		{
			Character(CharacterName.Usagidan, 51, Direction.Left, 51);
		}
	}

	public System.Collections.IEnumerator Event60()
	{
		// Uses the same dialogue and shop list as the merchant in the first area, reached here
		// through id 60.
		yield return Dialogue("hostage0", CharacterName.Gyousyounin, Face.None, false, false);
		yield return Shop(ItemName.Hp_simple_0, ItemName.Hp_all_1, ItemName.Mp_simple_0, ItemName.Grenade, ItemName.Kamehamecapsule_0);
	}
}
