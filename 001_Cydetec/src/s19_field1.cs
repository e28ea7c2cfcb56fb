/*
 * Scripts one field map. On arrival it places a treasure chest, spawns a soldier of random type
 * and facing for each stage19.enemy slot from 7 to 12 that is still false, plays at most one of
 * two one-time scenes, and then saves. The other numbered Event coroutines each handle one spot:
 * warp points that share the Move helper, a one-time two-character scene, a return link to
 * s19_field0, the chest, six soldier encounters and the goal. A soldier event stores its character
 * in Target and calls CommonEnemies, which chooses a head-on or surprise fight from the soldier's
 * facing and goku's column and raises headon_count or surprise_count. At the goal, Event13 uses
 * the sum of those two counters to pick the closing battle and reward, then clears the stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s19_field1 : FieldScript {
    //キャラクター
    private FieldCharacter soldier07;
    private FieldCharacter soldier08;
    private FieldCharacter soldier09;
    private FieldCharacter soldier10;
    private FieldCharacter soldier11;
    private FieldCharacter soldier12;
    /// <summary>
    /// The chest is always spawned at point 40, whether or not it has been opened.
    /// </summary>
    private FieldCharacter treasure19_2;

    //村に到着したら呼ばれる
    public IEnumerator Event0() {
        //キャラクターの配置
        treasure19_2 = Character(CharacterName.Takarabako, 40, Direction.Down, 40);
        // When ExistsTreasure(41) is false, the chest is drawn already open. The id 41 is the same
        // one Event40 passes to OpenTreasure.
        if (!global.ExistsTreasure(41)) {
            treasure19_2.SetSpecialAnimation("open", 1);
        }
        //戦闘勝利したキャラクターは画面から消える
        if (!stage19.enemy[7]) {soldier07 = Character(GetSoldierType(), 27, GetSoldierDirection(), -1);}
        // Type and facing are rolled again on every arrival, so a soldier that has not been beaten
        // can look different after the map is entered again. A slot that is set stays empty.
        if (!stage19.enemy[8]) {soldier08 = Character(GetSoldierType(), 28, GetSoldierDirection(), -1);}
        if (!stage19.enemy[9]) {soldier09 = Character(GetSoldierType(), 29, GetSoldierDirection(), -1);}
        if (!stage19.enemy[10]) {soldier10 = Character(GetSoldierType(), 30, GetSoldierDirection(), -1);}
        if (!stage19.enemy[11]) {soldier11 = Character(GetSoldierType(), 31, GetSoldierDirection(), -1);}
        if (!stage19.enemy[12]) {soldier12 = Character(GetSoldierType(), 32, GetSoldierDirection(), -1);}
        //亀仙人の畑1回目の会話
        if (stage19.inv2 && !stage19.inv3) {
            // This scene plays only while inv2 is set and inv3 is not. Setting inv3 at the end
            // stops it from repeating and lets Event20 work.
            yield return Dialogue("inv2-0", goku, Face.NormalL);
            yield return Wait(1f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
            yield return Wait(1f);
            yield return Dialogue("inv2-1", CharacterName.Bulma, Face.NormalL);
            yield return Dialogue("inv2-2", CharacterName.Yamcha, Face.NormalL);
            yield return Dialogue("inv2-3", goku, Face.NormalL);
            stage19.inv3 = true;
            // invention_event[8] makes sure the counter goes up only once. Unlock receives the new
            // total together with the "invention_event" key.
            if (!global.invention_event[8]) {
                global.invention_event[8] = true;
                global.num_invention_event++;
                Achievement.Unlock(global.num_invention_event, "invention_event");
            }
        }
        //亀仙人の畑
        else if (InventionBag.Get("32").Count == 0 && !stage19.arrival) {
            // This branch is reached only when the first scene did not run. It then needs the "32"
            // bag to be empty and arrival to be unset, and setting arrival makes it play once.
            yield return Dialogue("arrival0-0", CharacterName.Kamesennin, Face.NormalL);
            stage19.arrival = true;
        }
        // The save runs on every arrival, after placement and whichever scene was played.
        SaveData.Write(true);
    }

    //村から出たら呼ばれる
    public IEnumerator Event1() {
        // into is cleared before the map change to point 14 of s19_field0, facing None.
        stage19.into = false;
        yield return Next("s19_field0",14,Direction.None);
    }

    //移動先❶
    public IEnumerator Event2() {
        // Event2 to Event11 warp to points 2 to 11 of the same number. Even points face Right and
        // odd points face Left.
        yield return Move(2, Direction.Right);
    }

    //移動先❷
    public IEnumerator Event3() {
        yield return Move(3, Direction.Left);
    }

    //移動先❸
    public IEnumerator Event4() {
        yield return Move(4, Direction.Right);
    }

    //移動先❹
    public IEnumerator Event5() {
        yield return Move(5, Direction.Left);
    }

    //移動先❺
    public IEnumerator Event6() {
        yield return Move(6, Direction.Right);
    }

    //移動先❻
    public IEnumerator Event7() {
        yield return Move(7, Direction.Left);
    }

    //移動先❼
    public IEnumerator Event8() {
        yield return Move(8, Direction.Right);
    }

    //移動先❽
    public IEnumerator Event9() {
        yield return Move(9, Direction.Left);
    }

    //移動先❾
    public IEnumerator Event10() {
        yield return Move(10, Direction.Right);
    }

    //移動先❿
    public IEnumerator Event11() {
        yield return Move(11, Direction.Left);
    }

    //赤と黒の会話
    public IEnumerator Event12() {
        //デフォ会話
       if (!stage19.blackandred && stage19.headon_count + stage19.surprise_count < 6) {
            // The long version plays while fewer than 6 soldier fights have been counted. At 6 or
            // more, the shorter else-if version plays instead. Both set blackandred, so only one
            // of them ever runs.
            yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
            // The camera moves to point 19 and the pair is spawned at points 17 and 18 while the
            // screen is black, so the player never sees them appear.
            yield return SetCameraPoint(19, 0f);
            FieldCharacter red = Character(CharacterName.Rr_red, 17, Direction.Right);
            FieldCharacter black = Character(CharacterName.Rr_black, 18, Direction.Left);
            black.SetSpecialAnimation("tatu", 0);
            yield return Effect.FadeIn(0.5f,0.5f);
            yield return Dialogue("black0-0", black, Face.NormalR);
            yield return Dialogue("red0-0", red, Face.NormalL);
            yield return Dialogue("black0-1", black, Face.NormalR);
            yield return Dialogue("red0-1", red, Face.NormalL);
            // Fading out before moving the camera back and calling RemoveSelf hides the removal.
            // The pair exists only for this scene.
            yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
            yield return SetCamera(goku, 0f);
            red.RemoveSelf();
            black.RemoveSelf();
            yield return Effect.FadeIn(0.5f,0.5f);
            stage19.blackandred = true;
            SaveData.Write(true);
        }
        //イベント会話
        else if (!stage19.blackandred) {
            yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
            yield return SetCameraPoint(19, 0f);
            FieldCharacter red = Character(CharacterName.Rr_red, 17, Direction.Right);
            FieldCharacter black = Character(CharacterName.Rr_black, 18, Direction.Left);
            black.SetSpecialAnimation("tatu", 0);
            yield return Effect.FadeIn(0.5f,0.5f);
            yield return Dialogue("black1-0", black, Face.NormalR);
            yield return Dialogue("red1-0", red, Face.NormalL);
            yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
            yield return SetCamera(goku, 0f);
            red.RemoveSelf();
            black.RemoveSelf();
            yield return Effect.FadeIn(0.5f,0.5f);
            stage19.blackandred = true;
            SaveData.Write(true);
        }
    }

    //ゴール
    public IEnumerator Event13() {
        //報酬処理
        //機械兵撃破率0％
        if (stage19.headon_count + stage19.surprise_count == 0 && !global.battle19_4) {
            // The sum of the counters chooses the band: 0, then 1–3, then 4–6, then 7 or more. In
            // each band a battle19_N flag separates the first reward from the repeat reward. For
            // sum 0, the first clear gives 10 GrowPoint and the repeat gives 3 Bigbomb.
            yield return Dialogue("series4-0", CharacterName.Bulma, Face.ConfuseL);
            yield return Dialogue("series4-1", CharacterName.Rr_soldier_hito0, Face.None);
            yield return Encount("stage19_field01_sboss_10", "j_battle", true);
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return Dialogue("itemget4-0");
            global.battle19_4 = true;
            Party.GrowPoint += 10;
        }
        else if (stage19.headon_count + stage19.surprise_count == 0 && global.battle19_4) {
            yield return Dialogue("series4-0", CharacterName.Bulma, Face.ConfuseL);
            yield return Dialogue("series4-1", CharacterName.Rr_soldier_hito0, Face.None);
            yield return Encount("stage19_field01_sboss_10", "j_battle", true);
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return Dialogue("itemget4-1");
            // This is the repeat reward for band 0. battle19_4 is not set again here.
            for (int i = 0; i < 3; i++) {ItemBag.Add(ItemName.Bigbomb);}
        }
        //機械兵撃破率1～50％
        else if (stage19.headon_count + stage19.surprise_count < 4 && !global.battle19_3) {
            // Example: with headon_count 2 and surprise_count 1 the sum is 3, so this branch runs.
            // It gives 9 Bomb the first time and sets battle19_3, and 4 Bomb on later clears.
            yield return Dialogue("series3-0", CharacterName.Rr_soldier_hito0, Face.None);
            yield return Dialogue("series3-1", CharacterName.Yamcha, Face.AngryL);
            yield return Encount("stage19_field01_sboss_09", "j_battle", true);
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return Dialogue("itemget3-0");
            for (int i = 0; i < 9; i++) {ItemBag.Add(ItemName.Bomb);}
            global.battle19_3 = true;
        }
        else if (stage19.headon_count + stage19.surprise_count < 4 && global.battle19_3) {
            yield return Dialogue("series3-0", CharacterName.Rr_soldier_hito0, Face.None);
            yield return Dialogue("series3-1", CharacterName.Yamcha, Face.AngryL);
            yield return Encount("stage19_field01_sboss_09", "j_battle", true);
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return Dialogue("itemget3-1");
            for (int i = 0; i < 4; i++) {ItemBag.Add(ItemName.Bomb);}
        }
        //機械兵撃破率51～85％
        else if (stage19.headon_count + stage19.surprise_count < 7 && !global.battle19_2) {
            // A sum of 4 to 6 lands here, because the < 4 branches above have already taken 1–3.
            // It gives 9 Grenade the first time and 4 after that.
            yield return Dialogue("series2-0", CharacterName.Rr_soldier_hito0, Face.None);
            yield return Dialogue("series2-1", CharacterName.Kuririn, Face.LaughL);
            yield return Encount("stage19_field01_sboss_08", "j_battle", true);
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return Dialogue("itemget2-0");
            for (int i = 0; i < 9; i++) {ItemBag.Add(ItemName.Grenade);}
            global.battle19_2 = true;
        }
        else if (stage19.headon_count + stage19.surprise_count < 7 && global.battle19_2) {
            yield return Dialogue("series2-0", CharacterName.Rr_soldier_hito0, Face.None);
            yield return Dialogue("series2-1", CharacterName.Kuririn, Face.LaughL);
            yield return Encount("stage19_field01_sboss_08", "j_battle", true);
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return Dialogue("itemget2-1");
            for (int i = 0; i < 4; i++) {ItemBag.Add(ItemName.Grenade);}
        }
        //機械兵撃破率86～99％
        else if (!global.battle19_1) {
            // This branch is reached only when the sum is 7 or more. It gives 5 Grenade the first
            // time and sets battle19_1.
            yield return Dialogue("series1-0", CharacterName.Rr_soldier_hito0, Face.None);
            yield return Dialogue("series1-1", CharacterName.Kamesennin, Face.NormalL);
            yield return Encount("stage19_field01_sboss_07", "j_battle", true);
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return Dialogue("itemget1-0");
            for (int i = 0; i < 5; i++) {ItemBag.Add(ItemName.Grenade);}
            global.battle19_1 = true;
        }
        else if (global.battle19_1) {
            yield return Dialogue("series1-0", CharacterName.Rr_soldier_hito0, Face.None);
            yield return Dialogue("series1-1", CharacterName.Kamesennin, Face.NormalL);
            yield return Encount("stage19_field01_sboss_07", "j_battle", true);
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return Dialogue("itemget1-1");
            for (int i = 0; i < 3; i++) {ItemBag.Add(ItemName.Grenade);}
        }
        // The camera is pointed back at goku's current tile after the battle and reward.
        yield return SetCamera(goku.TileX, goku.TileY, 0f);
        //クリア条件
        //孫悟空だけで戦って泣かされる
        //ゴクーのりょこう
        if (Party.ActiveCount == 1 && !global.adventure[22]) {
            global.adventure[22] = true;
            global.num_adventure++;
            Achievement.Unlock(global.num_adventure, "goku");
        }
        yield return Dialogue("goku1-0", goku, Face.NormalL);
        // goku walks 8 tiles toward lower TileY before the fade, narration and stage clear.
        yield return goku.Move(goku.TileX, goku.TileY - 8, 0.2f);
        yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
        yield return Wait(0.5f);
        yield return Dialogue("narration1-0");
        yield return ClearStage();
    }

    //各地点への移動
    private IEnumerator Move(int point, Direction dir) {
        // The move is done inside a black fade so the jump is hidden. The save afterward stores
        // the new position.
        yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
        goku.SetTilePosition(point, dir);
        yield return Effect.FadeIn(0.5f,0.5f);
        SaveData.Write(true);
    }

    //イベント会話
    public IEnumerator Event20() {
        // Before inv3 is set this event does nothing. After that it clears into and goes to point
        // 64 of s19_field0, facing Right.
        if (stage19.inv3) {
            stage19.into = false;
            yield return Next("s19_field0", 64, Direction.Right);
        }
    }

    //機械兵27（ランダム）
    public IEnumerator Event27() {
        // The slot is set to true before the fight, so triggering it again does nothing. The save
        // at the end of CommonEnemies stores it, and Event0 will not spawn this soldier again.
        if (!stage19.enemy[7]) {
            stage19.enemy[7] = true;
            Target = soldier07;
            yield return CommonEnemies();
        }
    }

    //機械兵28（ランダム）
    public IEnumerator Event28() {
        if (!stage19.enemy[8]) {
            stage19.enemy[8] = true;
            Target = soldier08;
            yield return CommonEnemies();
        }
    }

    //機械兵29（ランダム）
    public IEnumerator Event29() {
        if (!stage19.enemy[9]) {
            stage19.enemy[9] = true;
            Target = soldier09;
            yield return CommonEnemies();
        }
    }

    //機械兵30（ランダム）
    public IEnumerator Event30() {
        if (!stage19.enemy[10]) {
            stage19.enemy[10] = true;
            Target = soldier10;
            yield return CommonEnemies();
        }
    }

    //機械兵31（ランダム）
    public IEnumerator Event31() {
        if (!stage19.enemy[11]) {
            stage19.enemy[11] = true;
            Target = soldier11;
            yield return CommonEnemies();
        }
    }

    //機械兵32（ランダム）
    public IEnumerator Event32() {
        if (!stage19.enemy[12]) {
            stage19.enemy[12] = true;
            Target = soldier12;
            yield return CommonEnemies();
        }
    }

    //機械兵の共通処理（ランダム）
    public IEnumerator CommonEnemies() {
        // The fight is head-on when goku stands on the side the soldier faces. Otherwise it is a
        // surprise, and the same column counts as a surprise. Example: a soldier at X 10 facing
        // Right gives head-on for goku at X 12, and surprise for goku at X 10 or X 8.
        if (Target.Dir == Direction.Left && goku.TileX  < Target.TileX) {yield return SoldierHeadon();}
        else if (Target.Dir == Direction.Left && goku.TileX  >= Target.TileX) {yield return SoldierSurprise();}
        else if (Target.Dir == Direction.Right && goku.TileX > Target.TileX) {yield return SoldierHeadon();}
        else if (Target.Dir == Direction.Right && goku.TileX <= Target.TileX) {yield return SoldierSurprise();}
        // After the fight, whichever kind it was, the soldier flashes and is removed. The save
        // then stores both the slot flag and the raised counter.
        yield return Target.Flash(4);
        Target.RemoveSelf();
        SaveData.Write(true);
    }
    //兵隊正面遭遇
    private IEnumerator SoldierHeadon() {
        // Each of the three types has its own line and battle. Head-on uses sboss_01, 03 and 05,
        // and surprise uses 02, 04 and 06. The counter goes up after the if-chain even when the
        // type matches none of the three.
        if (Target.Data.characterName == CharacterName.Rr_soldier_usagi0) {
            yield return Dialogue("soldier0-0", Target.Data.characterName, Face.None);
            yield return Encount("stage19_field01_sboss_01", "j_battle", false);
        }
        else if (Target.Data.characterName == CharacterName.Rr_soldier_tora0) {
            yield return Dialogue("soldier0-1", Target.Data.characterName, Face.None);
            yield return Encount("stage19_field01_sboss_03", "j_battle", false);
        }
        else if (Target.Data.characterName == CharacterName.Rr_soldier_snow2) {
            yield return Dialogue("soldier0-2", Target.Data.characterName, Face.None);
            yield return Encount("stage19_field01_sboss_05", "j_battle", false);
        }
        stage19.headon_count++;
    }
    //兵隊奇襲
    private IEnumerator SoldierSurprise() {
        if (Target.Data.characterName == CharacterName.Rr_soldier_usagi0) {
            yield return Dialogue("soldier1-0", Target.Data.characterName, Face.None);
            yield return Encount("stage19_field01_sboss_02", "j_battle", false);
        }
        else if (Target.Data.characterName == CharacterName.Rr_soldier_tora0) {
            yield return Dialogue("soldier1-1", Target.Data.characterName, Face.None);
            yield return Encount("stage19_field01_sboss_04", "j_battle", false);
        }
        else if (Target.Data.characterName == CharacterName.Rr_soldier_snow2) {
            yield return Dialogue("soldier1-2", Target.Data.characterName, Face.None);
            yield return Encount("stage19_field01_sboss_06", "j_battle", false);
        }
        stage19.surprise_count++;
    }

    //兵隊を3種類排出
    public CharacterName GetSoldierType() {
        // Values below 45 give usagi0, 45 to 79 give tora0, and 80 or more give snow2. The
        // thresholds match the 45/35/20 split written beside them.
        int random = Cydetec.Random.GetIntAbs(100);
        if (random < 45) {          //45%
            return CharacterName.Rr_soldier_usagi0;
        }
        else if (random < 80) {     //35%
            return CharacterName.Rr_soldier_tora0;
        }
        else {                      //20%
            return CharacterName.Rr_soldier_snow2;
        }
    }

    //兵隊の向きを排出
    public Direction GetSoldierDirection() {
        // Values below 50 give Right and all others give Left, so CommonEnemies always gets a
        // direction it handles.
        int random = Cydetec.Random.GetIntAbs(100);
        if (random < 50) {
            return Direction.Right;     //50%
        }
        else {
            return Direction.Left;      //50%
        }
    }

    //宝箱
    public IEnumerator Event40() {
        // Chest id 41 must match the id Event0 checks, or the chest's open look and its contents
        // would not line up after a reload.
        yield return OpenTreasure(41, ItemName.Sleepring);
    }
}
