/*
 * Runs the scripted events of one field map, with progress kept in stage20 and @global flags and
 * saved through SaveData.Write after each change. Event0 sets up the map from those flags: the
 * soldiers, the bank-box chest and one iron gate per switch puzzle that is not yet solved. Each
 * switch event checks its gate's status counter against the expected step. SwitchCorrect advances
 * the counter and SwitchIncorrect resets it to 0; both pick the counter of the first gate field
 * that is still non-null. The last correct switch of a puzzle removes its gate, and Event42 plays
 * the boss cutscene and leaves for s20_kame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class s20_field1 : FieldScript
{
	private FieldCharacter soldier01;
	private FieldCharacter soldier02;
	private FieldCharacter soldier03;
	/// <summary>
	/// A null gate field means that gate is open or was never created; SwitchCorrect and
	/// SwitchIncorrect check gate01, gate02, gate03 in that order to decide which status counter to
	/// change.
	/// </summary>
	private FieldCharacter gate01;
	private FieldCharacter gate02;
	private FieldCharacter gate03;
	private FieldCharacter treasure20_0;
	/// <summary>
	/// Plain field, not a stage20 flag, so it only blocks a repeat of the hint while this object
	/// lives.
	/// </summary>
	private bool hint;

	// Start
	public IEnumerator Event0()
	{
		// Dust Road 1 soldiers
		if (!stage20.battle0)
		{
			// The soldiers exist under the same !battle0 condition that Event41 checks before
			// using them, so those fields are non-null whenever Event41 needs them.
			soldier01 = Character(CharacterName.Rr_soldier_snow2, 42, Direction.Left, -1);
			soldier02 = Character(CharacterName.Rr_soldier_usagi0, 43, Direction.Left, -1);
			soldier03 = Character(CharacterName.Rr_soldier_wani0, 44, Direction.Left, -1);
		}

		// Battlejacket
		if (stage20.bankbox && !@global.st20inv)
		{
			treasure20_0 = Character(CharacterName.Takarabako, 48, Direction.Down, 48);
			// The chest is created only while the box has appeared and the reward is not yet
			// taken; if treasure 25 no longer exists, it is shown already open.
			if (!@global.ExistsTreasure(25))
			{
				treasure20_0.SetSpecialAnimation("open", 1);
			}
		}

		// Switches
		if (stage20.status_gate01 != 2)
		{
			gate01 = Character(CharacterName.Tetugousi, 20, Direction.Down, -1);
		}
		if (stage20.status_gate02 != 4)
		{
			gate02 = Character(CharacterName.Tetugousi, 23, Direction.Down, -1);
		}
		if (stage20.status_gate03 != 6)
		{
			gate03 = Character(CharacterName.Tetugousi, 28, Direction.Down, -1);
		}

		SaveData.Write(true);
		yield break;
	}
	
	// Border Road 1
	public IEnumerator Event7()
	{
		// Leaves for another scene, unlike Event8 and Event9, which use the in-map Move helper.
		yield return Next("s20_field0", 7, Direction.Left);
	}
	
	// Border Road 1
	public IEnumerator Event8()
	{
		yield return Move(8, Direction.Left);
	}
	
	// Border Road 1
	public IEnumerator Event9()
	{
		yield return Move(9, Direction.Left);
	}
	
	// Border Road 2
	public IEnumerator Event21()
	{
		// First switch of the two-step gate01 puzzle: at 0 it advances to 1, and at any other
		// value it resets to 0. Stepping it twice in a row therefore goes 0 to 1, then back to 0.
		if (stage20.status_gate01 == 0)
		{
			yield return SwitchCorrect();
		}
		else if (stage20.status_gate01 != 0)
		{
			yield return SwitchIncorrect();
		}
		yield return SwitchFirst();
	}
	
	// Border Road 2
	public IEnumerator Event22()
	{
		if (stage20.status_gate01 == 0)
		{
			yield return SwitchIncorrect();
		}
		else if (stage20.status_gate01 == 1)
		{
			// SwitchCorrect runs while gate01 is still non-null, so the counter goes from 1 to 2
			// before the gate is cleared; 2 is the value Event0 treats as open.
			yield return SwitchCorrect();
			yield return Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("sounds/se/s_blast");
			// The gate slides two tiles up before flashing and being removed.
			yield return gate01.Move(gate01.TileX, gate01.TileY - 2, 0.5f, -1);
			yield return Wait(0.5f);
			yield return gate01.Flash(1);
			gate01.RemoveSelf();
			gate01 = null;
			SaveData.Write(true);
		}
		// Runs after either branch, including when gate01 is already open, but it only speaks
		// once.
		yield return SwitchFirst();
	}
	
	// Dust Road 2
	public IEnumerator Event24()
	{
		// Switches 24 to 27 must be stepped in order, counter 0 to 3. The two ifs are not chained
		// with else, so the second test sees the counter after SwitchCorrect changed it; the new
		// value (1 here) is never in the reset list, so a correct step is not undone. Stepping the
		// switch just used again, for example 24 at 1, does nothing.
		if (stage20.status_gate02 == 0)
		{
			yield return SwitchCorrect();
		}
		if (stage20.status_gate02 == 2 || stage20.status_gate02 == 3)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Dust Road 2
	public IEnumerator Event25()
	{
		if (stage20.status_gate02 == 1)
		{
			yield return SwitchCorrect();
		}
		if (stage20.status_gate02 == 0 || stage20.status_gate02 == 3)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Dust Road 2
	public IEnumerator Event26()
	{
		if (stage20.status_gate02 == 2)
		{
			yield return SwitchCorrect();
		}
		if (stage20.status_gate02 == 0 || stage20.status_gate02 == 1)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Dust Road 2
	public IEnumerator Event27()
	{
		// At 3, the counter becomes 4, the value Event0 treats as open, and gate02 is removed.
		// These counters only change while gate01 is null, so this puzzle works only after gate01
		// is gone.
		if (stage20.status_gate02 == 3)
		{
			yield return SwitchCorrect();
			yield return Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("sounds/se/s_blast");
			yield return gate02.Move(gate02.TileX, gate02.TileY - 2, 0.5f, -1);
			yield return Wait(0.5f);
			yield return gate02.Flash(1);
			gate02.RemoveSelf();
			gate02 = null;
			SaveData.Write(true);
		}
		if (stage20.status_gate02 == 0 || stage20.status_gate02 == 1 || stage20.status_gate02 == 2)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Border Road 3
	public IEnumerator Event29()
	{
		// Switches 29 to 34 must be stepped in order, counter 0 to 5. Each one ignores the value
		// it has just set, so stepping it again is harmless; for example, Event29 does nothing at
		// 1.
		if (stage20.status_gate03 == 0)
		{
			yield return SwitchCorrect();
		}
		else if (stage20.status_gate03 > 1 && stage20.status_gate03 < 6)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Border Road 3
	public IEnumerator Event30()
	{
		if (stage20.status_gate03 == 1)
		{
			yield return SwitchCorrect();
		}
		else if (stage20.status_gate03 == 0 || stage20.status_gate03 == 3 || stage20.status_gate03 == 4 || stage20.status_gate03 == 5)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Border Road 3
	public IEnumerator Event31()
	{
		if (stage20.status_gate03 == 2)
		{
			yield return SwitchCorrect();
		}
		else if (stage20.status_gate03 == 0 || stage20.status_gate03 == 1 || stage20.status_gate03 == 4 || stage20.status_gate03 == 5)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Border Road 3
	public IEnumerator Event32()
	{
		if (stage20.status_gate03 == 3)
		{
			yield return SwitchCorrect();
		}
		else if (stage20.status_gate03 == 0 || stage20.status_gate03 == 1 || stage20.status_gate03 == 2 || stage20.status_gate03 == 5)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Border Road 3
	public IEnumerator Event33()
	{
		// At 5 (Event33 just stepped) nothing happens, and any earlier value resets.
		if (stage20.status_gate03 == 4)
		{
			yield return SwitchCorrect();
		}
		else if (stage20.status_gate03 < 4)
		{
			yield return SwitchIncorrect();
		}
	}
	
	// Border Road 3
	public IEnumerator Event34()
	{
		if (stage20.status_gate03 == 5)
		{
			// The counter goes from 5 to 6 while gate03 is still set, matching the value Event0
			// checks, and then the gate is removed.
			yield return SwitchCorrect();
			yield return Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("sounds/se/s_blast");
			yield return gate03.Move(gate03.TileX, gate03.TileY - 2, 0.5f, -1);
			yield return Wait(0.5f);
			yield return gate03.Flash(1);
			gate03.RemoveSelf();
			gate03 = null;
			SaveData.Write(true);
		}
		else if (stage20.status_gate03 < 5)
		{
			yield return SwitchIncorrect();
		}
	}

	// First Gate Message
	public IEnumerator SwitchFirst()
	{
		if (!stage20.first_gate)
		{
			// Plays only the first time a gate01 switch is stepped, because the flag is set and
			// saved afterwards.
			yield return Dialogue("gate0-0", goku, Face.NormalL);
			yield return Dialogue("gate0-1", CharacterName.Bulma, Face.NormalR);
			stage20.first_gate = true;
			SaveData.Write(true);
		}
	}

	// Switch Stepped Correctly
	public IEnumerator SwitchCorrect()
	{
		Cydetec.SoundPlayer.PlaySE("sounds/se/s_select");
		// A temporary Item character at the player's tile is drawn just above the player and
		// turned 50 degrees, then removed after 0.8 seconds as visual feedback.
		var light = Character(CharacterName.Item, goku.TileX, goku.TileY, Direction.Down);
		light.RotateY = 50;
		light.Z = goku.Z + 1;
		yield return Wait(0.8f);
		light.RemoveSelf();

		// Advances the first gate that is still present, not the gate that belongs to the switch
		// stepped.
		if (gate01 != null)
		{
			stage20.status_gate01 += 1;
		}
		else if (gate02 != null)
		{
			stage20.status_gate02 += 1;
		}
		else if (gate03 != null)
		{
			stage20.status_gate03 += 1;
		}
	}

	// Switch Stepped Incorrectly
	public IEnumerator SwitchIncorrect()
	{
		Cydetec.SoundPlayer.PlaySE("sounds/se/s_cancel");

		// Resets only the first gate still present, so a wrong step on one puzzle never clears the
		// progress of another.
		if (gate01 != null)
		{
			stage20.status_gate01 = 0;
		}
		else if (gate02 != null)
		{
			stage20.status_gate02 = 0;
		}
		else if (gate03 != null)
		{
			stage20.status_gate03 = 0;
		}
		yield break;
	}

	// Rr Soldier Battle 0
	public IEnumerator Event41()
	{
		if (!stage20.battle0)
		{
			yield return goku.Move(41, 0.2f);
			goku.Dir = Direction.Right;
			yield return SetCameraPoint(48, 0.5f);
			yield return Dialogue("soldier0-0", CharacterName.Rr_soldier_hito0, Face.None);
			yield return Encount("stage20_field01_sboss_01", "j_battle", true);
			yield return Dialogue("soldier0-1", CharacterName.Rr_soldier_hito0, Face.None);
			// The first two soldiers flash in the background while the third is awaited; all three
			// use Flash(4), so they end together before removal.
			Parallel(soldier01.Flash(4));
			Parallel(soldier02.Flash(4));
			yield return soldier03.Flash(4);

			soldier01.RemoveSelf();
			soldier02.RemoveSelf();
			soldier03.RemoveSelf();
			yield return Wait(0.5f);

			yield return Dialogue("soldier0-2", CharacterName.Rr_red, Face.NormalL);
			yield return Dialogue("soldier0-3", CharacterName.Rr_black, Face.NormalR);
			yield return Wait(0.5f);
			yield return SetCamera(goku, 0.5f);
			// Marks battle0 and saves, so later loads of this map skip the soldiers in Event0 and
			// Event41 becomes a no-op.
			FieldEncount.Clear();
			stage20.battle0 = true;
			SaveData.Write(true);
		}
	}

	// Red/Black Doctor Battle
	public IEnumerator Event42()
	{
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		yield return SetCameraPoint(52, 0);
		var red = Character(CharacterName.Rr_red, 50, Direction.Right);
		var black = Character(CharacterName.Rr_black, 51, Direction.Left);
		black.SetSpecialAnimation("tatu");
		yield return Effect.FadeIn(0.5f, 0.5f);

		yield return Dialogue("red1-0", red, Face.NormalL);
		yield return Dialogue("black1-0", black, Face.NormalR);
		yield return Dialogue("red1-1", red, Face.NormalL);
		yield return Dialogue("black1-1", black, Face.NormalR);
		yield return Dialogue("red1-2", red, Face.NormalL);
		yield return Dialogue("black1-2", black, Face.NormalR);
		yield return Dialogue("red1-3", red, Face.NormalL);
		yield return Dialogue("black1-3", black, Face.NormalR);
		yield return Dialogue("red1-4", red, Face.NormalL);
		yield return Dialogue("black1-4", black, Face.NormalR);
		yield return Dialogue("red1-5", red, Face.NormalL);
		yield return Dialogue("black1-5", black, Face.NormalR);
		yield return Dialogue("red1-6", red, Face.NormalL);

		// Red falls dead
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_gun");
		yield return Effect.Flash(1, 0.9f, 0.3f, 0.15f, 1);
		// Red drifts one tile left over 0.2 seconds while being turned in 15-degree steps every
		// 0.05 seconds, from -15 to -90, so the body lies flat after six steps.
		Parallel(red.PositionMove(red.TileX - 1, red.TileY, 0.2f, Cydetec.Easing.Linear));
		yield return Wait(0.1f);
		red.Shadow = false;
		red.RotateZ = -15;
		yield return Wait(0.05f);
		red.RotateZ = -30;
		yield return Wait(0.05f);
		red.RotateZ = -45;
		yield return Wait(0.05f);
		red.RotateZ = -60;
		yield return Wait(0.05f);
		red.RotateZ = -75;
		yield return Wait(0.05f);
		red.RotateZ = -90;
		yield return red.Flash(4);
		red.RemoveSelf();
		yield return Wait(1);

		yield return Dialogue("black1-6", black, Face.NormalR);

		// Goku moves in
		goku.SetTilePosition(49, Direction.Up);
		// The player is placed at point 49 facing up and walks ten tiles up to face the doctor.
		yield return goku.Move(goku.TileX, goku.TileY - 10, 0.2f);
		yield return Wait(0.5f);

		yield return Dialogue("goku1-0", goku, Face.AngryL);
		yield return Dialogue("black1-7", black, Face.NormalR);
		yield return Dialogue("goku1-1", goku, Face.AngryL);
		yield return Dialogue("black1-8", black, Face.NormalR);
		yield return Dialogue("goku1-2", goku, Face.AngryL);
		yield return Dialogue("black1-9", black, Face.NormalR);
		yield return Wait(0.5f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
		black.Dir = Direction.Left;
		yield return Wait(0.5f);
		yield return Dialogue("goku1-3", goku, Face.AngryL);
		yield return Dialogue("black1-10", black, Face.NormalR);

		// Donut battle
		yield return Encount("stage20_field01_boss", "j_boss", true);

		black.RemoveSelf();
		// After the boss battle the doctor is shown in his robot form at point 53.
		black = Character(CharacterName.Rr_black_robo, 53, Direction.Right);
		yield return WaitScreenFade();
		yield return Dialogue("black2-3", black, Face.NormalR);

		// Donut fades
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
		Parallel(Effect.Flash(1, 1, 1, 0.2f, 2));
		Parallel(Effect.Vibrate(0.05f, 1));
		yield return Wait(0.2f);
		// Three smoke puffs: two tiles above the robot, one tile up and left, and on its own tile.
		var smoke1 = Character(CharacterName.Kemuri, black.TileX, black.TileY - 2, Direction.Down);
		var smoke2 = Character(CharacterName.Kemuri, black.TileX - 1, black.TileY - 1, Direction.Down);
		var smoke3 = Character(CharacterName.Kemuri, black.TileX, black.TileY, Direction.Down);
		yield return black.Flash(4);
		black.RemoveSelf();
		yield return Wait(0.2f);
		smoke1.RemoveSelf();
		smoke2.RemoveSelf();
		smoke3.RemoveSelf();
		yield return Wait(0.2f);

		// 5 & 6 Star Ball
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_select");
		// Both balls spawn at point 53, offset 15 pixels to each side and 5 up.
		var ball5 = Character(CharacterName.Dragonball5, 53, Direction.Down);
		ball5.X -= 15;
		ball5.Y -= 5;
		var ball6 = Character(CharacterName.Dragonball6, 53, Direction.Down);
		ball6.X += 15;
		ball6.Y -= 5;
		yield return Wait(0.5f);

		//ACHIEVEMENT
		if (Party.ActiveCount == 1 && !@global.adventure[23])
		{
			@global.adventure[23] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}

		yield return goku.Move(goku.TileX, goku.TileY - 2, 0.2f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_evade");
		ball5.RemoveSelf();
		ball6.RemoveSelf();
		yield return Wait(1);

		yield return Dialogue("goku2-1", goku, Face.NormalL);
		yield return Wait(1);

		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(1);

		yield return Dialogue("goku2-2", goku, Face.NormalL);
		yield return Wait(1);

		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(0.5f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(1);
		yield return Dialogue("goku2-3", goku, Face.ConfuseL);
		yield return Dialogue("bulma2-0", CharacterName.Bulma, Face.NormalR);
		yield return Wait(0.5f);
		// No stage flag is set in this event; it always ends by moving to s20_kame at point 1.
		yield return Next("s20_kame", 1, Direction.Right);
	}

	/// <summary>
	/// In-map warp: it fades to black over 0.5 seconds, moves the player to the point with the
	/// given facing, fades back in and saves.
	/// </summary>
	private IEnumerator Move(int point, Direction dir)
	{
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		goku.SetTilePosition(point, dir);
		yield return Effect.FadeIn(0.5f, 0.5f);
		SaveData.Write(true);
	}

	// Bank Box Reward
	public IEnumerator Event48()
	{
		// The flag is set before the chest opens, so later loads of Event0 no longer create this
		// chest.
		@global.st20inv = true;
		yield return OpenTreasure(25, ItemName.Summon_battlejacket);

		if (!@global.invention_event[9])
		{
			// Counts this invention event once and passes the running total to Achievement.Unlock,
			// like the adventure achievement in Event42.
			@global.invention_event[9] = true;
			@global.num_invention_event++;
			Achievement.Unlock(@global.num_invention_event, "invention_event");
		}
	}

	public IEnumerator Event50()
	{
		// Hint
		if (InventionBag.Get("20").Count == 0 && !@global.st20inv && !stage20.bankbox && !hint)
		{
			yield return Dialogue("yamcha3-0", CharacterName.Yamcha, Face.NormalL);
			yield return Dialogue("bulma3-0", CharacterName.Bulma, Face.NormalR);
			hint = true;
			SaveData.Write(true);
		}

		// Bank Box
		else if (InventionBag.Get("20").Count != 0 && !@global.st20inv && !stage20.bankbox)
		{
			yield return Dialogue("yamcha3-0", CharacterName.Yamcha, Face.NormalL);
			yield return Dialogue("bulma4-0", CharacterName.Bulma, Face.NormalR);

			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue("narration3-0", true);
			yield return Wait(0.2f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Wait(0.2f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Wait(0.2f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Wait(0.2f);
			CloseDialogue();

			yield return Wait(0.5f);
			yield return Dialogue("bulma4-1", CharacterName.Bulma, Face.NormalR);
			yield return Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return Wait(0.1f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return Wait(1f);

			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
			// Three 0.1-second shakes, each followed by a 0.2-second pause, before the chest
			// appears.
			for (int i = 0; i < 3; i++)
			{
				yield return Effect.Vibrate(0.1f, 1);
				yield return Wait(0.2f);
			}
			treasure20_0 = Character(CharacterName.Takarabako, 48, Direction.Down, 48);
			stage20.bankbox = true;
			SaveData.Write(true);
		}
	}
}
