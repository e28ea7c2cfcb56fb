/*
 * Runs a stage-28 field where the hero, found collapsed, has to eat enough before he can leave.
 * Event0 plays the opening scene and then spawns seven food characters: the tyrannosaur and two
 * saber tigers carry event value 32, and the four mushrooms carry 33, matching Event32 and
 * Event33. Each handler walks the hero to the target, removes it, raises hungry_point and calls
 * AfterMeals, which leaves for s28_field0 once six have been eaten. Event40 opens chest 23.
 */
using Cydetec;
using System.Collections;
using UnityEngine;

public class s28_field1 : FieldScript {
	// ごはんをあげたポイント
	int hungry_point;
	FieldCharacter treasure28_0;

	public s28_field1(){
	}

	public IEnumerator Event0(){
		SoundPlayer.PlayBGM("Sounds/bgm/b_field");
		yield return Effect.FadeOut(0,0,0,1,0);
		yield return Wait(1);
		
		// 宝箱
		treasure28_0 = Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		// Chest 23 is the same index Event40 passes to OpenTreasure. Once that treasure no longer
		// exists, the chest is drawn open on entry.
		if(!global.ExistsTreasure(23)){
			treasure28_0.SetSpecialAnimation("open",1);
		}
		
		// 主人公倒れた状態
		
		goku.SetSpecialAnimation("taore_right", 0);
		// Shadow is off while the hero lies in the fallen pose and turns back on when the pose
		// changes to the weakened one.
		goku.Shadow = false;
		FieldCharacter yajirobe = Character(CharacterName.Yajirobe, 2, Direction.Left, -1);
		yield return SetCameraPoint(3, 0.0f);
		yield return Dialogue("narration0-0", false, false);
		yield return Effect.FadeIn(0.5f,0.5f);
		yield return Wait(0.5f);
		yield return Dialogue("goku1-0", goku, Face.DownL, false, false);
		yield return Dialogue("yajirobe1-0", yajirobe, Face.NormalR, false, false);
		yield return Wait(0.5f);
		yield return Effect.FadeOut(0,0,0,1,0.5f);
		goku.SetSpecialAnimation("yowari_right", 0);
		goku.Shadow = true;
		yield return Effect.FadeIn(0.5f,0.5f);
		yield return Wait(0.5f);
		yield return Dialogue("yajirobe1-1", yajirobe, Face.NormalR, false, false);
		yield return Dialogue("goku1-1", goku, Face.DownL, false, false);
		yield return Dialogue("yajirobe1-2", yajirobe, Face.NormalR, false, false);
		yield return Dialogue("goku1-2", goku, Face.DownL, false, false);
		yield return Dialogue("yajirobe1-3", yajirobe, Face.NormalR, false, false);
		yield return Wait(0.5f);
		yield return Effect.FadeOut(0,0,0,1,0.5f);
		goku.Dir = Direction.Down;
		// Yajirobe's removal and the spawning of the food all happen behind the black fade, so the
		// player only sees the final layout.
		yajirobe.RemoveSelf();
		Character(CharacterName.Tyrannosaur, 4, Direction.Down, 32);
		Character(CharacterName.Saaberutaiga, 5, Direction.Down, 32);
		Character(CharacterName.Saaberutaiga, 6, Direction.Down, 32);
		Character(CharacterName.Kinoko0, 7, Direction.Down, 33);
		Character(CharacterName.Kinoko0, 8, Direction.Down, 33);
		Character(CharacterName.Kinoko0, 9, Direction.Down, 33);
		Character(CharacterName.Kinoko0, 10, Direction.Down, 33);
		yield return SetCamera(goku, 0.0f);
		yield return Effect.FadeIn(0.5f,0.5f);
		SaveData.Write(true);
		
	}

	// ティラノサウルス
	public IEnumerator Event32(){
		yield return goku.MoveTarget(Target, 0.2f, 3);
		// Ends the event with no fight or meal unless the hero finished within one tile by
		// Manhattan distance. For example, hero (3,5) and target (4,6) give 2, so the event stops
		// here.
		if(Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1) yield break;
		// Event32 serves both species: the tyrannosaur gets its own encounter, and the saber
		// tigers reuse the stage-26 encounter.
		if(Target.Data.characterName == CharacterName.Tyrannosaur){
			yield return Encount("stage28_field01_sboss_01","j_battle", true);
		}else{
			yield return Encount("stage26_field01_sboss_01","j_battle", true);
		}
		yield return Target.Flash(4);
		Target.RemoveSelf();
		yield return Dialogue("goku3-0", goku, Face.NormalL, false, false);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Dialogue("goku2-0", goku, Face.NormalL, false, false);
		hungry_point++;
		yield return AfterMeals();
		SaveData.Write(true);
	}

	// きのこ
	public IEnumerator Event33(){
		yield return goku.MoveTarget(Target, 0.2f, 3);
		if(Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1) yield break;
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Dialogue("goku2-0", goku, Face.NormalL, false, false);
		yield return Target.Flash(1);
		Target.RemoveSelf();
		hungry_point++;
		yield return AfterMeals();
		SaveData.Write(true);
	}

	//ごはんをあげた後回避
	public IEnumerator AfterMeals(){
		// After the sixth meal hungry_point is 6, and the hero moves to point 1 of s28_field0
		// facing left. Earlier meals only play goku4-0.
		if(hungry_point >= 6){
			yield return Dialogue("goku5-0", goku, Face.NormalL, false, false);
			yield return Next("s28_field0", 1, Direction.Left);
		}else{
			yield return Dialogue("goku4-0", goku, Face.NormalL, false, false);
		}
	}

	// 宝箱
	public IEnumerator Event40(){
		yield return OpenTreasure(23, ItemName.Rocketlauncher1);
	}
}
