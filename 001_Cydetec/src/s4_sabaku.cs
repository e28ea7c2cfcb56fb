/*
 * Scripts the stage 4 desert map where the stage ends. Event0 places a black rock, a treasure
 * chest, and Yamcha and Puar, who are kept in fields for the encounter scene. Event11 runs that
 * scene, a boss battle, its aftermath and ClearStage. Event10 is a one-time battle, and Event1
 * leads back to s4_field0. The rock at event 20 can be broken only when global.endcontents is set;
 * before that, Event20 plays a punch that leaves the rock in place.
 */
using UnityEngine;
using System.Collections;

public class s4_sabaku : FieldScript
{
	FieldCharacter yamcha;
	FieldCharacter puar;
	FieldCharacter treasure4_0_end;
	
	public IEnumerator Event0()
	{
		// 岩
		if (stage4.ExistsRock(8))
		{
			// Rock number 8 sits at point 20 with event 20, and Event20 decides whether it can be
			// broken.
			Character(CharacterName.Rock_black, 20, Direction.Down, 20);
		}
		
		// 宝箱
		treasure4_0_end = Character(CharacterName.Takarabako, 21, Direction.Down, 21);
		// Chest 28 is the one Event21 opens, and it is shown open once taken.
		if (!global.ExistsTreasure(28))
		{
			treasure4_0_end.SetSpecialAnimation("open");
		}
		
		// 初期配置
		yamcha = Character(CharacterName.Yamcha, 3, Direction.Right);
		puar = Character(CharacterName.Puar, 4, Direction.Right);
		SaveData.Write();
		yield break;
	}
	
	
	// 画面移動
	public IEnumerator Event1()
	{
		yield return Next("s4_field0", 2, Direction.None);
	}
	
	
	
	
	public IEnumerator Event10()
	{
		if (!stage4.field0_battle2)
		{
			yield return SystemDialogue("battle1");
			yield return Encount("stage04_field01", "j_battle");
			stage4.field0_battle2 = true;
			SaveData.Write();
		}
	}
	
	
	// ヤムチャとの邂逅
	public IEnumerator Event11()
	{
		// 配置変更
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		// Bulma and Uron are placed relative to Goku's new tile. The camera sits one tile left of
		// him and two tiles down.
		goku.SetTilePosition(2, Direction.Left);
		FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX, goku.TileY + 2, Direction.Left);
		FieldCharacter uron = Character(CharacterName.Uron, goku.TileX + 1, goku.TileY + 1, Direction.Left);
		yield return SetCamera(goku.TileX - 1, goku.TileY + 2, 0);
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		yield return Dialogue("event3-0", yamcha, Face.NormalL);
		yield return Dialogue("event3-1", goku, Face.NormalR);
		yield return Dialogue("event3-2", yamcha, Face.NormalL);
		yield return Dialogue("event3-3", puar, Face.NormalL);
		yield return Dialogue("event3-4", yamcha, Face.NormalL);
		yield return Dialogue("event3-5", uron, Face.NormalR);
		yield return Dialogue("event3-6", puar, Face.NormalL);
		yield return Dialogue("event3-7", yamcha, Face.NormalL);
		yield return Dialogue("event3-8", puar, Face.NormalL);
		yield return Dialogue("event3-9", yamcha, Face.NormalL);
		yield return Dialogue("event3-10", uron, Face.NormalR);
		yield return Dialogue("event3-11", yamcha, Face.NormalL);
		yield return Wait(0.5f);
		yield return Dialogue("event3-12", bulma, Face.NormalR);
		yield return Dialogue("event3-13", yamcha, Face.NormalL);
		yield return Dialogue("event3-14", puar, Face.NormalL);
		yield return Dialogue("event3-15", goku, Face.AngryR);
		yield return Dialogue("event3-16", bulma, Face.NormalR);
		yield return Dialogue("event3-17", uron, Face.NormalR);
		yield return Dialogue("event3-18", goku, Face.AngryR);
		yield return Dialogue("event3-19", yamcha, Face.NormalL);
		yield return Wait(0.5f);
		
		yield return Encount("stage04_boss_yamucha", "j_boss");
		yield return WaitScreenFade();
		
		// Adventure achievement 3 is given only once, and only for a win with a single active
		// party member.
		if (Party.ActiveCount == 1 && !global.adventure[3])
		{
			global.adventure[3] = true;
			global.num_adventure++;
			Achievement.Unlock(global.num_adventure, "goku");
		}
		
		// 戦闘終了
		yield return Dialogue("event3-20", puar, Face.NormalL);
		yield return Dialogue("event3-21", yamcha, Face.NormalL);
		yield return Dialogue("event3-22", goku, Face.AngryR);
		yield return Dialogue("event3-23", yamcha, Face.NormalL);
		yield return Dialogue("event3-24", uron, Face.NormalR);
		yield return Dialogue("event3-25", yamcha, Face.NormalL);
		yield return Dialogue("event3-26", goku, Face.LaughR);
		
		// エンディング
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		yield return Dialogue("event3-27");
		
		// Yamcha joins the party only the first time; add_yamcha keeps a replay of the scene from
		// adding him again.
		if (!global.add_yamcha)
		{
			// ヤムチャ編成追加
			Cydetec.SoundPlayer.StopBGM();
			yield return Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue("narration3-0");
			Party.Add(StatusName.Yamcha);
			global.add_yamcha = true;
		}
		
		yield return ClearStage();
	}
	
	
	public IEnumerator Event20()
	{
		if (global.endcontents)
		{
			yield return DestroyRock(8);
		}
		else
		{
			// 壊せないのでちょっとだけ近づいて同じアクションをする
			yield return goku.MoveTarget(Target, 0.2f, 3, Direction.Left, Direction.Right);
			if (Mathf.Abs(goku.TileX - Target.TileX) > 1 || goku.TileY != Target.TileY)
			{
				yield break;
			}
			yield return Wait(0.1f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
			// The punch faces whichever way Goku stands after the move.
			goku.SetSpecialAnimation(goku.Dir == Direction.Left ? "punch_left" : "punch_right", 1);
			yield return Wait(0.3f);
			goku.Dir = goku.Dir;
			yield return Wait(0.5f);
			yield return Dialogue("goku20-0", goku, Face.ConfuseL);
		}
	}
	
	
	
	// 宝箱
	public IEnumerator Event21()
	{
		yield return OpenTreasure(28, ItemName.Rocketlauncher2);
	}
}
