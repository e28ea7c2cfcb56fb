/*
 * Event script for one field stage. Event0 runs on entry, and the other numbered coroutines run
 * when their events fire. They cover two mini-boss fights, a boss cutscene that ends by moving to
 * s8_desert, a shutter, two switch dialogues, a lamp-order puzzle, searchable boxes and a treasure
 * chest. Lasting progress is kept in the shared stage8 fields and saved with SaveData.Write once a
 * step finishes. The lamp puzzle shares the stage8.status_gate counter across Event50 to Event58.
 * CreateBox sets up the invisible characters that SearchBox later reads through Target.
 */
using System.Collections;
using UnityEngine;
using Cydetec;

/// <summary>
/// 「冒険：８話 フィールド」のイベントスクリプトです。
/// </summary>
public class s8_field : FieldScript
{
// ================================================================================================

	private FieldCharacter enemy0;
	/// <summary>
	/// Both enemies are spawned by Event0 and set to null after their fight, so the null checks in
	/// Event1 and Event2 are what stop a fight from repeating while the field stays loaded.
	/// </summary>
	private FieldCharacter enemy1;
	private FieldCharacter shutter;
	private FieldCharacter treasure8_0;

// ================================================================================================
// イベント処理

	public IEnumerator Event0() //初期位置
	{
		// Entry setup: dungeon BGM, the search boxes and both mini-bosses are created every time
		// this runs, with no check on earlier visits.
		SoundPlayer.PlayBGM("Sounds/bgm/b_dungeon");
		CreateBox();
		enemy0 = Character(CharacterName.Testmachine, 33, Direction.Left, -1);
		enemy1 = Character(CharacterName.Testmachine, 34, Direction.Left, -1);
		// The walk three tiles along Y finishes before stage8.arrival is set and saved.
		yield return goku.Move(goku.TileX, (goku.TileY + 3), 0.2f, -1);
		stage8.arrival = true;
		SaveData.Write();
	}

	public IEnumerator Event1() //中ボス0
	{
		if(enemy0 != null)
		{
			// The encounter runs first; the sprite is removed only after it returns, so the fight
			// always comes before the dialogue and save.
			yield return Encount("stage08_field01_sboss_01", "j_battle", true);
			enemy0.RemoveSelf();
			enemy0 = null;
			yield return WaitScreenFade();
			yield return Wait(0.5f);
			yield return Dialogue("goku1-0", goku, Face.NormalL, false, false);
			yield return Dialogue("yamcha1-0", CharacterName.Yamcha, Face.NormalL);
			yield return Dialogue("bulma1-0", CharacterName.Bulma, Face.NormalL);
			SaveData.Write ();
		}
	}

	public IEnumerator Event2() //中ボス1
	{
		if(enemy1 != null)
		{
			yield return Encount("stage08_field01_sboss_02", "j_battle", true);
			enemy1.RemoveSelf();
			enemy1 = null;
			yield return WaitScreenFade();
			yield return Wait(0.5f);
			yield return Dialogue("goku2-0", goku, Face.NormalL, false, false);
			yield return Dialogue("yamcha2-0", CharacterName.Yamcha, Face.NormalL);
			yield return Dialogue("uron2-0", CharacterName.Uron, Face.NormalL);
			SaveData.Write();
		}
	}

