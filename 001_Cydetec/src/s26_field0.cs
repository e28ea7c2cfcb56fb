/*
 * Sets up this field map and runs its event scripts. Event0 rebuilds the scene on each load from
 * saved stage26 and global flags, and plays the intro only once. Rock events go through
 * CommonRock, which depends on eatfish (set by Event11) and destroyedrock (set by Event12).
 * Event13 runs the boss fight, sets yajirobe, resets num_eat and spawns the food. Event50 counts
 * each item eaten, and at six Event15 can clear the ivy. Most branches end with SaveData.Write, so
 * the flags they change persist to the next load.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cydetec;


public class s26_field0 : FieldScript {
	/// <summary>
	/// The ivy fields are assigned in Event0 only while removeivy is false, and Event15 touches
	/// them only under that same condition.
	/// </summary>
	FieldCharacter ivy1, ivy2, ivy3, ivy4, treasure26_0_end, treasure26_1;
	
	/// <summary>
	/// Runs when the map loads. It spawns objects according to saved progress, then plays the
	/// opening sequence if it has not been seen yet.
	/// </summary>
	public IEnumerator Event0() {
		// Rock 8 is the black rock. Its last argument, 60, matches Event60 below, which is how the
		// numbered objects line up with the EventN methods in this class.
		if (stage26.ExistsRock(8)) {
			Character(CharacterName.Rock_black, 60, Direction.Down, 60); // 0
		}
		treasure26_0_end = Character(CharacterName.Takarabako, 61, Direction.Down, 61); // 1
		// A chest whose treasure id no longer exists is shown already open. Ids 32 and 47 are the
		// same ones Event61 and Event62 pass to OpenTreasure.
		if (!global.ExistsTreasure(32)) {
			treasure26_0_end.SetSpecialAnimation("open", 1);
		}
		treasure26_1 = Character(CharacterName.Takarabako, 62, Direction.Down, 62); // 2
		if (!global.ExistsTreasure(47)) {
			treasure26_1.SetSpecialAnimation("open", 1);
		}
		if (!stage26.removeivy) {
			ivy1 = Character(CharacterName.Tuta, 15, Direction.Right, 15);
			ivy2 = Character(CharacterName.Tuta, 16, Direction.Right, 15);
			ivy3 = Character(CharacterName.Tuta, 17, Direction.Right, 15);
			ivy4 = Character(CharacterName.Tuta, 18, Direction.Right, 15);
		}
		// Rocks 0 to 7 are spawned at 30 to 37, matching Event30 to Event37. CommonRock subtracts
		// 30 to get the rock index back.
		for (int i = 0; i < 8; i++) {
			if (stage26.ExistsRock(i)) {
				Character(CharacterName.Rock, i + 30, Direction.Down, i + 30);
			}
		}
		// Food left uneaten after the boss is spawned again, one object per remaining count.
		if (stage26.yajirobe) {
			// For example, with num_eat = 4 the loop runs for i = 4 and 5, spawning mushrooms at
			// 47 + i = 51 and 52. With num_eat = 0 it spawns the same six objects as SetBooty:
			// tigers 40 to 42 (42 faces Left) and mushrooms 50 to 52.
			for (int i = stage26.num_eat; i < 6; i++) {
				if (i < 3) {
					Character(CharacterName.Saaberutaiga, 40 + i, i == 2 ? Direction.Left : Direction.Right, 40);
				} else {
					Character(CharacterName.Kinoko0, 47 + i, Direction.Right, 50);
				}
			}
		}
	
		// The intro plays only while init is false. Setting init at the end, followed by the save
		// on the last line, keeps it from playing again.
		if (!stage26.init) {
			SoundPlayer.PlayBGM("Sounds/bgm/b_dungeon");
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
			yield return Wait(1f);
			yield return Dialogue("narration0-0"); // 「〜空に」
			goku.SetSpecialAnimation("taore_left");
			goku.Shadow = false;
			yield return Wait(1f);
			yield return Effect.Eyecatch(4.1f);
			yield return Effect.FadeIn(0f, 0f);
			SoundPlayer.PlayBGM("Sounds/bgm/b_field");
			yield return Wait(3f);
			goku.SetSpecialAnimation("yowari_left");
			goku.Shadow = true;
			yield return Wait(0.5f);
			yield return Dialogue("goku0-0", goku, Face.DownL); // 「だっ　大丈夫か？」
			yield return Wait(0.5f);
			goku.Dir = Direction.Down;
			
			stage26.init = true;
		
		}
		// Set again outside the intro block, so the field music also plays on every later load.
		SoundPlayer.PlayBGM("Sounds/bgm/b_field");
		SaveData.Write(true);
	}

	public IEnumerator Event30() { yield return CommonRock(); }
	public IEnumerator Event31() { yield return CommonRock(); }
	public IEnumerator Event32() { yield return CommonRock(); }
	public IEnumerator Event33() { yield return CommonRock(); }
	public IEnumerator Event34() { yield return CommonRock(); }
	public IEnumerator Event35() { yield return CommonRock(); }
	public IEnumerator Event36() { yield return CommonRock(); }
	public IEnumerator Event37() { 
		yield return CommonRock(); 
	}		
	/// <summary>
	/// Chooses one of three states. Before the mushroom is eaten, Event10 shows the failed punch.
	/// On the first rock broken after eating it, the rock is destroyed and Event12 plays, which
	/// sets destroyedrock. After that, rocks are simply destroyed. Example: EventIndex 33 gives
	/// rock index 3.
	/// </summary>
	public IEnumerator CommonRock() {
		if (!stage26.eatfish) {
			yield return Event10(Target.EventIndex - 30);
		} else if (stage26.eatfish && !stage26.destroyedrock) {
			yield return DestroyRock(Target.EventIndex - 30);
			yield return Event12();
		} else if (stage26.destroyedrock) {
			yield return DestroyRock(Target.EventIndex - 30);
		}
		SaveData.Write(true);
	}

	/// <summary>
	/// Moves goku up to the rock, approaching from the left or right unless a direction is given.
	/// </summary>
	protected IEnumerator Event10(int index, Direction dir = Direction.None) {		
		if (dir == Direction.None) {
			yield return goku.MoveTarget(Target, 0.2f, 3, Direction.Left, Direction.Right);
		}
		else {
			yield return goku.MoveTarget(Target, 0.2f, 3, dir);
		}
		// Stops silently unless goku ends on the same row and at most one tile away horizontally.
		// For example, goku at (5,3) and a rock at (6,3) passes, but a rock at (6,4) ends the
		// event.
		if (Mathf.Abs(goku.TileX - Target.TileX) > 1 || goku.TileY != Target.TileY) yield break;			
		yield return Wait(0.1f);
		SoundPlayer.PlaySE("Sounds/se/s_evade");
		goku.SetSpecialAnimation(goku.Dir == Direction.Left ? "punch_left" : "punch_right", 1);
		yield return Wait(0.5f);
		goku.SetSpecialAnimation(goku.Dir == Direction.Left ? "yowari_left" : "yowari_right", 1);
		yield return Dialogue("goku10-0", goku, Face.DownL); // 「力が足りない"
		goku.Dir = goku.Dir;
	}
	
	//最初のきのこ
	public IEnumerator Event11() {
		// Guarded by eatfish, so this sequence plays once. It sets eatfish, which lets CommonRock
		// break rocks.
		if (!stage26.eatfish) {
			yield return SetCamera(goku.TileX, goku.TileY, 0);
			yield return Dialogue("goku11-0", goku, Face.ConfuseL); // 「なんだ このきのこ」
			// The move goes to Parallel rather than being yielded, so the fade below starts
			// without waiting for goku to finish walking.
			Parallel(goku.Move(5, 0.1f));
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 1f);
			yield return Wait(0.5f);
			yield return Dialogue("narration11-0"); // 「勢いよく食べた"
			yield return Dialogue("goku11-1", goku, Face.LaughL); // 「う〜ん"
			Parallel(Effect.Cutin("event12", 5, 500));
			yield return Wait(0.5f);
			yield return Wait(0.5f);

			SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return Effect.Flash(1f, 0.8f, 0.4f, 0.05f, 1);
			SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return Effect.Flash(1f, 0.8f, 0.4f, 0.05f, 1);
			yield return Dialogue("narration11-1", true); // パワーアップ"
			yield return Wait(0.1f);
			CloseDialogue();
			SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return Effect.Flash(1f, 0.8f, 0.4f, 0.05f, 1);
			SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return Effect.Flash(1f, 0.8f, 0.4f, 0.05f, 1);
			yield return Dialogue("narration11-2", true); // パワーアップ　3回"
			yield return Wait(0.1f);
			CloseDialogue();
			SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return Effect.Flash(1f, 0.8f, 0.4f, 0.05f, 1);
			SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return Effect.Flash(1f, 0.8f, 0.4f, 0.05f, 1);
			yield return Dialogue("narration11-3", true); // 操作
			yield return Wait(0.1f);
			CloseDialogue();
			yield return SetCamera(goku, 0f);
			yield return Effect.FadeIn(0.5f, 1f);
			yield return Dialogue("goku11-2", goku, Face.LaughL); // 「このきのこは元気になる"

			stage26.eatfish = true;
			SaveData.Write(true);
		}
	}
	
	/// <summary>
	/// Called only from CommonRock, after the first rock is destroyed. Setting destroyedrock at the
	/// end keeps the dialogue from playing again.
	/// </summary>
	public IEnumerator Event12() {
		yield return Dialogue("goku12-0", goku, Face.NormalL); // 「やばそうだからやめておこう"
		yield return Dialogue("goku12-1", goku, Face.AngryL); // 「さっきの食って"
		yield return Dialogue("goku12-2", goku, Face.LaughL); // 「さっきの食って"
		yield return Wait(0.2f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");	
		yield return Wait(0.5f);
		yield return Dialogue("goku12-3", goku, Face.NormalL); // 「壊せるかな？」
		yield return Wait(0.2f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");	
		yield return Wait(0.3f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");	
		yield return Wait(0.5f);
		yield return Dialogue("goku12-4", goku, Face.AngryL); // 「壊れるシーン」

		stage26.destroyedrock = true;
	}
	
	/// <summary>
	/// Two independent guards: the boss sequence runs only while yajirobe is false, and the
	/// recruitment runs only while add_yajirobe is false. In every path one of the two
	/// SaveData.Write calls runs, because yajirobe is always true by the time the else-if is
	/// checked.
	/// </summary>
	public IEnumerator Event13() {
		if (!stage26.yajirobe) {
			// 部分の特殊な処理
			var bigrock = Character(CharacterName.Rock, 11, Direction.Down, -1);
			bigrock.Shadow = false;
			bigrock.Z = 100f;
			yield return SetCamera(goku.TileX, goku.TileY, 0f);
			yield return Dialogue("goku13-0", goku, Face.ConfuseR, true); // 「うおーーーーー」
			yield return Wait(0.5f);
			CloseDialogue();
			SoundPlayer.PlaySE("Sounds/se/s_wind");
			Parallel(bigrock.PositionMove(goku.TileX, goku.TileY, 0.55f, Easing.Linear));	
			yield return Wait(0.1f);
			goku.SetSpecialAnimation("jump_stop_left");
			SoundPlayer.PlaySE("Sounds/se/s_evade");
			goku.Shadow = false;
			// The two moves that follow are relative to goku's tile. From (x, y) they go to (x+1,
			// y-1), then to (x+1, y+1).
			yield return goku.PositionMove(9, 0.25f, Easing.Linear);
			yield return goku.PositionMove(goku.TileX+1, goku.TileY-1, 0.15f, Easing.Linear);
			yield return goku.PositionMove(goku.TileX, goku.TileY+2, 0.15f, Easing.Linear);	
			goku.Shadow = true;
			goku.Dir = Direction.Down;
			SoundPlayer.PlaySE("Sounds/se/s_blast");
			bigrock.SetSpecialAnimation("effect", 1);
			yield return Wait(0.5f);
			bigrock.RemoveSelf();
			yield return Wait(0.5f);		
			yield return Dialogue("goku13-1", goku, Face.AngryR); // 「ち〜〜〜」
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);			// 画面フェード
			var yajirobe = Character(CharacterName.Yajirobe, 10, Direction.Right, -1);
			yield return Effect.FadeIn(0.5f, 0.5f);	
			yield return Wait(0.5f);			
			yield return Dialogue("yajirobe13-0", yajirobe, Face.NormalL); // 「誰だ」
			yield return Dialogue("goku13-2", goku, Face.NormalR); // 「おっ」
			yield return Dialogue("yajirobe13-1", yajirobe, Face.NormalL); // 「悟空か」 
			SoundPlayer.PlaySE("Sounds/se/s_decide");	
			var ball1 = Character(CharacterName.Dragonball1, 12, Direction.Down, -1);
			yield return Dialogue("goku13-3", goku, Face.AngryR); // 「よ〜しあと6つ」" 
			yield return Dialogue("yajirobe13-2", yajirobe, Face.NormalL); // 「誰がやるか」
			
			// The boss battle. WaitScreenFade holds the script until the screen transition back to
			// the field finishes, before the dialogue resumes.
			yield return Encount("stage26_boss_01_yajirobe", "j_boss", true);
			yield return WaitScreenFade();

			yield return Wait(0.5f);
			yield return Dialogue("goku13-4", goku, Face.AngryR); // 「つ〜か〜ま〜え" 
			yield return Dialogue("goku13-5", goku, Face.ConfuseR); // 「おれだって天界ほしいだけだし"
			yield return Dialogue("yajirobe13-3", yajirobe, Face.NormalL); // "お前天界になんの用だ"
			yield return Dialogue("goku13-6", goku, Face.LaughR); // 「隣街なんだって」
			yield return Dialogue("yajirobe13-4", yajirobe, Face.NormalL); //「ウソをつけウソをつけドーン」
			yield return Dialogue("goku13-7", goku, Face.ConfuseR); // 「今強いじゃん"
			yield return Dialogue("yajirobe13-5", yajirobe, Face.NormalL); // 「・・・」

			yield return Wait(0.5f);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);			// 画面フェード
			yajirobe.RemoveSelf();
			ball1.RemoveSelf();
			yield return SetCamera(goku, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);	
			// The achievement counts only when the party has exactly one active member, and the
			// adventure[37] flag keeps it from counting twice. num_adventure is incremented before
			// Unlock, so a count of 4 is passed as 5.
			if (Party.ActiveCount == 1 && !global.adventure[37]) {
				global.adventure[37] = true;
				global.num_adventure++;
				Achievement.Unlock(global.num_adventure, "goku");
			}
			stage26.yajirobe = true;
			// Resetting to zero makes Event0's respawn loop cover all six food objects on later
			// loads.
			stage26.num_eat = 0;
			// Food is first spawned here, in the same run as the boss; Event0 spawns what is left
			// on later loads.
			SetBooty();

		}
		if (!global.add_yajirobe) {
			SoundPlayer.StopBGM();
			yield return Wait(0.5f);
			SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue("narration13-0"); // 「仲間になった"
			SoundPlayer.PlayBGM("Sounds/bgm/b_field");
			Party.Add(StatusName.Yajirobe);
			global.add_yajirobe = true;
			SaveData.Write(true);
		} else if (stage26.yajirobe) {
			SaveData.Write(true);
		}
	}
		
	/// <summary>
	/// The roll is checked against cumulative thresholds. Values 0 and 1 give None. Ranges of 7
	/// (2–8, 12–18, 22–28, 32–38) alternate with ranges of 3 (9–11, 19–21, 29–31, 39–41), and then
	/// 42–44. Any higher roll falls through to None. For example, rand = 20 gives Hp_simple_1.
	/// </summary>
	protected override ItemName GetRockItem() {
		int rand = Cydetec.Random.GetIntAbs(100);
		ItemName item = ItemName.None;
		if (rand < 1) { } else if (rand < 2) {}
		else if(rand < 9) item = ItemName.Recovercapsule; 
		else if(rand < 12) item = ItemName.Mp_simple_1;
		else if(rand < 19) item = ItemName.Mp_simple_0;
		else if(rand < 22) item = ItemName.Hp_simple_1;
		else if(rand < 29) item = ItemName.Hp_simple_0;
		else if(rand < 32) item = ItemName.Hp_all_1;
		else if(rand < 39) item = ItemName.Bomb;
		else if(rand < 42) item = ItemName.Bigbomb;
		else if(rand < 45) item = ItemName.Kamehamecapsule_0;
		return item;
	}

	public IEnumerator Event2() {
		// Sends the player to map s26_field1.
		yield return Next("s26_field1", 17, Direction.None);
	}
	
	/// <summary>
	/// The tigers use Event50 too; Event50 checks EventIndex 40 to add their battle.
	/// </summary>
	public IEnumerator Event40() {
		yield return Event50();
	}
	
	public IEnumerator Event50() {
		yield return goku.MoveTarget(Target, 0.2f, 3);
		// Requires orthogonal adjacency by Manhattan distance, which is stricter than Event10's
		// check. A diagonal neighbour at (1, 1) sums to 2 and ends the event.
		if (Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1) yield break;
		if (Target.EventIndex == 40) {
			yield return Dialogue("tiger14-0", CharacterName.Saaberutaiga, Face.None, true); // 「お前の足として協力してやる」
			yield return Wait(0.1f);
			CloseDialogue();
			yield return Encount("stage26_field01_sboss_01", "j_battle", true);
		}
		SoundPlayer.PlaySE("Sounds/se/s_decide");	
		yield return Target.Flash(1);
		yield return Dialogue("goku15-0", goku, Face.NormalL); // ふ〜 食った食った
		yield return Dialogue("yajirobe15-0", CharacterName.Yajirobe, Face.NormalR); // おいそれ虎のえさ
		Target.RemoveSelf();
		// num_eat counts items eaten, not which ones. Event0 and Event15 both rely on this count.
		stage26.num_eat++;
		SoundPlayer.PlaySE("Sounds/se/s_evade");
		yield return Wait(0.1f);
		SoundPlayer.PlaySE("Sounds/se/s_evade");
		yield return Dialogue("narration11-1", true); // パワーアップ"
		yield return Wait(0.15f);
		CloseDialogue();
		SoundPlayer.PlaySE("Sounds/se/s_evade");
		yield return Wait(0.1f);
		SoundPlayer.PlaySE("Sounds/se/s_evade");
		yield return Effect.Flash(1f, 0.8f, 0.4f, 0.05f, 1);
		yield return Dialogue("narration11-3", true); // 操作
		yield return Wait(0.15f);
		CloseDialogue();		
		yield return Dialogue("yajirobe15-1", CharacterName.Yajirobe, Face.NormalR); // ん なんか強くなってないか

		// Only the sixth item plays the extra dialogue and the FieldEncount.Set call. Earlier
		// items get the short reply.
		if (stage26.num_eat == 6) {
			yield return Dialogue("goku17-0", goku, Face.NormalL); // そうか残りの聖水はここだったか
			yield return Dialogue("yajirobe17-0", CharacterName.Yajirobe, Face.NormalR); // 聖水?
			yield return Dialogue("goku17-1", goku, Face.NormalL); // おれちょっと行かなきゃいけないんだ 
			FieldEncount.Set("stage26_field01", 1);
		} else {
			yield return Dialogue("goku15-1", goku, Face.NormalL); // いやべつに 気のせいだよ
		}
		SaveData.Write(true);
	}
				
	/// <summary>
	/// Spawns the full set of food at the same ids Event0 uses, so Event0 can respawn the remainder
	/// on later loads.
	/// </summary>
	public void SetBooty() {
		Character(CharacterName.Saaberutaiga, 40, Direction.Right, 40);
		Character(CharacterName.Saaberutaiga, 41, Direction.Right, 40);
		Character(CharacterName.Saaberutaiga, 42, Direction.Left, 40);
		Character(CharacterName.Kinoko0, 50, Direction.Right, 50);
		Character(CharacterName.Kinoko0, 51, Direction.Right, 50);
		Character(CharacterName.Kinoko0, 52, Direction.Right, 50);
	}
		
	/// <summary>
	/// The ivy can be cut only after all six items are eaten. The ivy fields are set in this branch
	/// as long as Event0 ran on this load, because removeivy becomes true only here.
	/// </summary>
	public IEnumerator Event15() {
		if (stage26.num_eat == 6 && !stage26.removeivy) {
			yield return Dialogue("yajirobe19-0", CharacterName.Yajirobe, Face.NormalL); // あのつるかな
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return Wait(0.5f);
			SoundPlayer.PlaySE("Sounds/se/s_sword");
			yield return Effect.Flash(1f, 1f, 1f, 0.05f, 1);
			yield return Wait(0.3f);
			SoundPlayer.PlaySE("Sounds/se/s_sword");
			yield return Effect.Flash(1f, 1f, 1f, 0.05f, 1);
			yield return Wait(0.5f);
			// The first three flashes run in parallel, and yielding the fourth waits for all of
			// them before the ivy is removed.
			Parallel(ivy1.Flash(2));
			Parallel(ivy2.Flash(2));
			Parallel(ivy3.Flash(2));
			yield return ivy4.Flash(2);
			ivy1.RemoveSelf();
			ivy2.RemoveSelf();
			ivy3.RemoveSelf();
			ivy4.RemoveSelf();
			yield return Dialogue("goku19-0", goku, Face.NormalL); // ナイス
			yield return Dialogue("yajirobe19-1", CharacterName.Yajirobe, Face.NormalL); // 行ってこい
			stage26.removeivy = true;
			SaveData.Write(true);
		} else if (!stage26.removeivy) {
			yield return Dialogue("goku18-0", goku, Face.ConfuseL, true); // このつる使えそうだな
			yield return Effect.Flash(1f, 0f, 0f, 0.05f, 1);
			CloseDialogue();
			yield return Dialogue("goku18-1", goku, Face.ConfuseL); // このつる燃やせそうだな
		}
	}

	/// <summary>
	/// With endcontents set, rock 8 is destroyed (the index Event0 checks). Otherwise goku punches
	/// it and fails, using the same row and adjacency check as Event10.
	/// </summary>
	public IEnumerator Event60() {
		if (global.endcontents) {
			yield return DestroyRock(8);
		} else {
			yield return goku.MoveTarget(Target, 0.2f, 3, Direction.Left, Direction.Right);
			if (Mathf.Abs(goku.TileX - Target.TileX) > 1 || goku.TileY != Target.TileY) yield break;			
			yield return Wait(0.1f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			goku.SetSpecialAnimation(goku.Dir == Direction.Left ? "punch_left" : "punch_right", 1);
			yield return Wait(0.3f);
			goku.Dir = goku.Dir;
			yield return Wait(0.5f);
			yield return Dialogue("goku20-0", goku, Face.ConfuseL); // ここは入口から一組しか入れないぞ
		}
	}
	
	/// <summary>
	/// Treasure ids 32 and 47 match the chest states set in Event0.
	/// </summary>
	public IEnumerator Event61() {
		yield return OpenTreasure(32, ItemName.Summon_cymbal);
	}
	
	public IEnumerator Event62() {
		yield return OpenTreasure(47, ItemName.Sleepring);
	}

}
