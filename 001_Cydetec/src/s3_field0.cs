/*
 * Scripts one stage 3 field map. Event0 rebuilds the map's characters, rocks and treasure chest
 * and, once, plays an opening scene; the other Event methods run as the player triggers them. An
 * invention sequence runs through the shared stage3.invevent value: Event0 can set it to 1,
 * Event10 opens the invention screen and raises it to 2, and AttackBear raises it to 3 once the
 * fight is won. While it stays at 2, Event11 reopens the invention screen. The bulma and house
 * fields carry characters from one method into AttackBear, which removes them again.
 */
using UnityEngine;
using System.Collections;

public class s3_field0 : FieldScript
{
	/// <summary>
	/// Set by Event10, or by Event0 when invevent is 2; AttackBear speaks through it and removes it
	/// at the end.
	/// </summary>
	FieldCharacter bulma;
	FieldCharacter house;
	FieldCharacter treasure3_0;
	
	public IEnumerator Event0()
	{
		// Before the invention is done, a normal arrival restarts the sequence at step 1. Leaving
		// through Event1 sets mapchange, so arriving back that way skips this reset and keeps
		// invevent as it was.
		if (!global.st3inv && !stage3.mapchange)
		{
			yield return Effect.FadeOut(0.7f, 0.2f, 0, 0.3f, 0);
			stage3.invevent = 1;
		}
		
		// The scene plays once because init is set at its end. The Bulma line it uses switches to
		// event0-2 once st3inv is true.
		if (!stage3.init)
		{
			yield return Effect.FadeOut(0, 0, 0, 1, 0);
			goku.Dir = Direction.Right;
			// This local hides the bulma field.
			FieldCharacter bulma = Character(CharacterName.Bulma, 9, Direction.Left);
			yield return SetCamera(goku.TileX + 1, goku.TileY, 0);
			
			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_field");
			yield return Wait(0.5f);
			yield return Dialogue("prologue");
			yield return Effect.FadeIn(0.5f, 0.5f);
			
			yield return Dialogue("event0-0", goku, Face.NormalL);
			if (!global.st3inv)
			{
				yield return Dialogue("event0-1", bulma, Face.NormalR);
			}
			else
			{
				yield return Dialogue("event0-2", bulma, Face.NormalR);
			}
			yield return Wait(2);
			Parallel(Effect.Eyecatch(4.1f));
			yield return Wait(1);
			yield return SetCamera(goku, 0);
			bulma.RemoveSelf();
			stage3.init = true;
		}
		// Back here with the invention still pending, Bulma stands where Event10 left her, since
		// Event10 and Event11 talk through the bulma field.
		if (stage3.invevent == 2)
		{
			bulma = Character(CharacterName.Bulma, 21, Direction.Left, 11);
		}
		
		
		// 宝箱
		treasure3_0 = Character(CharacterName.Takarabako, 50, Direction.Down, 50);
		// Chest 19 is the one Event50 opens, so once it has been taken the chest at point 50 is
		// shown open.
		if (!global.ExistsTreasure(19))
		{
			treasure3_0.SetSpecialAnimation("open");
		}
		
		// 岩
		for (int i = 0; i < 8; i++)
		{
			// Rocks 8 to 15 go to points 10 to 17 with event indices 34 to 41. For i = 0, rock 8
			// gets index 34, which Event34 destroys with DestroyRock(8).
			if (stage3.ExistsRock(i + 8))
			{
				Character(CharacterName.Rock, i + 10, Direction.Down, i + 34);
			}
		}
		
		// エンカウント設定
		FieldEncount.Set("stage03_field01", 1);
		
		SaveData.Write();
	}
	
	
	// 画面移動
	public IEnumerator Event1()
	{
		// Setting mapchange keeps the next Event0 from resetting invevent to 1.
		stage3.mapchange = true;
		yield return Next("s3_field", 6, Direction.None);
	}
	
