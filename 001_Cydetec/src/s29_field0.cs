/*
 * Drives the stage-29 castle field through two fights with Drum. Progress is tracked by the saved
 * flags stage29.init, stage29.drum and stage29.drum2, which are set in that order. Event0 places
 * the optional rock and two chests on every entry, then either plays the intro once or, after the
 * first fight, rebuilds the rematch. Event10 is triggered by characters spawned with value 10; it
 * runs the first boss battle and its long aftermath, and spawns the second Drum with value 11 for
 * Event11's rematch. The remaining events cross the pond, destroy or punch the rock, change field
 * and open chests 33 and 48.
 */
using Cydetec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s29_field0 : FieldScript {
	/// <summary>
	/// These character references are kept across events: Event0 or Event10 assigns them, and
	/// Event10 and Event11 read them.
	/// </summary>
	FieldCharacter ten;
	FieldCharacter piccolo;
	FieldCharacter drum;
	FieldCharacter drum2;

	// 宝箱
	FieldCharacter treasure29_0_end;
	FieldCharacter treasure29_2;

	public s29_field0(){
	}

	public IEnumerator Event0(){
		// Rock 0 gets event value 63, and DestroyRock(0, ...) in Event63 is what clears it.
		if(stage29.ExistsRock(0)){
			Character(CharacterName.Rock_black, 36, Direction.Down, 63);
		}

		// 宝箱
		treasure29_0_end = Character(CharacterName.Takarabako, 64, Direction.Down, 64);
		if(!global.ExistsTreasure(33)){
			treasure29_0_end.SetSpecialAnimation("open",1);
		}
		treasure29_2 = Character(CharacterName.Takarabako, 62, Direction.Down, 62);
		if(!global.ExistsTreasure(48)){
			treasure29_2.SetSpecialAnimation("open",1);
		}

		// The intro plays only until stage29.init is saved as true at its end.
		if(!stage29.init){
			// ドラムと初対戦
			SoundPlayer.PlayBGM("Sounds/bgm/b_castle");
			yield return Effect.FadeOut(0,0,0,1,0);
			yield return Wait(1);
			yield return Dialogue("narration0-0", false, false);
			yield return SetCameraPoint(5, 0.0f);
			// The hero is deactivated for the intro and only reactivated, at tile 7, inside
			// Event10.
			goku.Active = false;
			ten = Character(CharacterName.Tenshinhan, 2, Direction.Left, -1);
			piccolo = Character(CharacterName.Piccolo_young, 15, Direction.Right, 10);
			yield return Wait(1);
			yield return Effect.Eyecatch(4.1f);
			yield return Effect.FadeIn(0,0);
			yield return Wait(2);
			yield return Dialogue("ten1-0", ten, Face.NormalR, false, false);
			yield return Dialogue("piccolo1-0", piccolo, Face.NormalL, false, false);
			yield return Dialogue("ten1-1", ten, Face.NormalR, false, false);
			yield return Dialogue("piccolo1-1", piccolo, Face.NormalL, false, false);
			yield return Dialogue("ten1-2", ten, Face.NormalR, false, false);
			yield return Dialogue("piccolo1-2", piccolo, Face.NormalL, false, false);
			yield return Dialogue("ten1-3", ten, Face.NormalR, false, false);
			yield return Dialogue("piccolo1-3", piccolo, Face.NormalL, false, false);
			
			drum = Character(CharacterName.Doramu, 6, Direction.Right, 10);
			SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return drum.Flash(4);
			drum.ColorA = 1;
			yield return Wait(0.5f);
			yield return Wait(0.5f);
			yield return Dialogue("piccolo1-4", piccolo, Face.NormalL, false, false);
			yield return Dialogue("ten1-4", ten, Face.AngryR, false, false);
			yield return Dialogue("narration1-0", false, false);
			stage29.init = true;
			SaveData.Write(true);
		}else if(stage29.drum && !stage29.drum2){
			// Entered again after the first Drum scene: the rematch is placed again.
			ten = Character(CharacterName.Tenshinhan, 2, Direction.Left, -1);
			ten.RemoveSelf();
			drum = Character(CharacterName.Doramu, 2, Direction.Left, 10);
			drum2 = Character(CharacterName.Doramu, 14, Direction.Left, 11);
		}
	}

	public IEnumerator Event10(){
		// Guarded by stage29.drum so the first battle and its cutscene happen once. After that,
		// value-10 triggers such as the re-entry Drum do nothing.
		if(!stage29.drum){
			yield return Encount("stage29_boss_01_doramu","j_boss", true);
			yield return WaitScreenFade();
			yield return Dialogue("drum1-1", drum, Face.NormalR, false, false);
			yield return Dialogue("ten1-5", ten, Face.NormalL, false, false);
			yield return Effect.FadeOut(0,0,0,1,1);
			goku.Active = true;
			goku.SetTilePosition(7, Direction.Left);
			goku.SetSpecialAnimation("taore_left", 0);
			goku.Shadow = false;
			FieldCharacter yajirobe = Character(CharacterName.Yajirobe, 8, Direction.Right, -1);
			FieldCharacter karin = Character(CharacterName.Karin, 9, Direction.Right, -1);
			yield return SetCameraPoint(10, 0.0f);
			yield return Effect.FadeIn(2f,0.5f);
			yield return Wait(0.5f);
			yield return Dialogue("yajirobe2-0", yajirobe, Face.NormalL, false, false);
			SoundPlayer.PlaySE("Sounds/se/s_blast");
			yield return Effect.Flash(1,1,1,0.1f,2);
			FieldCharacter oozaru = Character(CharacterName.Oozaru, goku.TileX, goku.TileY, Direction.Left, -1);
			oozaru.ColorA = 0;
			yield return oozaru.Flash(1);
			yield return Dialogue("goku2-0", goku, Face.AngryR, false, false);
			yield return Dialogue("karin2-0", karin, Face.NormalL, false, false);
			// The bonus of +200 base HP, +20 points and the Master strong-point type is granted
			// only once, because global.chousinsui stays set afterwards.
			if(!global.chousinsui){
				SoundPlayer.PlaySE("Sounds/se/s_notice");
				yield return Dialogue("narration2-0", false, false);
				Party.Get(StatusName.Goku).Base.Hp += 200;
				Party.Get(StatusName.Goku).Point += 20;
				Party.Get(StatusName.Goku).StrongPointType = StrongPointType.Master;
				global.chousinsui = true;
			}
			yield return Effect.FadeOut(0,0,0,1,1);
			// ten lies one tile right of and one tile below Drum.
			ten.SetTilePosition(drum.TileX+1, drum.TileY+1, Direction.Right);
			ten.SetSpecialAnimation("taore_left", 0);
			ten.Shadow = false;
			piccolo.SetTilePosition(11, Direction.Left);
			yield return SetCameraPoint(5, 0.0f);
			yield return Effect.FadeIn(2f,0.5f);
			yield return Wait(0.5f);
			yield return Dialogue("ten3-0", ten, Face.DownL, false, false);
			yield return Dialogue("piccolo3-0", piccolo, Face.NormalR, false, false);
			yield return Dialogue("drum3-0", drum, Face.NormalL, false, false);
			yield return Wait(0.5f);
			piccolo.Shadow = false;
			var smoke = Character(CharacterName.Kemuri, 11, Direction.Down, -1);
			SoundPlayer.PlaySE("Sounds/se/s_wind");
			// Piccolo leaves 3 tiles right and 6 up in 0.3 s while the smoke at point 11 covers
			// his start. Both are then removed.
			yield return piccolo.PositionMove(piccolo.TileX+3, piccolo.TileY-6, 0.3f, Easing.Linear);
			yield return Wait(0.5f);
			smoke.RemoveSelf();
			yield return SetCameraPoint(6, 0.3f);
			piccolo.RemoveSelf();
			yield return Dialogue("drum3-1", drum, Face.NormalL, false, false);
			yield return Dialogue("ten3-1", ten, Face.DownR, false, false);
			goku.SetTilePosition(12, Direction.Right);
			goku.Shadow = true;
			goku.SetSpecialAnimation("kick_right", 0);
			yield return goku.PositionMove(6, 0.3f, Easing.Linear);
			goku.Dir = Direction.Right;
			SoundPlayer.PlaySE("Sounds/se/s_boxing");
			// The flash is not waited on, so it plays while Drum is knocked back to point 2.
			Parallel(Effect.Flash(1,1,1,0.2f,2));
			yield return drum.PositionMove(2, 0.3f, Easing.OutExpo);
			yield return Wait(0.5f);
			drum.Dir = Direction.Left;
			yield return Wait(0.5f);
			yield return Dialogue("drum3-2", drum, Face.NormalR, false, false);
			yield return Dialogue("ten3-2", ten, Face.NormalL, false, false);
			yield return Dialogue("goku3-0", goku, Face.NormalL, false, false);
			yield return Effect.FadeOut(0,0,0,1,0.5f);
			yield return SetCamera(goku, 0.0f);
			ten.RemoveSelf();
			goku.SetTilePosition(13, Direction.Right);
			// The second Drum at point 14 carries value 11 for Event11. Event0 rebuilds the same
			// one on re-entry until stage29.drum2 is set.
			drum2 = Character(CharacterName.Doramu, 14, Direction.Left, 11);
			yield return Effect.FadeIn(0.5f,0.5f);
			stage29.drum = true;
			SaveData.Write(true);
		}
	}

	// ドラム
	public IEnumerator Event11(){
		if(stage29.drum && !stage29.drum2){
			yield return Wait(0.5f);
			yield return Dialogue("drum4-0", drum, Face.NormalL, false, false);
			yield return Encount("stage29_boss_02_doramu","j_boss", true);
			yield return drum2.Flash(4);
			drum2.RemoveSelf();
			drum2 = null;
			// ドラムを倒すとアチーブメントゲット
			if(Party.ActiveCount == 1 && !global.adventure[40]){
				global.adventure[40] = true;
				global.num_adventure++;
				Achievement.Unlock(global.num_adventure, "goku");
			}
			yield return Dialogue("ten4-0", ten, Face.NormalL, false, false);
			stage29.drum2 = true;
			SaveData.Write(true);
		}
	}

	// 奥へ進む
	public IEnumerator Event2(){
		yield return Next("s29_field1", 1, Direction.None);
	}

	// 池を渡る
	public IEnumerator Event30(){
		yield return Move(30, Direction.Up);
	}
	public IEnumerator Event31(){
		yield return Move(31, Direction.Up);
	}
	public IEnumerator Event32(){
		yield return Move(32, Direction.Up);
	}

	// 逆側へ
	public IEnumerator Event33(){
		yield return Move(33, Direction.Down);
	}
	public IEnumerator Event34(){
		yield return Move(34, Direction.Down);
	}
	public IEnumerator Event35(){
		yield return Move(35, Direction.Down);
	}

	/// <summary>
	/// Shared by Events 30–35. The teleport to the point happens while the screen is black, then
	/// progress is saved. Events 30–32 leave the hero facing up; 33–35 leave him facing down.
	/// </summary>
	IEnumerator Move(int point, Direction dir){
		yield return Effect.FadeOut(0,0,0,1,0.5f);
		goku.SetTilePosition(point, dir);
		yield return Effect.FadeIn(0.5f,0.5f);
		SaveData.Write(true);
	}

	// 岩を壊す
	public IEnumerator Event63(){
		// With global.endcontents set, the rock is destroyed. Otherwise the hero only punches it
		// and comments.
		if(global.endcontents){
			yield return DestroyRock(0, Direction.None);
		}else{
			// The approach is limited to left and right, and the check below needs the same row
			// and at most one tile across.
			yield return goku.MoveTarget(Target, 0.2f, 3, Direction.Left, Direction.Right);
			if(Mathf.Abs(goku.TileX - Target.TileX) > 1 || goku.TileY != Target.TileY) yield break;
			yield return Wait(0.1f);
			SoundPlayer.PlaySE("Sounds/se/s_snpower");
			// The punch side follows whichever way the hero faces after MoveTarget.
			goku.SetSpecialAnimation(goku.Dir == Direction.Left ? "punch_left" : "punch_right", 1);
			yield return Wait(0.3f);
			goku.Dir = goku.Dir;
			yield return Wait(0.5f);
			yield return Dialogue("goku20-0", goku, Face.ConfuseL, false, false);
		}
	}

	// 宝箱
	public IEnumerator Event64(){
		yield return OpenTreasure(33, ItemName.Summon_piccolo_young);
	}

	public IEnumerator Event62(){
		yield return OpenTreasure(48, ItemName.Restraintring);
	}
}
