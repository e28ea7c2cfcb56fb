/*
 * Builds a snowy field scene and handles its tile events, using stage12.find_ball to switch it
 * between two states. Event0 runs on entry: it places a Gyousyounin, eleven soldiers (only while
 * find_ball is false), the rocks still listed by stage12.ExistsRock, and two treasure chests, then
 * plays the opening once. The number passed as the last argument to each Character call matches an
 * EventN method here: 20 for the soldiers, 30 to 35 for the rocks, 40 and 41 for the chests, and
 * 60 for the Gyousyounin. Event30 is the scripted fight that sets find_ball, and Event1 lets the
 * player leave only after that.
 */
using UnityEngine;
using Cydetec;
using System;
using System.Collections;
using System.Collections.Generic;
public class s12_field1 : FieldScript
{
	/// <summary>
	/// Filled only by Event0 while find_ball is false; Event30 removes them all after its
	/// encounter.
	/// </summary>
	private FieldCharacter soldier1;
	private FieldCharacter soldier2;
	private FieldCharacter soldier3;
	private FieldCharacter soldier4;
	private FieldCharacter soldier5;
	private FieldCharacter soldier6;
	private FieldCharacter soldier7;
	private FieldCharacter soldier8;
	private FieldCharacter soldier9;
	private FieldCharacter soldier10;
	private FieldCharacter soldier11;
	private FieldCharacter treasure12_0;
	private FieldCharacter treasure12_1;
	public IEnumerator Event0()
	{
		Direction facing = Direction.Left;
		int moveTile = 60;
		int initAppearFlatTile = 60;
		this.Character(CharacterName.Gyousyounin, initAppearFlatTile, facing, moveTile);
		// Soldiers appear only before the story fight; once find_ball is true they are not created
		// again.
		if (!stage12.find_ball)
		{
			this.soldier1 = this.Character(CharacterName.Rr_soldier_snow0, 10, Direction.Left, 20);
			this.soldier2 = this.Character(CharacterName.Rr_soldier_snow0, 11, Direction.Right, 20);
			this.soldier3 = this.Character(CharacterName.Rr_soldier_snow0, 12, Direction.Left, 20);
			this.soldier4 = this.Character(CharacterName.Rr_soldier_snow0, 13, Direction.Left, 20);
			this.soldier5 = this.Character(CharacterName.Rr_soldier_snow0, 14, Direction.Right, 20);
			this.soldier6 = this.Character(CharacterName.Rr_soldier_snow0, 15, Direction.Left, 20);
			this.soldier7 = this.Character(CharacterName.Rr_soldier_snow0, 16, Direction.Right, 20);
			this.soldier8 = this.Character(CharacterName.Rr_soldier_snow0, 17, Direction.Right, 20);
			this.soldier9 = this.Character(CharacterName.Rr_soldier_snow0, 18, Direction.Left, 20);
			this.soldier10 = this.Character(CharacterName.Rr_soldier_snow0, 19, Direction.Left, 20);
			this.soldier11 = this.Character(CharacterName.Rr_soldier_snow0, 20, Direction.Right, 20);
		}
		// Rock tile 30 is rock index 0; it is checked apart from the loop because Event30 gives it
		// its own story handling.
		if (stage12.ExistsRock(0))
		{
			this.Character(CharacterName.Rock, 30, Direction.Down, 30);
		}
		// Tiles 31 to 35 map to rock indexes 1 to 5 by subtracting 30, e.g. i = 33 checks
		// ExistsRock(3) and places the rock on tile 33.
		for (int i = 31; i < 36; i++)
		{
			if (stage12.ExistsRock(i - 30))
			{
				this.Character(CharacterName.Rock, i, Direction.Down, i);
			}
		}
		this.treasure12_0 = this.Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		// A chest whose treasure flag is already cleared is shown open; Event40 uses the same id
		// 7.
		if (!@global.ExistsTreasure(7))
		{
			this.treasure12_0.SetSpecialAnimation("open", 1);
		}
		this.treasure12_1 = this.Character(CharacterName.Takarabako, 41, Direction.Down, 41);
		if (!@global.ExistsTreasure(20))
		{
			this.treasure12_1.SetSpecialAnimation("open", 1);
		}
		// Restores field encounters on re-entry, matching the Set that Event30 makes when the ball
		// is found.
		if (stage12.find_ball)
		{
			FieldEncount.Set("stage12_field01", 1);
		}
		// The opening plays only on the first visit; init is set after the last line, so the
		// sequence must finish before it is marked done.
		if (!stage12.init)
		{
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
			yield return Effect.Eyecatch(4.1f);
			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_field");
			this.goku.Dir = Direction.Right;
			yield return this.Dialogue("opening0-0", false, false, new string[0]);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return this.Wait(1f);
			yield return this.Dialogue("opening0-1", goku, Face.NormalL, false, false, new string[0]);
			yield return this.Wait(1f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return this.Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return this.Wait(1f);
			yield return this.Dialogue("opening0-2", goku, Face.NormalL, false, false, new string[0]);
			stage12.init = true;
		}
		// Saves on every entry, whether or not the opening played.
		SaveData.Write(true);
		yield break;
	}
	public IEnumerator Event1()
	{
		// Before find_ball, leaving is refused; goku says a line and is moved one tile down (TileY
		// + 1), off the exit.
		if (stage12.find_ball)
		{
			FieldEncount.Clear();
			yield return this.Next("s12_field2", 1, Direction.None);
		}
		else
		{
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return this.Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return this.Wait(1f);
			yield return this.Dialogue("goback0-0", goku, Face.NormalL, false, false, new string[0]);
			yield return this.Wait(0.5f);
			yield return goku.Move(goku.TileX, goku.TileY + 1, 0.2f, -1);
		}
	}
	/// <summary>
	/// Picks one of three soldier lines from one roll: below 33, 33 to 66, or 67 and up.
	/// </summary>
	public IEnumerator Event20()
	{
		int random = Cydetec.Random.GetIntAbs(100);
		if (random < 33)
		{
			yield return this.Dialogue("soldier0-0", base.Target, Face.None, false, false, new string[0]);
		}
		else
		{
			if (random < 67)
			{
				yield return this.Dialogue("soldier0-1", base.Target, Face.None, false, false, new string[0]);
			}
			else
			{
				yield return this.Dialogue("soldier0-2", base.Target, Face.None, false, false, new string[0]);
			}
		}
		yield break;
	}
	/// <summary>
	/// Rock index 0 on tile 30. Before the ball is found, hitting it starts the story fight;
	/// afterwards it is an ordinary breakable rock.
	/// </summary>
	public IEnumerator Event30()
	{
		if (!stage12.find_ball)
		{
			Direction atkdir = Direction.None;
			if (atkdir == Direction.None)
			{
				// Walks goku next to the rock, approaching from the left or right side only.
				yield return goku.MoveTarget(base.Target, 0.2f, 3, new Direction[]
				{
					Direction.Left,
					Direction.Right
				});
			}
			else
			{
				yield return goku.MoveTarget(base.Target, 0.2f, 3, new Direction[]
				{
					atkdir
				});
			}
			// The punch lands only when goku ended up in the same row and at most one column away,
			// e.g. goku at X 5 and the rock at X 6 gives a difference of 1.
			if (Mathf.Abs(goku.TileX - base.Target.TileX) <= 1 && goku.TileY == base.Target.TileY)
			{
				yield return this.Wait(0.1f);
				Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
				goku.SetSpecialAnimation((goku.Dir == Direction.Left) ? "punch_left" : "punch_right", 1);
				base.Target.Z = 800f;
				base.Target.SetSpecialAnimation("effect", 1);
				yield return this.Wait(0.5f);
				// Turns goku toward where the rock was: left if he stands at or to the right of
				// it.
				goku.Dir = ((goku.TileX - base.Target.TileX >= 0) ? Direction.Left : Direction.Right);
				Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
				yield return this.Wait(0.8f);
				// The level-up jingle is played as BGM without looping, so the previous field BGM
				// is restarted from LastBGM.
				Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);
				base.Target.RemoveSelf();
				yield return this.Wait(0.5f);
				yield return this.Dialogue("rock1-0", goku, Face.NormalL, false, false, new string[0]);
				yield return base.Dialogue("rock1-1", CharacterName.Rr_soldier_snow0, Face.None, false, false, new string[0]);
				yield return this.Dialogue("rock1-2", goku, Face.NormalL, false, false, new string[0]);
				yield return base.Dialogue("rock1-3", CharacterName.Rr_soldier_snow0, Face.None, false, false, new string[0]);
				yield return this.Dialogue("rock1-4", goku, Face.NormalL, false, false, new string[0]);
				yield return base.Dialogue("rock1-5", CharacterName.Rr_soldier_snow0, Face.None, false, false, new string[0]);
				yield return this.Encount("stage12_field01_sboss_02", "j_battle", true);
				// Safe to dereference here because Event0 fills these fields under the same
				// find_ball condition that guards this branch.
				this.soldier1.RemoveSelf();
				this.soldier2.RemoveSelf();
				this.soldier3.RemoveSelf();
				this.soldier4.RemoveSelf();
				this.soldier5.RemoveSelf();
				this.soldier6.RemoveSelf();
				this.soldier7.RemoveSelf();
				this.soldier8.RemoveSelf();
				this.soldier9.RemoveSelf();
				this.soldier10.RemoveSelf();
				this.soldier11.RemoveSelf();
				yield return this.WaitScreenFade();
				yield return this.Dialogue("rock1-6", goku, Face.NormalL, false, false, new string[0]);
				yield return this.Wait(1f);
				Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
				yield return this.Wait(0.5f);
				Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
				yield return this.Wait(1f);
				yield return this.Dialogue("rock1-7", goku, Face.LaughL, false, false, new string[0]);
				// Encounters are turned on and find_ball is set only after the whole fight and
				// dialogue, and then saved, so Event0 and Event1 see the new state on later
				// visits.
				FieldEncount.Set("stage12_field01", 1);
				stage12.find_ball = true;
				SaveData.Write(true);
			}
		}
		else
		{
			yield return base.DestroyRock(0, Direction.None);
		}
		yield break;
	}
	public IEnumerator Event31()
	{
		yield return base.DestroyRock(1, Direction.None);
		// After a rock breaks, goku comments only while the ball is still unfound and the rock
		// really is gone.
		if (!stage12.find_ball && !stage12.ExistsRock(1))
		{
			yield return this.Dialogue("rock0-0", goku, Face.NormalL, false, false, new string[0]);
		}
		yield break;
	}
	public IEnumerator Event32()
	{
		yield return base.DestroyRock(2, Direction.None);
		if (!stage12.find_ball && !stage12.ExistsRock(2))
		{
			yield return this.Dialogue("rock0-0", goku, Face.NormalL, false, false, new string[0]);
		}
		yield break;
	}
	public IEnumerator Event33()
	{
		yield return base.DestroyRock(3, Direction.None);
		if (!stage12.find_ball && !stage12.ExistsRock(3))
		{
			yield return this.Dialogue("rock0-0", goku, Face.NormalL, false, false, new string[0]);
		}
		yield break;
	}
	public IEnumerator Event34()
	{
		yield return base.DestroyRock(4, Direction.None);
		if (!stage12.find_ball && !stage12.ExistsRock(4))
		{
			yield return this.Dialogue("rock0-0", goku, Face.NormalL, false, false, new string[0]);
		}
		yield break;
	}
	public IEnumerator Event35()
	{
		yield return base.DestroyRock(5, Direction.None);
		if (!stage12.find_ball && !stage12.ExistsRock(5))
		{
			yield return this.Dialogue("rock0-0", goku, Face.NormalL, false, false, new string[0]);
		}
		yield break;
	}
	/// <summary>
	/// Maps one roll to a drop: 0 and 1 give nothing, 2 to 11 Flashcapsule, 12 to 26 Grenade, 27 to
	/// 51 Hp_simple_1, and 52 or more nothing. Over the values 0 to 99 that is 10, 15 and 25 of
	/// them, so a roll of 20 gives a Grenade.
	/// </summary>
	protected override ItemName GetRockItem()
	{
		int random = Cydetec.Random.GetIntAbs(100);
		ItemName result = ItemName.None;
		if (random < 1)
		{
		}
		else
		{
			if (random < 2)
			{
			}
			else
			{
				if (random < 12)
				{
					result = ItemName.Flashcapsule;
				}
				else
				{
					if (random < 27)
					{
						result = ItemName.Grenade;
					}
					else
					{
						if (random < 52)
						{
							result = ItemName.Hp_simple_1;
						}
					}
				}
			}
		}
		return result;
	}
	public IEnumerator Event40()
	{
		// Treasure id 7 is the same flag Event0 checks to draw this chest open.
		yield return base.OpenTreasure(7, ItemName.Summon_silver);
		yield break;
	}
	public IEnumerator Event41()
	{
		yield return base.OpenTreasure(20, ItemName.Machinegun);
		yield break;
	}
	public IEnumerator Event60()
	{
		yield return this.Dialogue("hostage0", CharacterName.Gyousyounin, Face.None, false, false, new string[0]);
		// After the line, opens a shop that sells these eight items.
		yield return this.Shop(new ItemName[]
		{
			ItemName.Hp_simple_0,
			ItemName.Hp_all_1,
			ItemName.Mp_simple_0,
			ItemName.Recovercapsule,
			ItemName.Flashcapsule,
			ItemName.Grenade,
			ItemName.Bomb,
			ItemName.Kamehamecapsule_0
		});
		yield break;
	}
}