	// ブルマとの絡み
	public IEnumerator Event10()
	{
		// Step 1 is the first talk with Bulma, which leads into the invention screen. Bulma is
		// kept in the field so that AttackBear and Event11 can use her.
		if (stage3.invevent == 1)
		{
			// カメラ配置
			yield return Effect.FadeOut(0, 0, 0, 1, 0.3f);
			goku.SetTilePosition(20, Direction.Right);
			bulma = Character(CharacterName.Bulma, 21, Direction.Left, 11);
			yield return SetCameraPoint(26);
			yield return Effect.FadeIn(0.5f, 0.5f);
			
			yield return Dialogue("inv0-0", goku, Face.NormalL);
			yield return Dialogue("inv0-1", bulma, Face.NormalR);
			yield return Dialogue("inv0-2", goku, Face.NormalL);
			yield return Dialogue("inv0-3", bulma, Face.NormalR);
			yield return Dialogue("inv0-4", goku, Face.ConfuseL);
			yield return Dialogue("inv0-5", bulma, Face.LaughR);
			yield return SetCamera(goku, 0.3f);
			
			// エンカウントを無くして発明画面へ
			FieldEncount.Clear();
			
			// Saving stays off while the invention screen is connected and is turned back on after
			// WaitScreenFade returns.
			SaveData.EnableSave = false;
			InventionBag.AddMaterial("3", 1);
			InventionBag.AddMaterial("40");
			InventionBag.AddMaterial("41");
			
			var screen = InventionScreen.CreateScreen();
			Field.ConnectLevel(screen);
			
			yield return WaitScreenFade();
			
			// 発明後
			SaveData.EnableSave = true;
			// Set to 2 before AttackBear runs. If nothing was invented, AttackBear returns early,
			// and a later talk through Event11 can try again.
			stage3.invevent = 2;
			
			yield return AttackBear();
		}
		else if (stage3.invevent == 2)
		{
			// At step 2, talking here only repeats a line and moves Goku back to point 20.
			yield return Dialogue("inv0-6", bulma, Face.NormalR);
			yield return goku.Move(20, 0.15f);
		}
	}
	
	// 発明
	public IEnumerator Event11()
	{
		// Reopens the invention screen while invevent is 2. Goku is put back at point 20 while the
		// screen covers the field.
		yield return Wait(0.2f);
		SaveData.EnableSave = false;
		var screen = InventionScreen.CreateScreen();
		Field.ConnectLevel(screen);
		
		yield return Wait(0.2f);
		goku.SetTilePosition(20, Direction.Right);
		yield return WaitScreenFade();
		SaveData.EnableSave = true;
		
		yield return AttackBear();
	}
	
