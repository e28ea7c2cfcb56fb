/*
 * Scripts one tower floor as coroutine events on a FieldScript: a setup event that lays out hidden
 * search spots, a one-time boss scene, and a box hunt. The boss scene sets stage14.metaric and
 * zeroes stage14.parts_count. The hunt briefing then sets stage14.huntstart, and only after that
 * do the eleven search events, all routed through SearchBox, record searched spots in stage14.box2
 * and count correct finds. Each change to stage or global state is followed by a SaveData.Write
 * call.
 */
using Cydetec;
using System.Collections;
using UnityEngine;

public class s14_tower2 : FieldScript
{
	public IEnumerator Event0()
	{
		// The search spots are built first because SearchBox finds its spot through base.Target
		// and uses that spot's event index.
		CreateBox();
		// Once the boss has been beaten, the Rr_metallic character is placed back at tile 3 and
		// held in its "stop" pose, so Event10's scene does not have to replay.
		if (stage14.metaric)
		{
			FieldCharacter fieldCharacter = base.Character(CharacterName.Rr_metallic, 3, Direction.Right, -1);
			fieldCharacter.SetSpecialAnimation("stop", 0);
		}
		SaveData.Write(true);
		yield break;
	}

	public IEnumerator Event1()
	{
		yield return Next("s14_tower1", 4, Direction.Left);
		yield break;
	}

	public IEnumerator Event2()
	{
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return Dialogue("epilogue", false, false, new string[0]);
		yield return ClearStage();
		yield break;
	}