	public IEnumerator Event3() //ボス
	{
	//演出開始時点	
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		
		// The cast is placed on tiles 9 to 14 while the screen is faded out, so the fade-in
		// reveals them already in position.
		var pirafu = Character(CharacterName.Pirafu, 9, Direction.Right, -1);
		var mai = Character(CharacterName.Mai, 10, Direction.Right, -1);
		var shu = Character(CharacterName.Syu, 11, Direction.Right, -1);
		goku.SetTilePosition(12, Direction.Left);
		var bulma = Character(CharacterName.Bulma, 13, Direction.Left, -1);
		var yamcha = Character(CharacterName.Yamcha, 14, Direction.Left, -1);
		yield return SetCameraPoint(16, 0);
		yield return Effect.FadeIn(0.5f, 0.5f);
		yield return Dialogue("pirafu3-0", pirafu, Face.NormalL);
		yield return Dialogue("bulma3-0", bulma, Face.NormalL);
		yield return Dialogue("pirafu3-1", pirafu, Face.NormalL);
		yield return Encount("stage08_field01_boss", "j_boss", true);
		yield return WaitScreenFade();

		// The achievement is granted only when one party member is active and adventure[7] is
		// still false. Setting the flag first makes num_adventure rise once per save, not once per
		// win.
		if(Party.ActiveCount == 1 && @global.adventure[7] == false)
		{
			@global.adventure[7] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}

		yield return Dialogue("mai3-0", mai, Face.NormalL);
		yield return Dialogue("pirafu3-2", pirafu, Face.NormalL);
		
		// Three wind cues, each paired with a tinted fade-out and then a fade-in. The first cue
		// runs two fade-outs in a row.
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		yield return Effect.FadeOut(0.95f, 0.6f, 1f, 0.4f, 0.5f);
		yield return Effect.FadeOut(0.95f, 0.6f, 1f, 0.4f, 0.5f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		yield return Effect.FadeOut(1, 0.5f, 1f, 0.4f, 0.5f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		yield return Effect.FadeOut(1, 0.5f, 1f, 0.4f, 0.5f);
		yield return Effect.FadeIn(0.5f, 0.5f);		
		yield return Wait(0.5f);		
		yield return Dialogue("yamcha3-0", yamcha, Face.NormalR);
		yield return Dialogue("bulma3-1", bulma, Face.NormalR);
		yield return Dialogue("yamcha3-1", yamcha, Face.NormalR);
		yield return Effect.FadeOut(0, 0, 0, 1, 1.5f);
		yield return Dialogue("pirafu3-3", pirafu, Face.NormalL);
		yield return Dialogue("shu3-0", shu, Face.NormalR);
		yield return Dialogue("mai3-1", mai, Face.NormalL);
		yield return Dialogue("shu3-1", shu, Face.NormalR);
		
		// Leaving for s8_desert ends the event; no stage8 flag is set or saved here.
		yield return Next("s8_desert", 1, Direction.Right);
	}

	public IEnumerator Event4() //シャッター開閉
	{
		// The shutter character exists only as the result of this event. Once stage8.shutter is
		// true, later triggers do nothing and no shutter is spawned.
		if(stage8.shutter == false)
		{
			SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield return Wait(0.7f);
			shutter = Character(CharacterName.Tetugousi, 20, Direction.Down, -1);
			shutter.Z = 800f;
			// The shutter slides two tiles down in Y over 0.5 s, then the blast sound plays.
			yield return shutter.PositionMove(shutter.TileX, (shutter.TileY + 2), 0.5f, Easing.Linear);
			SoundPlayer.PlaySE("Sounds/se/s_blast");
			yield return Wait(0.5f);			
			yield return Dialogue("shutter0-0", CharacterName.Yamcha, Face.ConfuseL);
			stage8.shutter = true;
			SaveData.Write();
		}
	}

	public IEnumerator Event5() //スイッチ操作0
	{
		if(stage8.switch_05 == false)
		{
			yield return Dialogue("switch0-0", CharacterName.Syu, Face.None);
			yield return Dialogue("switch0-1", goku, Face.NormalL, false, false);
			yield return Dialogue("switch0-2", CharacterName.Bulma, Face.NormalR);
			stage8.switch_05 = true;
			SaveData.Write();
		}
	}
	
	public IEnumerator Event6() //スイッチ操作1
	{
		if(stage8.switch_06 == false)
		{
			yield return Dialogue("switch1-0", CharacterName.Syu, Face.None);
			yield return Dialogue("switch1-1", CharacterName.Pirafu, Face.None);
			yield return Dialogue("switch1-2", CharacterName.Syu, Face.None);
			// This overload is given no speaker name or character.
			yield return Dialogue("switch1-3", false, false);
			stage8.switch_06 = true;
			SaveData.Write();
		}
	}
	
	public IEnumerator Event50() //ランプ点灯
	{
		// Lamp puzzle: Event5n is correct only when status_gate equals n, and a correct press adds
		// one. A wrong press resets to 0, except when status_gate is n+1. For example, pressing
		// Event50 twice gives 0 to 1 on the first press and leaves it at 1 on the second.
		if(stage8.status_gate == 0)
		{
			yield return SwitchCorrect();
		}
		else if(stage8.status_gate >= 2 && stage8.status_gate <= 8)
		{
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator Event51()
	{
		if(stage8.status_gate == 1)
		{
			yield return SwitchCorrect();
		}
		else if(stage8.status_gate == 0)
		{
			yield return SwitchIncorrect();
		}
		else if(stage8.status_gate >= 3 && stage8.status_gate <= 8)
		{
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator Event52()
	{
		if(stage8.status_gate == 2)
		{
			yield return SwitchCorrect();
		}
		else if(stage8.status_gate >= 0 && stage8.status_gate <= 1)
		{
			yield return SwitchIncorrect();
		}
		else if(stage8.status_gate >= 4 && stage8.status_gate <= 8)
		{
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator Event53()
	{
		if(stage8.status_gate == 3)
		{
			yield return SwitchCorrect();
		}
		else if(stage8.status_gate >= 0 && stage8.status_gate <= 2)
		{
			yield return SwitchIncorrect();
		}
		else if(stage8.status_gate >= 5 && stage8.status_gate <= 8)
		{
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator Event54()
	{
		if(stage8.status_gate == 4)
		{
			yield return SwitchCorrect();
		}
		else if(stage8.status_gate >= 0 && stage8.status_gate <= 3)
		{
			yield return SwitchIncorrect();
		}
		else if(stage8.status_gate >= 6 && stage8.status_gate <= 8)
		{
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator Event55()
	{
		if(stage8.status_gate == 5)
		{
			yield return SwitchCorrect();
		}
		else if(stage8.status_gate >= 0 && stage8.status_gate <= 4)
		{
			yield return SwitchIncorrect();
		}
		else if(stage8.status_gate >= 7 && stage8.status_gate <= 8)
		{
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator Event56()
	{
		if(stage8.status_gate == 6)
		{
			yield return SwitchCorrect();
		}
		else if(stage8.status_gate >= 0 && stage8.status_gate <= 5)
		{
			yield return SwitchIncorrect();
		}
		else if(stage8.status_gate == 8)
		{
			// Value 7 is not listed, so pressing this switch just after it lit changes nothing.
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator Event57()
	{
		if(stage8.status_gate == 7)
		{
			yield return SwitchCorrect();
		}
		else if(stage8.status_gate >= 0 && stage8.status_gate <= 6)
		{
			// Here 8 is not listed either, so pressing Event57 again after it lit is ignored.
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator Event58()
	{	
		// The final lamp needs status_gate 8 and ExistsTreasure(5) to return true. If status_gate
		// is 8 and that call returns false, nothing happens. After success status_gate becomes 9,
		// which matches no branch in any switch.
		if(stage8.status_gate == 8 && @global.ExistsTreasure(5))
		{
			yield return SwitchCorrect();
			yield return Wait(0.5f);
			SoundPlayer.PlaySE("sounds/se/s_blast");
			// The chest uses 59 both as its tile and as its last argument, the same number as the
			// Event59 handler that opens it.
			treasure8_0 = Character(CharacterName.Takarabako, 59, Direction.Left, 59);
		}
		else if(stage8.status_gate >= 0 && stage8.status_gate <= 7)
		{
			yield return SwitchIncorrect();
		}
	}
	public IEnumerator SwitchCorrect() //ランプ点灯
	{
		SoundPlayer.PlaySE("sounds/se/s_select");
		// The lamp is a temporary Item character on goku's tile, one Z unit off his. status_gate
		// advances only after it has been shown for 0.8 s and removed.
		var light = Character(CharacterName.Item, goku.TileX, goku.TileY, Direction.Down, -1);
		light.RotateY = 50;
		light.Z = goku.Z + 1;
		yield return Wait(0.8f);
		light.RemoveSelf();
		stage8.status_gate++;
	}
	public IEnumerator SwitchIncorrect() //ランプ消灯
	{
		SoundPlayer.PlaySE("sounds/se/s_cancel");
		// A wrong press clears all progress back to the first switch.
		stage8.status_gate = 0;
		yield break;
	}
	
	/// <summary>
	/// Event40 to Event48 without 45 all share SearchBox, matching the invisible characters made by
	/// CreateBox.
	/// </summary>
	public IEnumerator Event40() //箱開閉
	{
		yield return SearchBox();
	}
	public IEnumerator Event41()
	{
		yield return SearchBox();		
	}
	public IEnumerator Event42()
	{
		yield return SearchBox();				
	}
	public IEnumerator Event43()
	{
		yield return SearchBox();				
	}
	public IEnumerator Event44()
	{
		yield return SearchBox();				
	}
	public IEnumerator Event46()
	{
		yield return SearchBox();				
	}
	public IEnumerator Event47()
	{
		yield return SearchBox();				
	}
	public IEnumerator Event48()
	{
		yield return SearchBox();				
	}
	
	public IEnumerator Event59() //宝箱
	{
		yield return OpenTreasure(5, ItemName.Handgun2);
	}

	public IEnumerator SearchBox()
	{
		// If goku ends up more than one tile away from the target (Manhattan distance), the search
		// stops before any roll or save.
		yield return goku.MoveTarget(Target, 0.2f, 3);
		if(Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1) { yield break; }
		// Loot table: 0–1 gives nothing, 2–31 gives Hp_simple_0 (30 values), 32–46 gives
		// Recovercapsule (15), 47–49 gives Grenade (3) and 50–51 gives Hp_all_1 (2). Any other
		// value leaves None, so a roll of 60 finds nothing.
		int random = Cydetec.Random.GetIntAbs(100);
		ItemName name = ItemName.None;
		switch(random)
		{
			case 0: case 1:
				break;					
			case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10:
			case 11: case 12: case 13: case 14: case 15: case 16: case 17: case 18: case 19:
			case 20: case 21: case 22: case 23: case 24: case 25: case 26: case 27: case 28:
			case 29: case 30: case 31:
				name = ItemName.Hp_simple_0;
				break;	
			case 32: case 33: case 34: case 35: case 36: case 37: case 38: case 39: case 40:
			case 41: case 42: case 43: case 44: case 45: case 46:
				name = ItemName.Recovercapsule;
				break;				
			case 47: case 48: case 49:
				name = ItemName.Grenade;
				break;
			case 50: case 51:
				name = ItemName.Hp_all_1;
				break;
		}

		//判定			
		if(stage8.box[Target.EventIndex] != false) { yield break; }
		// Both branches mark the box as searched, so each box can be searched for loot only once,
		// even when it was empty.
		if(name != ItemName.None)
		{
			ItemBag.Add(name);
			// The jingle plays as BGM with false as the second argument. LastBGM is restored only
			// after the dialogue is closed.
			SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
			yield return SystemDialogue("itemget", true, "%ITEM", ItemData.Get (name).DisplayName);
			yield return Wait(0.8f);
			CloseDialogue();
			SoundPlayer.PlayBGM(SoundPlayer.LastBGM);
			stage8.box[Target.EventIndex] = true;
		}
		else
		{
			SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield return Dialogue("nothingbox", true, false);
			yield return Wait(0.5f);
			CloseDialogue();
			stage8.box[Target.EventIndex] = true;	
		}
		// Saving after marking keeps the opened state of the box.
		SaveData.Write();
	}

	void CreateBox()
	{
		// Invisible characters are placed on tiles 40 to 48, with 45 skipped. Each gets its tile
		// number as the last argument, matching the Event40–Event48 handlers.
		for(int i=40; i<49; i++)
		{
			if(i == 45) { continue; }
			Character(CharacterName.Invisible, i, Direction.Left, i);
		}
	}

// ================================================================================================
}