	// 戦闘前
	public IEnumerator AttackBear()
	{
		// Stops unless the bag holds at least one of invention "5". The caller's invevent of 2
		// then stays, so another try is possible.
		if (InventionBag.Get("5").Count == 0)
		{
			yield break;
		}

		yield return Dialogue("inv0-7", bulma, Face.NormalR);
		
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_kame2");
		FieldCharacter smoke = Character(CharacterName.Kemuri, 27, Direction.Left);
		yield return Wait(1);
		smoke.RemoveSelf();
		
		// Kept in the house field so the cleanup below can remove it.
		house = Character(CharacterName.Capsulehouse, 22, Direction.Left);
		
		yield return Dialogue("inv0-8", bulma, Face.NormalR);
		
		
		// カメラ移動と配置転換
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		
		// Placed while the screen is faded out, so these characters appear with the fade-in.
		FieldCharacter b_ptera = Character(CharacterName.Pteranodon, 23, Direction.Right);
		FieldCharacter mohikan = Character(CharacterName.Mohikan, 24, Direction.Right);
		yield return bulma.Move(25);
		bulma.Dir = Direction.Left;
		yield return goku.Move(21);
		goku.Dir = Direction.Left;
		yield return Wait(0.5f);
		
		yield return Dialogue("inv1-0", goku, Face.NormalL);
		yield return Dialogue("inv1-1", bulma, Face.AngryR);
		yield return Dialogue("inv1-2", goku, Face.NormalL);
		yield return Dialogue("inv1-3", bulma, Face.ConfuseR);
		
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		yield return Dialogue("inv2-0", mohikan);
		yield return Dialogue("inv2-1", goku, Face.NormalR);
		yield return Dialogue("inv2-2", mohikan);
		yield return Dialogue("inv2-3", goku, Face.NormalR);
		yield return Dialogue("inv2-4", b_ptera);
		yield return Dialogue("inv2-5", goku, Face.NormalR);
		yield return Dialogue("inv2-6", b_ptera);
		
		// 戦闘
		yield return Encount("stage03_field01_boss_01", "j_boss");
		yield return WaitScreenFade();
		
		yield return Dialogue("inv2-7", mohikan);
		yield return mohikan.Flash(4);
		yield return Dialogue("inv2-8", b_ptera);
		yield return b_ptera.Flash(4);
		
		
		// Adventure achievement 2 is given only once, and only for a win with a single active
		// party member. Unlock receives the running count num_adventure.
		if (Party.ActiveCount == 1 && !global.adventure[2])
		{
			global.adventure[2] = true;
			global.num_adventure++;
			Achievement.Unlock(global.num_adventure, "goku");
		}
		
		
		// 勝利
		yield return Dialogue("inv3-0", goku, Face.NormalL);
		yield return Dialogue("inv3-1", bulma, Face.AngryR);
		
		yield return Wait(0.5f);
		
		ItemBag.Add(ItemName.Darknessring);
		
		// Plays the level-up jingle, then restores the music from before it through LastBGM.
		Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
		yield return SystemDialogue("itemget", true, "%ITEM", ItemData.Get(ItemName.Darknessring).DisplayName);
		yield return Wait(0.8f);
		CloseDialogue();
		Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);
		
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		
		// エリア移動前配置に戻す
		bulma.RemoveSelf();
		b_ptera.RemoveSelf();
		mohikan.RemoveSelf();
		house.RemoveSelf();
		
		yield return SetCamera(goku, 0);
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		if (!global.invention_event[1])
		{
			global.invention_event[1] = true;
			global.num_invention_event++;
			Achievement.Unlock(global.num_invention_event, "invention_event");
		}
		
		// エンカウント設定
		FieldEncount.Set("stage03_field01", 1);
		GameFunction.Unlock(Function.Invention);
		// With invevent at 3 and st3inv true, Event0 neither resets the sequence nor places Bulma
		// again.
		stage3.invevent = 3;
		global.st3inv = true;
		SaveData.Write();
	}
	
	
	public IEnumerator Event34()
	{
		yield return DestroyRock(8);
	}
	public IEnumerator Event35()
	{
		yield return DestroyRock(9);
	}
	public IEnumerator Event36()
	{
		yield return DestroyRock(10);
	}
	public IEnumerator Event37()
	{
		yield return DestroyRock(11);
	}
	public IEnumerator Event38()
	{
		yield return DestroyRock(12);
	}
	public IEnumerator Event39()
	{
		yield return DestroyRock(13);
	}
	public IEnumerator Event40()
	{
		yield return DestroyRock(14);
	}
	public IEnumerator Event41()
	{
		yield return DestroyRock(15);
	}
	
	
	protected override ItemName GetRockItem()
	{
		// The roll is cut into ranges: 17 to 46 gives Hp_simple_0, 2 to 16 gives Mp_simple_0, and
		// any other roll gives None. For example, a roll of 20 returns Hp_simple_0.
		int rand = Cydetec.Random.GetIntAbs(100);
		if (rand < 1)
		{
		}
		else if (rand < 2)
		{
		}
		else if (rand < 17)
		{
			return ItemName.Mp_simple_0;
		}
		else if (rand < 47)
		{
			return ItemName.Hp_simple_0;
		}
		
		return ItemName.None;
	}
	
	
	// 宝箱
	public IEnumerator Event50()
	{
		// Chest 19 is the same number Event0 checks to show the chest open.
		yield return OpenTreasure(19, ItemName.Handgun1);
	}
}
