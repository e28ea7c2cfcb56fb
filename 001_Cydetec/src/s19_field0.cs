/*
 * Runs one field area: entering (Event0) starts the BGM, places search boxes, two chests and up to
 * six soldiers, then plays the intro and invention scenes at most once each and saves. Tile
 * handlers warp Goku, start soldier fights and search boxes. The soldier and box handlers share
 * the Target field: CommonEnemies, SoldierHeadon, SoldierSurprise and SearchBox all act on
 * whatever Target holds when they are called. Progress lives in stage19 flags and counters, so
 * removed soldiers, searched boxes and finished scenes stay that way across visits. Fights fought
 * raise the head-on and surprise counters, which SearchBox uses to decide Sensui drops.
 */
using Cydetec;
using UnityEngine;

public class s19_field0 : FieldScript
{
	/// <summary>
	/// Each soldier field stays null when its stage19.enemy flag was already set on entry; Event21
	/// to Event26 copy the matching one into Target.
	/// </summary>
	FieldCharacter soldier01;
	FieldCharacter soldier02;
	FieldCharacter soldier03;
	FieldCharacter soldier04;
	FieldCharacter soldier05;
	FieldCharacter soldier06;
	
	/// <summary>
	/// Set by SearchBox on a roll of 35 to 44 and cleared after that ambush, so it carries no state
	/// between searches.
	/// </summary>
	bool surprise = false;
	
	FieldCharacter treasure19_0;
	FieldCharacter treasure19_1;
	
