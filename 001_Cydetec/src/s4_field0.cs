/*
 * Scripts a stage 4 field map. Event0 places the rocks, the mushroom pickups still present and,
 * once, an opening scene; the other Event methods run battles, rock breaking and the exit. The
 * exit in Event1 stays blocked until stage4.kinoko_number reaches 0. The opening sets that count
 * to 4, and each pickup in ExtractKinoko lowers it by one. The pickup made while it is at 2 plays
 * a closing talk and sets it straight to 0, so three of the six pickups open the way. Taken
 * pickups are recorded in stage4.kinokos, and CreateKinoko skips them later.
 */
using UnityEngine;
using System.Collections;

public class s4_field0 : FieldScript
{
	public IEnumerator Event0()
	{
		// 岩
		for (int i = 0; i < 8; i++)
		{
			// Rocks 0 to 7 sit at points 30 to 37 with the same event indices, and Event30 to
			// Event37 handle them.
			if (stage4.ExistsRock(i))
			{
				Character(CharacterName.Rock, i + 30, Direction.Down, i + 30);
			}
		}
		
		// シーンスキップ
		if (!stage4.init)
		{
			yield return Effect.FadeOut(0, 0, 0, 1, 0);
			goku.Dir = Direction.Right;
			FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX + 2, goku.TileY - 1, Direction.Left);
			FieldCharacter uron = Character(CharacterName.Uron, goku.TileX + 2, goku.TileY + 1, Direction.Left);
			yield return SetCamera(goku.TileX + 1, goku.TileY, 0);
			
			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_desert");
			yield return Wait(0.5f);
			yield return Dialogue("event0-0");
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Dialogue("event0-1", bulma, Face.NormalR);
			yield return Dialogue("event0-2", goku, Face.NormalL);
			yield return Dialogue("event0-3", bulma, Face.NormalR);
			yield return Dialogue("event0-4", uron, Face.NormalR);
			yield return Dialogue("event0-5", bulma, Face.NormalR);
			yield return Dialogue("event0-6", goku, Face.NormalL);
			yield return Dialogue("event0-7", uron, Face.NormalR);
			yield return Dialogue("event0-8", goku, Face.NormalL);
			yield return Wait(2);
			Parallel(Effect.Eyecatch(4.1f));
			yield return Wait(1);
			
			uron.RemoveSelf();
			bulma.RemoveSelf();
			yield return SetCamera(goku, 0);
			// The starting count of 4 is set together with init, so the pickup hunt begins right
			// after the opening scene.
			stage4.init = true;
			stage4.kinoko_number = 4;
		}
		
		// キノコ
		if (stage4.kinoko_number != 0)
		{
			// Pickups are placed only while the hunt is unfinished; once the count is 0, none
			// appear.
			CreateKinoko();
		}
		
		// エンカウント設定
		FieldEncount.Set("stage04_field01", 1);
		