	public IEnumerator Event10()
	{
		// Guarded by stage14.metaric, which is set at the end of this branch, so the boss scene
		// plays only once.
		if (!stage14.metaric)
		{
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			FieldCharacter metaric = base.Character(CharacterName.Rr_metallic, 3, Direction.Right, 11);
			goku.SetTilePosition(2, Direction.Left);
			yield return SetCameraPoint(4, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Dialogue("floor3-0", metaric, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("floor3-1", goku, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("floor3-2", CharacterName.Rr_white, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("floor3-3", metaric, Face.NormalL, false, false, new string[0]);
			yield return Encount("stage14_field01_boss", "j_boss", true);
			metaric.SetSpecialAnimation("stop", 0);
			yield return WaitScreenFade();
			yield return Wait(1f);
			yield return Dialogue("floor3-4", goku, Face.NormalR, false, false, new string[0]);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			yield return SetCamera(goku, 0f);
			// The adventure bonus needs exactly one active party member and is recorded once in
			// adventure[14]. The counter is raised before Unlock, so a total of 2 becomes 3 and 3
			// is passed.
			if (Party.ActiveCount == 1 && !@global.adventure[14])
			{
				@global.adventure[14] = true;
				GlobalVar model = @global;
				int num_adventure = model.num_adventure;
				model.num_adventure = num_adventure + 1;
				Achievement.Unlock(@global.num_adventure, new string[1]
				{
					"goku"
				});
			}
			stage14.metaric = true;
			// Resets the counter that CorrectBox raises by one per correct find, up to 5.
			stage14.parts_count = 0;
			yield return Effect.FadeIn(0.5f, 0.5f);
			SaveData.Write(true);
		}
	}

	public IEnumerator Event11()
	{
		// The hunt briefing plays only after the boss, only once (huntstart), and not at all once
		// the global huntend is set.
		if (stage14.metaric && !stage14.huntstart && !@global.huntend)
		{
			yield return Dialogue("huntstart0", CharacterName.Bulma, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("huntstart1", goku, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("huntstart2", CharacterName.Bulma, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("huntstart3", false, false, new string[0]);
			yield return Wait(0.5f);
			yield return Dialogue("huntstart4", CharacterName.Bulma, Face.NormalR, false, false, new string[0]);
			stage14.huntstart = true;
			SaveData.Write(true);
		}
	}

	public IEnumerator Event20()
	{
		yield return SearchBox();
	}

	public IEnumerator Event21()
	{
		yield return SearchBox();
	}

	public IEnumerator Event22()
	{
		yield return SearchBox();
	}

	public IEnumerator Event24()
	{
		yield return SearchBox();
	}

	public IEnumerator Event25()
	{
		yield return SearchBox();
	}

	public IEnumerator Event27()
	{
		yield return SearchBox();
	}

	public IEnumerator Event28()
	{
		yield return SearchBox();
	}

	public IEnumerator Event29()
	{
		yield return SearchBox();
	}

	public IEnumerator Event30()
	{
		yield return SearchBox();
	}

	public IEnumerator Event31()
	{
		yield return SearchBox();
	}

	public IEnumerator Event32()
	{
		yield return SearchBox();
	}

	/// <summary>
	/// Shared handler for every search spot. base.Target is the spot that was triggered, and its
	/// EventIndex is also the index into stage14.box2.
	/// </summary>
	public IEnumerator SearchBox()
	{
		yield return goku.MoveTarget(base.Target, 0.2f, 3, new Direction[0]);
		// The move can stop short, so adjacency is checked by Manhattan distance. With goku at
		// (3,5) and the spot at (5,5), the distance is 2, so nothing happens.
		if (Mathf.Abs(goku.TileX - base.Target.TileX) + Mathf.Abs(goku.TileY - base.Target.TileY) > 1)
		{
			yield break;
		}
		if (!stage14.huntstart)
		{
			yield break;
		}
		// Each spot gives its result at most once. The flag is set before the dialogue and saved
		// right after it.
		if (stage14.box2[base.Target.EventIndex])
		{
			yield break;
		}
		// Four spots (21, 24, 25, 28) are correct finds; the other seven spots made by CreateBox
		// are misses.
		if (base.Target.EventIndex == 21 || base.Target.EventIndex == 24 || base.Target.EventIndex == 25 || base.Target.EventIndex == 28)
		{
			stage14.box2[base.Target.EventIndex] = true;
			yield return CorrectBox();
			SaveData.Write(true);
		}
		else
		{
			stage14.box2[base.Target.EventIndex] = true;
			yield return IncorrectBox();
			SaveData.Write(true);
		}
	}

	public IEnumerator CorrectBox()
	{
		// A count of 0 to 3 just records a find. At 4, the find plays the final scene, raises the
		// count to 5, adds the item and sets huntend. At 5, both branches are skipped and the find
		// is silent.
		if (stage14.parts_count < 4)
		{
			yield return Dialogue("hunt0", false, false, new string[0]);
			SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue("hunt1", CharacterName.Bulma, Face.NormalL, false, false, new string[0]);
			stage14.parts_count++;
		}
		else if (stage14.parts_count == 4)
		{
			yield return Dialogue("hunt0", false, false, new string[0]);
			SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue("hunt2-1", CharacterName.Bulma, Face.NormalL, false, false, new string[0]);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return Wait(0.2f);
			SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return Wait(0.2f);
			SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Dialogue("hunt2-2", CharacterName.Bulma, Face.NormalL, false, false, new string[0]);
			SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue("hunt2-3", false, false, new string[0]);
			stage14.parts_count++;
			ItemBag.Add(ItemName.Treasurerader);
			@global.huntend = true;
		}
	}

	public IEnumerator IncorrectBox()
	{
		// Once parts_count reaches 5, misses play no dialogue.
		if (stage14.parts_count < 5 && stage14.huntstart)
		{
			yield return Dialogue("hunt3", CharacterName.Bulma, Face.NormalL, false, false, new string[0]);
		}
	}

	private void CreateBox()
	{
		// Creates spots for indices 20 to 32 except 23 and 26, eleven in all. Each spot sits on
		// the tile with the same number as its event index, matching the Event20–Event32 methods
		// that call SearchBox.
		for (int i = 20; i < 33; i++)
		{
			if (i != 23 && i != 26)
			{
				base.Character(CharacterName.Invisible, i, Direction.Left, i);
			}
		}
	}
}
