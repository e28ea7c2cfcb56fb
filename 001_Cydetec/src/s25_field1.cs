/*
 * Event handlers for the s25_field1 map. Event0 sets up the room and saves: an optional rock, a
 * chest drawn open if its treasure is already gone, a radar pickup and the octopus boss. It also
 * sets the encounter and stage25 flags. The oct and rader fields it fills are used later by Event1
 * and Event2. Event2 runs the boss fight and mirrors its staging to whichever side of the octopus
 * Goku stands on. Event50 handles the rock and Event51 opens the chest.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class s25_field1 : FieldScript
{
	private FieldCharacter oct;
	private FieldCharacter rader;
	private FieldCharacter treasure25_0_end;

	public IEnumerator Event0()
	{
		// The last argument, 50, is the same number as Event50, which deals with this rock.
		if (stage25.ExistsRock(0))
			Character(CharacterName.Rock_black, 50, Direction.Down, 50);

		treasure25_0_end = Character(CharacterName.Takarabako, 51, Direction.Down, 51);

		// Treasure 31 is the same id that Event51 opens, so once it is taken the chest is drawn
		// already open.
		if (!global.ExistsTreasure(31))
			treasure25_0_end.SetSpecialAnimation("open", 1);
		
		rader = Character(CharacterName.Dragonradar, 3, Direction.Left, 1);
		
		oct = Character(CharacterName.Octopus, 4, Direction.Left, -1);

		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_dungeon");
		
		yield return Wait (1f);
		
		yield return Dialogue ("goku0-0", goku, Face.DownL);
		
		FieldEncount.Set("stage25_field01", 1);
		stage25.radarlost = true;

		SaveData.Write(true);
	}
	
	public IEnumerator Event1()
	{
		// Guarded by stage25.radar and saved after it is set, so the pickup plays only once.
		if (!stage25.radar)
		{
			yield return goku.Move(2, 0.2f);
			yield return Wait (0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue ("goku1-0", goku, Face.LaughL);
			rader.RemoveSelf();
			stage25.radar = true;
			SaveData.Write(true);
		}
	}
	
	public IEnumerator Event2()
	{
		// Goku's side decides the boss staging. With Goku at x=3 and the octopus at x=4, the
		// octopus faces left and Goku walks to point 5.
		if (goku.TileX < oct.TileX)
			oct.Dir = Direction.Left;
		else
			oct.Dir = Direction.Right;

		if (goku.TileX < oct.TileX)
		{
			yield return goku.Move(5, 0.3f);
			yield return Wait (0.5f);
			yield return Dialogue ("goku2-0", goku, Face.DownL);
		}
		else
		{
			yield return goku.Move(7, 0.3f);
			yield return Wait (0.5f);
			yield return Dialogue ("goku2-0", goku, Face.DownR);
		}

		yield return SetCameraPoint (9, 0.8f);

		yield return Encount ("stage25_field01_boss", "j_boss");

		yield return oct.Flash(4);

		// Only a one-member active party earns this. Flag 36 is set before the count goes up, so
		// it cannot repeat; if num_adventure is 5, Unlock gets 6.
		if (Party.ActiveCount == 1 && !global.adventure[36])
		{
			global.adventure[36] = true;
			global.num_adventure++;
			Achievement.Unlock(global.num_adventure, "goku");
		}
		
		yield return SetCamera (goku, 0.8f);
		
		yield return Dialogue ("goku2-1", goku, Face.DownL, true);
		yield return Wait (2.5f);
		CloseDialogue();
		
		if (goku.TileX < oct.TileX)
			goku.SetSpecialAnimation("yowari_right");
		else
			goku.SetSpecialAnimation("yowari_left");

		yield return Wait (0.5f);
		
		yield return Dialogue ("goku2-2", goku, Face.DownL, true);
		yield return Wait (2.5f);
		CloseDialogue();
		yield return Dialogue ("goku2-3", goku, Face.DownL, true);
		
		yield return Wait (2.5f);
		
		CloseDialogue();
		
		if (goku.TileX < oct.TileX)
		{
			goku.SetSpecialAnimation("taore_right");
			goku.Shadow = false;
			yield return goku.PositionMove (6, 0.3f, Cydetec.Easing.Linear);
		}
		else
		{
			goku.SetSpecialAnimation("taore_left");
			goku.Shadow = false;
			yield return goku.PositionMove (8, 0.3f, Cydetec.Easing.Linear);
		}

		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_evade");
		yield return Wait (0.3f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
		
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 1f);
		
		yield return Wait (0.5f);
		
		yield return Dialogue("narration3-0");
		
		yield return ClearStage();
	}
	
	public IEnumerator Event50()
	{
		// If endcontents is set, the rock is destroyed at once and nothing else runs.
		if (global.endcontents)
		{
			yield return DestroyRock(0);
			yield break;
		}
		
		yield return goku.MoveTarget (Target, 0.2f, 3, Direction.Left, Direction.Right);
		
		// Stops unless Goku ended on the target's row and at most one column away from it.
		if (Mathf.Abs(goku.TileX - Target.TileX) > 1 || goku.TileY != Target.TileY)
			yield break;
		
		yield return(Wait(0.1f));
		
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
		goku.SetSpecialAnimation(goku.Dir == Direction.Left ? "punch_left" : "punch_right", 1);
		yield return(Wait(0.3f));
		goku.Dir = goku.Dir;
		yield return(Wait(0.5f));
		yield return Dialogue("goku20-0", goku, Face.ConfuseL);
	}

	public IEnumerator Event51()
	{
		yield return OpenTreasure (31, ItemName.Summon_akkuman);
	}
}