	//入口
	public System.Collections.IEnumerator Event0()
	{
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_dungeon");
		
		//箱生成
		CreateBox();
		
		//宝箱生成
		treasure19_0 = Character(CharacterName.Takarabako, 61, Direction.Down, 61); 
		// When ExistsTreasure(14) is false the chest is shown already open; Event61 opens the same
		// treasure id 14 through OpenTreasure.
		if (!@global.ExistsTreasure(14)) treasure19_0.SetSpecialAnimation("open", 1);
		treasure19_1 = Character(CharacterName.Takarabako, 62, Direction.Down, 62); 
		if (!@global.ExistsTreasure(15)) treasure19_1.SetSpecialAnimation("open", 1);
		
		//兵生成
		if(!stage19.enemy[1]) soldier01 = Character(GetSoldierType(), 21, GetSoldierDirection());
		if(!stage19.enemy[2]) soldier02 = Character(GetSoldierType(), 22, GetSoldierDirection());
		if(!stage19.enemy[3]) soldier03 = Character(GetSoldierType(), 23, GetSoldierDirection());
		if(!stage19.enemy[4]) soldier04 = Character(GetSoldierType(), 24, GetSoldierDirection());
		if(!stage19.enemy[5]) soldier05 = Character(GetSoldierType(), 25, GetSoldierDirection());
		if(!stage19.enemy[6]) soldier06 = Character(GetSoldierType(), 26, GetSoldierDirection());
		
		//イベント初回判定
		if(!stage19.init)
		{
			// The intro runs only while stage19.init is false, and init is set only at its very
			// end, so leaving partway replays the whole scene.
			goku.SetSpecialAnimation("kintoun", 0);
			goku.Shadow = false;
			yield return SetCameraPoint(2, 0);
			
			//登場
			FieldCharacter cloud = Character(CharacterName.Cloud, 2);
			yield return Wait(3.0f);
			yield return Dialogue("goku0-0", goku, Face.NormalR, true);
			yield return Wait(0.5f);
			
			//カットイン
			yield return Effect.Cutin("event14", 4.0f, 300);
			CloseDialogue();
			
			//ゴクウ会話
			yield return Dialogue("goku0-1", goku, Face.AngryR);
			yield return Wait(1.0f);
			// Parallel starts the dash without waiting, so the fade-out overlaps it; TileX is read
			// again after the fade, so the +12 is measured from where the dash left Goku.
			Parallel(goku.PositionMove(goku.TileX - 6, goku.TileY, 0.3f, Easing.OutExpo));
			yield return Effect.FadeOut(0, 0, 0, 1.0f, 0.5f);
			goku.SetTilePosition(goku.TileX + 12, goku.TileY, Direction.Left);
			goku.SetSpecialAnimation("kintoun", 0);
			// The cloud exists only for this scene and is removed while the screen is black.
			cloud.RemoveSelf();
			cloud = null;
			
			FieldCharacter enemy = Character(CharacterName.Rr_soldier_helicopter0, 3, Direction.Right);
			enemy.Shadow = false;
			yield return Effect.FadeIn(0.5f, 0.5f);
			
			//パイロット会話
			yield return Dialogue("pilot1-0", enemy);
			yield return Dialogue("narration1-0");
			
			//ゴクウ動く
			goku.SetSpecialAnimation("kintoun", 0);
			yield return goku.PositionMove(goku.TileX - 6, goku.TileY, 1.0f, Easing.OutExpo);
			
			yield return Dialogue("pilot1-1", enemy);
			yield return Effect.FadeOut(0, 0, 0, 1.0f, 0.5f);
			enemy.RemoveSelf();
			enemy = null;
			
			yield return SetCameraPoint(6, 0);
			
			//レッドブラック会話
			FieldCharacter red = Character(CharacterName.Rr_red, 4, Direction.Right);
			FieldCharacter black = Character(CharacterName.Rr_black, 5, Direction.Left);
			black.SetSpecialAnimation("tatu", 0);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Wait(0.5f);
			yield return Dialogue("red1-0", red, Face.NormalL);
			yield return Dialogue("black1-0", black, Face.NormalR);
			yield return Dialogue("red1-1", red, Face.NormalL);
			yield return Wait(2.0f);
			
			//カメにカメラを戻す
			Parallel(Effect.Eyecatch(4.1f));
			yield return Wait(1.0f);
			goku.SetTilePosition(7, Direction.Right);
			goku.Shadow = true;
			yield return SetCamera(goku, 0);
			yield return Wait(5.0f);
			yield return Dialogue("explan0", CharacterName.Kamesennin, Face.NormalL);
			yield return Dialogue("explan1");
			
			stage19.init = true;
		}

		// Plays once, when the bag holds at least one "32" invention and inv1 is unset; inv1 also
		// unlocks the first branch of Event64.
		if(InventionBag.Get("32").Count > 0 && !stage19.inv1)
		{
			yield return Dialogue("inv0-0", goku, Face.NormalL);
			yield return Dialogue("inv0-1", CharacterName.Bulma, Face.NormalR);
			yield return Wait(0.5f);
			// The camera visits eight points, one second each, with a sound at each arrival, and
			// then two more sounds follow.
			yield return SetCamera(23, 21, 1.0f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return SetCamera(32, 21, 1.0f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return SetCamera(41, 21, 1.0f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return SetCamera(50, 21, 1.0f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return SetCamera(50, 30, 1.0f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return SetCamera(50, 39, 1.0f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return SetCamera(41, 39, 1.0f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return SetCamera(32, 39, 1.0f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return Wait(0.4f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return Wait(0.4f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return Wait(0.5f);
			yield return Dialogue("inv0-2", CharacterName.Bulma, Face.NormalR);
			yield return Dialogue("inv0-3", goku, Face.NormalL);
			yield return Dialogue("inv0-4", CharacterName.Bulma, Face.NormalR);
			yield return Effect.FadeOut(0,0,0, 1.0f, 0.5f);
			yield return SetCamera(goku, 0);
			yield return Effect.FadeIn(0.5f, 0.5f);
			stage19.inv1 = true;
		}
		
		// Saves after every entry, whether or not a scene played.
		SaveData.Write(true);
	}
	
	//タイルイベント
	
	//入口→s19_field1へ
	public System.Collections.IEnumerator Event1()
	{
		// stage19.into is set before Next; Event64 does the same before each of its transfers.
		stage19.into = true;
		yield return Next("s19_field1", 1, Direction.Up);
	}
	
	//クールモン来た道
	public System.Collections.IEnumerator Event2(){yield return Move(8, Direction.Up);}
	
	/// <summary>
	/// Event2 to Event7 warp Goku to points 8, 9 and 10 facing up, and 11, 12 and 13 facing down,
	/// all through Move.
	/// </summary>
	public System.Collections.IEnumerator Event3(){yield return Move(9, Direction.Up);}

	public System.Collections.IEnumerator Event4(){yield return Move(10, Direction.Up);}
	
	public System.Collections.IEnumerator Event5(){yield return Move(11, Direction.Down);}
	
	public System.Collections.IEnumerator Event6(){yield return Move(12, Direction.Down);}
	
	public System.Collections.IEnumerator Event7(){yield return Move(13, Direction.Down);}
	
	//ワープのためのムーヴ専用メソッド
	System.Collections.IEnumerator Move(int point, Direction dir)
	{
		// The teleport happens while the screen is black, and the save comes only after the
		// fade-in, so the saved position is the new one.
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1, 0.5f);
		goku.SetTilePosition(point, dir);
		yield return Effect.FadeIn(0.5f, 0.5f);
		SaveData.Write(true);
	}
	
	//敵キャラゾーン1
	public System.Collections.IEnumerator Event21()
	{
		// The flag is set before the fight starts, so this zone triggers once per soldier, and
		// that soldier is not spawned on later entries.
		if(!stage19.enemy[1])
		{
			stage19.enemy[1] = true;
			Target = soldier01;
			yield return CommonEnemies();
		}
	}
	
	//敵キャラゾーン2
	public System.Collections.IEnumerator Event22()
	{
		if(!stage19.enemy[2])
		{
			stage19.enemy[2] = true;
			Target = soldier02;
			yield return CommonEnemies();
		}
	}
	
	//敵キャラゾーン3
	public System.Collections.IEnumerator Event23()
	{
		if(!stage19.enemy[3])
		{
			stage19.enemy[3] = true;
			Target = soldier03;
			yield return CommonEnemies();
		}
	}
	
	//敵キャラゾーン4
	public System.Collections.IEnumerator Event24()
	{
		if(!stage19.enemy[4])
		{
			stage19.enemy[4] = true;
			Target = soldier04;
			yield return CommonEnemies();
		}
	}
	
	//敵キャラゾーン5
	public System.Collections.IEnumerator Event25()
	{
		if(!stage19.enemy[5])
		{
			stage19.enemy[5] = true;
			Target = soldier05;
			yield return CommonEnemies();
		}
	}
	
	//敵キャラゾーン6
	public System.Collections.IEnumerator Event26()
	{
		if(!stage19.enemy[6])
		{
			stage19.enemy[6] = true;
			Target = soldier06;
			yield return CommonEnemies();
		}
	}
	
	//敵キャラ達の共通処理
	public System.Collections.IEnumerator CommonEnemies()
	{
		//ここから処理を制御
		//キャラが左向きで、かつゴクウの位置が敵キャラよりも左側にあるとき→正面衝突
		if(Target.Dir == Direction.Left && goku.TileX < Target.TileX) yield return SoldierHeadon();
		else if(Target.Dir == Direction.Left && goku.TileX >= Target.TileX) yield return SoldierSurprise();
		//ゴクウの位置が敵キャラよりも右側にあるとき正面衝突
		else if(Target.Dir == Direction.Right && goku.TileX > Target.TileX) yield return SoldierHeadon();
		else if(Target.Dir == Direction.Right && goku.TileX <= Target.TileX) yield return SoldierSurprise();
		
		// The branches above pick the fight: head-on when Goku is in front of the way the soldier
		// faces, surprise when Goku is level with it or behind. For a soldier facing left at X=10,
		// Goku at X=8 gives head-on, and X=10 or X=12 gives surprise. After either fight the
		// soldier flashes, is removed and the game saves.
		yield return Target.Flash(4);
		Target.RemoveSelf();
		SaveData.Write(true);
	}
	
	//正面衝突
	System.Collections.IEnumerator SoldierHeadon()
	{
		// Each soldier type has its own line and encounter. Head-on fights use the odd sboss ids
		// 01, 03 and 05, and SoldierSurprise uses 02, 04 and 06.
		if(Target.Data.characterName == CharacterName.Rr_soldier_usagi0)
		{
			yield return Dialogue("soldier0-0", Target.Data.characterName);
			yield return Encount("stage19_field01_sboss_01", "j_battle");
		}
		else if(Target.Data.characterName == CharacterName.Rr_soldier_tora0)
		{
			yield return Dialogue("soldier0-1", Target.Data.characterName);
			yield return Encount("stage19_field01_sboss_03", "j_battle");
		}
		else if(Target.Data.characterName == CharacterName.Rr_soldier_snow2)
		{
			yield return Dialogue("soldier0-2", Target.Data.characterName);
			yield return Encount("stage19_field01_sboss_05", "j_battle");
		}
		
		// Counted even when no type matched; SearchBox compares this count plus surprise_count
		// with sensui_count.
		stage19.headon_count++;
	}
	
	//不意打ち
	System.Collections.IEnumerator SoldierSurprise()
	{
		if(Target.Data.characterName == CharacterName.Rr_soldier_usagi0)
		{
			yield return Dialogue("soldier1-0", Target.Data.characterName);
			yield return Encount("stage19_field01_sboss_02", "j_battle");
		}
		else if(Target.Data.characterName == CharacterName.Rr_soldier_tora0)
		{
			yield return Dialogue("soldier1-1", Target.Data.characterName);
			yield return Encount("stage19_field01_sboss_04", "j_battle");
		}
		else if(Target.Data.characterName == CharacterName.Rr_soldier_snow2)
		{
			yield return Dialogue("soldier1-2", Target.Data.characterName);
			yield return Encount("stage19_field01_sboss_06", "j_battle");
		}
		
		// Same role as headon_count when SearchBox grants Sensui.
		stage19.surprise_count++;
	}
	
	//ランダムで誰に変身するか    兎45:虎35:雪20
	public CharacterName GetSoldierType()
	{
		// Below 45 gives Rr_soldier_usagi0, 45 to 79 gives Rr_soldier_tora0, and anything higher
		// gives Rr_soldier_snow2, which is the 45:35:20 split named above.
		int rand = Cydetec.Random.GetIntAbs(100);
		if (rand < 45) return CharacterName.Rr_soldier_usagi0;
		if (rand < 80) return CharacterName.Rr_soldier_tora0;
		return CharacterName.Rr_soldier_snow2;
	}
	
	//左向きか右向きか
	public Direction GetSoldierDirection()
	{
		int rand = Cydetec.Random.GetIntAbs(100);
		// Only Right or Left is ever returned, so CommonEnemies always gets a facing that its
		// branches cover.
		if (rand < 50) return Direction.Right;
		return Direction.Left;
	}
	
	//アイテムゾーン
	public System.Collections.IEnumerator Event30(){yield return SearchBox();}
	
	/// <summary>
	/// Event30 to Event60 all share SearchBox. Their numbers skip 46, 49, 51, 54 and 55, the same
	/// points CreateBox leaves out.
	/// </summary>
	public System.Collections.IEnumerator Event31(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event32(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event33(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event34(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event35(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event36(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event37(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event38(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event39(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event40(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event41(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event42(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event43(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event44(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event45(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event47(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event48(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event50(){yield return SearchBox();}

	public System.Collections.IEnumerator Event52(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event53(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event56(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event57(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event58(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event59(){yield return SearchBox();}
	
	public System.Collections.IEnumerator Event60(){yield return SearchBox();}
	
	public System.Collections.IEnumerator SearchBox()
	{
		// Goku walks to Target first. If he then stands more than one tile away by Manhattan
		// distance (dx 1 and dy 1 gives 2), the search stops and the box stays unsearched, so it
		// can be tried again.
		yield return goku.MoveTarget(Target, 0.2f);
		if(Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1) yield break;
		if(stage19.box[Target.EventIndex]) yield break;		//終わってたら放置
		// Rolled after the already-searched check, so an exhausted box makes no roll and
		// cannot bump sensui_count.
		int random = Cydetec.Random.GetIntAbs(100);
		
		//以下アイテム判定
		ItemName name = ItemName.None;
		
		//確率で、宝箱が煎酒になる
		if ((stage19.headon_count + stage19.surprise_count) - stage19.sensui_count > 0 && random > 80)	
		{
													// Sensui needs more fights fought than Sensui
													// already given, plus a roll above 80. With 2
													// head-on and 1 surprise fights and 2 Sensui given,
													// 3-2=1>0, so a roll of 85 gives Sensui. Without
													// that credit, such a roll goes down the list below
													// and ends as nothing.
													name = ItemName.Sensui;
													stage19.sensui_count++;
		}
		else if(random < 5)			name = ItemName.Hp_all_1;		//5
		else if(random < 15) 		name = ItemName.Hp_simple_1;	//10
		else if(random < 20) 		name = ItemName.Flashcapsule;	//5
		else if(random < 25) 		name = ItemName.Sleepcapsule;	//5
		else if(random < 30) 		name = ItemName.Groggycapsule;	//5
		else if(random < 35) 		name = ItemName.Grenade;		//5			
		else if(random < 45) 		surprise = true;				//10 残りは何もなし
	  
		
		// The item jingle plays as a non-looping BGM, and the earlier BGM is restored from LastBGM
		// once the dialogue closes.
		if(name != ItemName.None)
		{
			ItemBag.Add(name);
			SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
			yield return SystemDialogue("itemget", true, "%ITEM", ItemData.Get(name).DisplayName);
			yield return Wait(0.8f);
			CloseDialogue();
			SoundPlayer.PlayBGM(SoundPlayer.LastBGM);
			stage19.box[Target.EventIndex] = true;
		}
		//兵士出てくる
		else if(surprise)
		{
			// The ambush always uses encounter sboss_01, whatever soldier types were rolled on
			// entry.
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return Wait(0.5f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return Wait(0.5f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return Wait(0.5f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			yield return Wait(0.5f);
			yield return Dialogue("surprisebox", true);
			yield return Wait(0.5f);
			CloseDialogue();
			yield return Encount("stage19_field01_sboss_01", "j_battle");
			// Every outcome, whether item, ambush or nothing, marks the box, so each box gives
			// exactly one result and later searches stop at the box check.
			stage19.box[Target.EventIndex] = true;
			surprise = false;
		}
		//外れ
		else 
		{
			// An empty box still counts as searched.
			SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield return Dialogue("nothingbox", true);
			yield return Wait(0.5f);
			CloseDialogue();
			stage19.box[Target.EventIndex] = true;
		}
		
		SaveData.Write(true);
	}
	
	//箱つくる
	void CreateBox()
	{
		// Places an invisible marker at points 30 to 60 except 46, 49, 51, 54 and 55. Each
		// marker's event index equals its point, which is the number SearchBox uses through
		// Target.EventIndex to index stage19.box.
		for(int i = 30; i < 61; i++)
		{
			if(i != 46 && i != 49 && i != 51 && i != 54 && i != 55)
			{
				Character(CharacterName.Invisible, i, Direction.Left, i);
			}
		}
	}
	

	//それぞれの宝箱
	public System.Collections.IEnumerator Event61() 
	{	
		// Uses treasure id 14, the same id Event0 checks to show this chest as opened.
		yield return OpenTreasure(14, ItemName.Sensui);
	}
	
	public System.Collections.IEnumerator Event62() 
	{	
		yield return OpenTreasure(15, ItemName.Sensui);
	}
	
	//発明なんダンジョンへ
	public System.Collections.IEnumerator Event64() 
	{
		// The first visit after the invention scene plays the dialogue, sets inv2 and moves to
		// s19_field1 point 20. Later visits move there only when inv3 is set, and inv3 is only
		// read in this code. With neither condition true, the tile does nothing.
		if (stage19.inv1 && !stage19.inv2)
		{
			yield return Dialogue("inv1-0", goku, Face.ConfuseR);
			yield return Dialogue("inv1-1", CharacterName.Yamcha, Face.NormalR);
			yield return Dialogue("inv1-2", goku, Face.NormalR);
			stage19.inv2 = true;
			stage19.into = true;
			yield return Next("s19_field1", 20, Direction.Down);
		}
		if(stage19.inv3)
		{
			stage19.into = true;
			yield return Next("s19_field1", 20, Direction.Down);
		}
	}
}