		SaveData.Write();
	}
	
	
	// 画面移動
	public IEnumerator Event1()
	{
		// Leaving works only once the mushroom count is 0. Otherwise Goku comments and steps one
		// tile down, off the exit.
		if (stage4.kinoko_number == 0)
		{
			FieldEncount.Clear();
			yield return Next("s4_sabaku", 1, Direction.None);
		}
		else
		{
			yield return Dialogue("kinoko0-1", goku, Face.NormalL);
			yield return goku.Move(goku.TileX, goku.TileY + 1, 0.2f);
		}
	}
	
	public IEnumerator Event10()
	{
		// This battle runs once: the flag is set and saved only after Encount returns.
		if (!stage4.field0_battle0)
		{
			yield return SystemDialogue("battle1");
			yield return Encount("stage04_field01", "j_battle");
			stage4.field0_battle0 = true;
			SaveData.Write();
		}
	}
	public IEnumerator Event11()
	{
		if (!stage4.field0_battle1)
		{
			yield return SystemDialogue("battle1");
			yield return Encount("stage04_field01", "j_battle");
			stage4.field0_battle1 = true;
			SaveData.Write();
		}
	}
	
	
	public IEnumerator Event30()
	{
		yield return DestroyRock(0);
	}
	public IEnumerator Event31()
	{
		yield return DestroyRock(1);
	}
	public IEnumerator Event32()
	{
		yield return DestroyRock(2);
	}
	public IEnumerator Event33()
	{
		yield return DestroyRock(3);
	}
	public IEnumerator Event34()
	{
		yield return DestroyRock(4);
	}
	public IEnumerator Event35()
	{
		yield return DestroyRock(5);
	}
	public IEnumerator Event36()
	{
		yield return DestroyRock(6);
	}
	public IEnumerator Event37()
	{
		yield return DestroyRock(7);
	}
	public IEnumerator Event38()
	{
		yield return DestroyRock(8);
	}
	
	
	// 岩アイテム
	protected override ItemName GetRockItem()
	{
		// Ranges: 2 to 11 gives Recovercapsule, 12 to 26 gives Mp_simple_0, 27 to 51 gives
		// Hp_simple_0, and any other roll gives None.
		int rand = Cydetec.Random.GetIntAbs(100);
		if (rand < 1)
		{
		}
		else if (rand < 2)
		{
		}
		else if (rand < 12)
		{
			return ItemName.Recovercapsule;
		}
		else if (rand < 27)
		{
			return ItemName.Mp_simple_0;
		}
		else if (rand < 52)
		{
			return ItemName.Hp_simple_0;
		}
		
		return ItemName.None;
	}
	
	
	
	// キノコのかせきイベント
	public IEnumerator Event50() { yield return ExtractKinoko(); }
	public IEnumerator Event51() { yield return ExtractKinoko(); }
	public IEnumerator Event52() { yield return ExtractKinoko(); }
	public IEnumerator Event53() { yield return ExtractKinoko(); }
	public IEnumerator Event54() { yield return ExtractKinoko(); }
	public IEnumerator Event55() { yield return ExtractKinoko(); }
	
	public IEnumerator ExtractKinoko()
	{
		// When the count is 0 the hunt is over, so touching a pickup does nothing.
		if (stage4.kinoko_number < 2)
		{
			yield break;
		}
		CanEvent = true;
		
		// Goku walks to the target, and the pickup goes on only if he ends one tile away by
		// Manhattan distance, for example at (5,3) beside a target at (5,4).
		yield return goku.MoveTarget(Target, 0.2f, 3);
		if (Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) == 1)
		{
			yield return Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Target.Flash(2);
			Target.RemoveSelf();
			// Tracing from 4: pickups lower the count to 3, then 2, and the pickup made at 2 ends
			// the hunt by setting it to 0.
			if (stage4.kinoko_number == 2)
			{
				yield return Dialogue("kinoko1-0", goku, Face.NormalL);
				yield return Dialogue("kinoko1-1", CharacterName.Bulma, Face.NormalL);
				yield return Dialogue("kinoko1-2", CharacterName.Uron, Face.NormalL);
				yield return Dialogue("kinoko1-3", CharacterName.Bulma, Face.NormalL);
				yield return Dialogue("kinoko1-4", goku, Face.NormalL);
				yield return Dialogue("kinoko1-5", CharacterName.Bulma, Face.NormalL);
				yield return Wait(0.5f);
				stage4.kinoko_number = 0;
			}
			else
			{
				yield return Dialogue("kinoko0-0", goku, Face.NormalL);
				stage4.kinoko_number--;
			}
			// Event indices 50 to 55 map to slots 0 to 5. For example, index 53 marks kinokos[3],
			// which CreateKinoko then skips.
			stage4.kinokos[Target.EventIndex - 50] = true;
			SaveData.Write();
		}
	}
	
	void CreateKinoko()
	{
		if (!stage4.kinokos[0]) { Character(CharacterName.Kinoko0, 50, Direction.Left, 50); }
		if (!stage4.kinokos[1]) { Character(CharacterName.Kinoko0, 51, Direction.Left, 51); }
		if (!stage4.kinokos[2]) { Character(CharacterName.Kinoko0, 52, Direction.Left, 52); }
		if (!stage4.kinokos[3]) { Character(CharacterName.Kinoko0, 53, Direction.Left, 53); }
		if (!stage4.kinokos[4]) { Character(CharacterName.Kinoko0, 54, Direction.Left, 54); }
		if (!stage4.kinokos[5]) { Character(CharacterName.Kinoko0, 55, Direction.Left, 55); }
	}
}
