/*
 * Scripts the cutscenes of one field as Unity coroutines that the FieldScript base runs step by
 * step, each `yield return` waiting for a fade, dialogue, move or battle to finish. Event0 plays
 * the opening sequence, Event1 picks one of two boss sequences from the stage11.fight flag, and
 * Event30 opens treasure 38. The fields player0 and player1 hold the current left and right
 * actors; SetCharacter swaps them, and the sequences read them right after. anno is created only
 * in Event0, and Fight1 and Fight2 both pass it to Dialogue. Story events save the party and cut
 * it to StatusName.Goku, then restore it with LoadParty at the end. Fight1 sets stage11.fight to
 * true before saving, so the next Event1 runs Fight2, which ends the stage through ClearStage.
 */
using System.Collections.Generic;
using Cydetec;
using UnityEngine;
using System.Collections;

/// <summary>
/// Per-field event script; its public IEnumerator methods are the entry points, while SetCharacter
/// is a private helper that all three story sequences use to change the actors on stage.
/// </summary>
public class s11_field0 : FieldScript {
    #region *** フィールド変数 ***
    /// <summary>
    /// player0 and player1 change only through SetCharacter or by direct null assignment.
    /// SetCharacter's null checks then decide whether the old actor gets RemoveSelf called on it.
    /// </summary>
    private FieldCharacter player0; // 左側に表示するキャラ
    private FieldCharacter player1; // 右側に表示するキャラ
    /// <summary>
    /// Assigned only in Event0 and never removed in this script, so the dialogue lines in Fight1
    /// and Fight2 that name it use the character Event0 created on this instance.
    /// </summary>
    private FieldCharacter anno; // アナウンスキャラ
    /// <summary>
    /// Chest actor placed at index 30 by Event0; only its "open" animation state is changed
    /// afterwards.
    /// </summary>
    private FieldCharacter treasure11_0;
    #endregion

    // 序章
    public IEnumerator Event0() {
        // 暗転し、アイキャッチを表示する
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0F);
        yield return Effect.Eyecatch(4.1F);
        yield return Wait(1F);

        // Music starts while the screen is still black from the fade and eyecatch above.
        SoundPlayer.PlayBGM( "Sounds/bgm/b_temple" );
        // The party is stored, cleared and left with StatusName.Goku alone for the scene; the
        // LoadParty call at the end of Event0 restores it.
        Party.SaveParty();
        Party.Init();
        Party.AddActive(StatusName.Goku);
        // The chest is rebuilt each time Event0 runs. When ExistsTreasure(38) is false it is shown
        // open. 38 is the same id Event30 passes to OpenTreasure, so the chest matches that
        // treasure's state.
        treasure11_0 = Character(CharacterName.Takarabako, 30, Direction.Down, 30);
        if (!global.ExistsTreasure(38)) {
            treasure11_0.SetSpecialAnimation("open", 1);
        }
        // The field-controlled goku character stays hidden through the staged scenes and is shown
        // again just before the party is restored.
        goku.Visible = false;
        yield return Dialogue("narration0");
        // カメラ
        yield return SetCameraPoint( 2, 0F );
        // 操作キャラをセット
        SetCharacter(CharacterName.Bacterian, 5, CharacterName.Kuririn, 6);
        // Z is set on the right-hand actor right after SetCharacter creates it, so it applies to
        // this Kuririn instance only; later SetCharacter calls create fresh actors without it.
        player1.Z = 100F;
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("narration1-0");
        yield return Dialogue("bacterian1-0", player0, Face.NormalL);
        SoundPlayer.PlaySE("Sounds/se/s_burst");
        // Parallel starts the fade without waiting, so the next dialogue line opens while the fade
        // runs.
        Parallel(Effect.FadeOut(0.95F, 1F, 0.5F, 0.7F, 1F));
        // Dialogue calls passed true here are each followed later by an explicit CloseDialogue, so
        // the line stays up through the waits and fade in between.
        yield return Dialogue("bacterian1-1", player0, Face.NormalL, true);
        yield return Wait(0.3F);
        yield return Effect.FadeIn(1F, 0.5F);
        CloseDialogue();
        player1.SetSpecialAnimation("yowari_left");
        yield return Dialogue("kuririn1-0", player1, Face.ConfuseR);
        yield return Wait(0.2F);
        SoundPlayer.PlaySE("Sounds/se/s_boxing");
        // The shadow is turned off for the collapsed pose and turned back on just before the
        // "kick_left" animation.
        player1.Shadow = false;
        player1.SetSpecialAnimation("taore_left");
        yield return Wait(0.5F);
        yield return Dialogue("sikai1-0", CharacterName.Sikai, Face.NormalL);
        yield return Dialogue("goku1-0", goku, Face.NormalR);
        yield return Dialogue("sikai1-1", CharacterName.Sikai, Face.NormalL);
        yield return Dialogue("kuririn1-1", player1, Face.NormalR);
        yield return Wait(0.5F);
        player1.Shadow = true;
        player1.SetSpecialAnimation("kick_left");
        // Moves are relative to the current tile: from TileX x it goes to x - 3 on the same row,
        // over the 0.2F duration passed with linear easing.
        yield return player1.PositionMove(player1.TileX - 3, player1.TileY, 0.2F, Easing.Linear);
        SoundPlayer.PlaySE("Sounds/se/s_boxing");
        yield return Effect.Flash(1F, 1F, 1F, 0.05F, 1);
        // The hit actor is pushed 4 tiles in X and 2 in Y from where it stands, after the flash
        // finishes.
        yield return player0.PositionMove(player0.TileX - 4, player0.TileY - 2, 0.3F, Easing.Linear);
        yield return Dialogue("narration1-1");
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        // SetCharacter removes the previous pair before placing the new one at indices 5 and 6, so
        // no earlier actor stays on the field after the fade.
        SetCharacter(CharacterName.Jackie_chun, 5, CharacterName.Yamcha, 6);
        player0.SetSpecialAnimation("tati");
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("narration2-0");
        yield return Dialogue("bulma2-0", CharacterName.Bulma, Face.NormalL);
        yield return Dialogue("yamcha2-0", player1, Face.AngryR);
        SoundPlayer.PlaySE("Sounds/se/s_evade");
        // Runs in parallel so the right-hand actor's dash overlaps the left-hand actor's dodge
        // below.
        Parallel(player1.PositionMove(player1.TileX - 4, player1.TileY, 0.2F, Easing.Linear));
        player0.Dir = Direction.Right;
        // The two moves net out to a sideways hop: from (x, y) to (x + 1, y - 1), then to (x + 3,
        // y). The actor ends three tiles over on the starting row and turns back to face left
        // between the moves.
        yield return player0.PositionMove(player0.TileX + 1, player0.TileY - 1, 0.1F, Easing.Linear);
        player0.Dir = Direction.Left;
        player0.SetSpecialAnimation("tati");
        yield return player0.PositionMove(player0.TileX + 2, player0.TileY + 1, 0.1F, Easing.Linear);
        yield return Dialogue("jacky2-0", player0, Face.NormalR);
        player0.SetSpecialAnimation("punch");
        SoundPlayer.PlaySE("Sounds/se/s_wind");
        yield return Effect.Flash(1F, 1F, 1F, 0.1F, 1);
        player0.SetSpecialAnimation("tati");
        // Parallel again, so the knock-back move and the following dialogue line start together.
        Parallel(player1.PositionMove(player1.TileX - 4, player1.TileY - 2, 0.2F, Easing.Linear));
        yield return Dialogue("yamcha2-1", player1, Face.ConfuseL, true);
        yield return Wait(1F);
        CloseDialogue();
        yield return Dialogue("narration2-1");
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        SetCharacter(CharacterName.Ranfan, 5, CharacterName.Nam, 6);
        yield return Effect.FadeIn(0.5F, 0.5F);
        // The sound and a tinted fade-out and fade-in run twice in a row. Each pass waits for both
        // fades before the next step.
        SoundPlayer.PlaySE("Sounds/se/s_heart");
        yield return Effect.FadeOut(1F, 0.8F, 0.8F, 0.7F, 0.5F);
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Wait(0.5F);
        SoundPlayer.PlaySE("Sounds/se/s_heart");
        yield return Effect.FadeOut(1F, 0.8F, 0.8F, 0.7F, 0.5F);
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("ranfan3-0", player0, Face.NormalL);
        yield return Dialogue("narration3-0");
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        // Both actors are removed and then nulled. The nulls make the next SetCharacter skip
        // RemoveSelf for them.
        player0.RemoveSelf();
        player1.RemoveSelf();
        player0 = null;
        player1 = null;
        yield return Dialogue("narration4-0");
        // anno is created here with the same Direction.Right and -1 arguments SetCharacter uses
        // for the left actor. It is not removed before Event0 ends.
        anno = Character(CharacterName.Sikai, 4, Direction.Right, -1);
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("sikai4-0", anno, Face.NormalL);
        // These speakers are passed by CharacterName rather than by a field actor; no field
        // character is created for them here.
        yield return Dialogue("uron4-0", CharacterName.Uron, Face.NormalR);
        yield return Dialogue("bulma4-0", CharacterName.Bulma, Face.NormalR);
        yield return Dialogue("puar4-0", CharacterName.Puar, Face.NormalR);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        // goku is shown, followed by the camera and placed at index 20 facing down while the
        // screen is black, so the fade-in reveals the finished layout.
        goku.Visible = true;
        yield return SetCamera(goku);
        goku.SetTilePosition(20, Direction.Down);
        yield return Effect.FadeIn(0.5F, 0.5F);
        // The party saved at the start is restored before SaveData.Write, so the write runs after
        // the restore.
        Party.LoadParty();
        SaveData.Write(true);
    }

    // ウロンとの戦い前
    public IEnumerator Event1() {
        // The same party swap as Event0; LoadParty is called at the end of Fight1 and of Fight2,
        // not here.
        Party.SaveParty();
        Party.Init();
        Party.AddActive(StatusName.Goku);
        // stage11.fight is compared to false and then to true, so exactly one branch runs per
        // call: Fight1 on the first trigger, Fight2 once Fight1 has set the flag.
        if (stage11.fight == false) {
            yield return Fight1();
        } else if (stage11.fight == true) {
            yield return Fight2();
        }
    }

    public IEnumerator Fight1() {
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        goku.Visible = false;
        yield return SetCameraPoint( 2, 0F );
        // CharacterName.Goku is staged as the right actor while the field goku stays hidden, so
        // the scene uses a separate actor for him.
        SetCharacter(CharacterName.Giran, 5, CharacterName.Goku, 6);
        player0.SetTilePosition(player0.TileX, player0.TileY, Direction.Right);
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("uron4-1", CharacterName.Uron, Face.NormalR);
        yield return Dialogue("sikai4-1", anno, Face.NormalL);
        yield return Dialogue("giran4-0", player0, Face.NormalL);
        // Encount runs the battle with the given encounter id and music name; the script continues
        // only after it returns.
        yield return Encount("stage11_field01_boss_01", "j_boss", true);
        // The left actor is removed and nulled, so the SetCharacter call further down removes only
        // player1.
        player0.RemoveSelf();
        player0 = null;
        // Waits for the screen transition after the battle before dialogue resumes.
        yield return WaitScreenFade();
        // The flag is set only when ActiveCount is 1 and adventure[11] is still false, so it fires
        // at most once. Example: with num_adventure at 3, it becomes 4 and Unlock(4, "goku") is
        // called with the new count.
        if (Party.ActiveCount == 1 && global.adventure[11] == false) {
            global.adventure[11] = true;
            global.num_adventure++;
            Achievement.Unlock(global.num_adventure, "goku");
        }
        yield return Dialogue("sikai4-2", anno, Face.NormalL);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return SetCameraPoint( 3, 0F );
        // Switches the stage to indices 9 and 10 near camera point 3. The next SetCharacter call
        // returns to indices 5 and 6.
        SetCharacter(CharacterName.Jackie_chun, 9, CharacterName.Yamcha, 10);
        player0.SetSpecialAnimation("tati");
        player1.SetSpecialAnimation("tati_left");
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("yamcha5-0", player1, Face.NormalR);
        yield return Dialogue("jacky5-0", player0, Face.NormalL);
        yield return Dialogue("yamcha5-1", player1, Face.NormalR);
        yield return Dialogue("jacky5-1", player0, Face.NormalL);
        yield return Dialogue("yamcha5-2", player1, Face.NormalR);
        yield return Dialogue("sikai5-0", anno, Face.None);
        yield return Dialogue("jacky5-2", player0, Face.NormalL);
        yield return Dialogue("yamcha5-3", player1, Face.NormalR);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return SetCameraPoint( 2, 0F );
        SetCharacter(CharacterName.Jackie_chun, 5, CharacterName.Kuririn, 6);
        player0.SetSpecialAnimation("tati");
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("narration5-0");
        yield return Dialogue("kuririn5-0", player1, Face.AngryR);
        // The right actor closes three tiles toward lower X. Two kick flashes follow, then one
        // punch flash that pushes it back one tile.
        yield return player1.PositionMove(player1.TileX - 3, player1.TileY, 0.15F, Easing.Linear);
        SoundPlayer.PlaySE("Sounds/se/s_boxing");
        yield return Effect.Flash(1F, 1F, 1F, 0.1F, 1);
        player1.SetSpecialAnimation("kick_left");
        yield return Wait(0.1F);
        player1.Dir = Direction.Left;
        yield return Wait(0.1F);
        SoundPlayer.PlaySE("Sounds/se/s_boxing");
        yield return Effect.Flash(1F, 1F, 1F, 0.1F, 1);
        player1.SetSpecialAnimation("kick_left");
        yield return Wait(0.1F);
        player1.Dir = Direction.Left;
        yield return Wait(0.5F);
        player0.SetSpecialAnimation("punch");
        SoundPlayer.PlaySE("Sounds/se/s_boxing");
        yield return Effect.Flash(1F, 1F, 1F, 0.1F, 1);
        yield return player1.PositionMove(player1.TileX + 1, player1.TileY, 0.1F, Easing.Linear);
        yield return Wait(0.05F);
        player0.Dir = Direction.Right;
        yield return Wait(0.2F);
        player0.SetSpecialAnimation("tati");
        yield return Dialogue("jacky5-3", player0, Face.NormalL);
        yield return Wait(0.5F);
        yield return Dialogue("narration5-1");
        yield return Wait(0.5F);
        // The left actor loses its shadow, flashes, and is left half transparent (ColorA 0.5F).
        player0.Shadow = false;
        yield return player0.Flash(2);
        SoundPlayer.PlaySE("Sounds/se/s_evade");
        player0.ColorA = 0.5F;
        yield return Dialogue("goku5-0", goku, Face.ConfuseL, true);
        yield return Wait(0.2F);
        // A second Jackie_chun actor appears at index 7 at full alpha, separate from player0. It
        // is removed again after the knockdown.
        FieldCharacter jacky = Character(CharacterName.Jackie_chun, 7, Direction.Left, -1);
        jacky.SetSpecialAnimation("tati");
        yield return jacky.Flash(2);
        jacky.ColorA = 1F;
        yield return player0.Flash(2);
        CloseDialogue();
        yield return Wait(0.2F);
        SoundPlayer.PlaySE("Sounds/se/s_boxing");
        yield return Effect.Flash(1F, 1F, 1F, 0.1F, 1);
        jacky.SetSpecialAnimation("punch");
        yield return Wait(0.3F);
        jacky.SetSpecialAnimation("tati");
        yield return Wait(0.5F);
        yield return Dialogue("kuririn5-1", player1, Face.ConfuseR, true);
        yield return Wait(0.2F);
        player1.SetSpecialAnimation("yowari_left");
        yield return Wait(0.8F);
        SoundPlayer.PlaySE("Sounds/se/s_boxing");
        player1.Shadow = false;
        player1.SetSpecialAnimation("taore_left");
        yield return Wait(0.2F);
        CloseDialogue();
        yield return Wait(1F);
        yield return Dialogue("narration5-2");
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        player1.Shadow = true;
        // jacky is a local, so it must be removed here; SetCharacter only cleans up player0 and
        // player1.
        jacky.RemoveSelf();
        jacky = null;
        yield return SetCameraPoint( 3, 0F );
        SetCharacter(CharacterName.Jackie_chun, 9, CharacterName.Yamcha, 10);
        goku.Visible = true;
        goku.SetTilePosition(11, Direction.Down);
        // A local Kuririn is placed at index 12 next to goku at 11. It is removed before the scene
        // returns to camera point 2 and created again later.
        FieldCharacter kuririn = Character(CharacterName.Kuririn, 12, Direction.Left, -1);
        player0.SetSpecialAnimation("tati");
        player1.SetSpecialAnimation("tati_left");
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("yamcha6-0", player1, Face.NormalR);
        yield return Dialogue("goku6-0", goku, Face.NormalR);
        yield return Dialogue("kuririn6-0", kuririn, Face.NormalR);
        yield return Dialogue("jacky6-0", player0, Face.NormalL);
        yield return Dialogue("goku6-1", goku, Face.NormalR);
        yield return Dialogue("yamcha6-1", player1, Face.NormalR, true);
        yield return Wait(0.2F);
        // The dash moves the right actor one tile toward lower X while its dialogue line stays
        // open.
        yield return player1.PositionMove(player1.TileX - 1, player1.TileY, 0.1F, Easing.Linear);
        yield return Wait(0.3F);
        CloseDialogue();
        yield return Dialogue("jacky6-1", player0, Face.NormalL, true);
        yield return Wait(0.3F);
        CloseDialogue();
        yield return Dialogue("yamcha6-2", player1, Face.NormalR, true);
        yield return Wait(0.2F);
        player1.Dir = Direction.Left;
        yield return Wait(0.1F);
        SoundPlayer.PlaySE("Sounds/se/s_evade");
        yield return Effect.Flash(1F, 1F, 1F, 0.1F, 1);
        player0.Dir = Direction.Left;
        yield return Effect.Flash(1F, 1F, 1F, 0.1F, 1);
        yield return Wait(0.3F);
        CloseDialogue();
        yield return Dialogue("jacky6-2", player0, Face.NormalL, true);
        yield return Wait(0.3F);
        CloseDialogue();
        yield return Wait(0.2F);
        player1.SetSpecialAnimation("tati_left");
        player0.Dir = Direction.Right;
        yield return Wait(0.3F);
        yield return Dialogue("yamcha6-3", player1, Face.NormalR);
        yield return Dialogue("jacky6-3", player0, Face.NormalL);
        yield return Dialogue("yamcha6-4", player1, Face.NormalR);
        yield return Dialogue("jacky6-4", player0, Face.NormalL);
        yield return Dialogue("sikai6-0", anno, Face.None);
        yield return Dialogue("yamcha6-5", player1, Face.NormalR);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        goku.Visible = false;
        // kuririn is removed and nulled before the cut. The later assignment creates a new actor
        // rather than reusing this one.
        kuririn.RemoveSelf();
        kuririn = null;
        // The field goku is hidden, and the Goku actor again comes from CharacterName.Goku as the
        // right-hand actor.
        SetCharacter(CharacterName.Nam, 5, CharacterName.Goku, 6);
        yield return SetCameraPoint( 2, 0F );
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("sikai6-1", anno, Face.NormalL);
        yield return Dialogue("nam6-0", player0, Face.NormalL);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return Wait(0.5F);
        yield return Dialogue("narration6-0");
        yield return Wait(0.5F);
        yield return SetCameraPoint( 3, 0F );
        // Nam is now the left actor and Jackie_chun the right, so in the lines that follow player1
        // speaks as Jackie_chun.
        SetCharacter(CharacterName.Nam, 9, CharacterName.Jackie_chun, 10);
        player1.SetSpecialAnimation("tati");
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("jacky6-5", player1, Face.NormalR);
        yield return Dialogue("nam6-2", player0, Face.NormalL);
        yield return Dialogue("jacky6-6", player1, Face.NormalR);
        yield return Dialogue("nam6-3", player0, Face.NormalL);
        yield return Dialogue("jacky6-7", player1, Face.NormalR);
        yield return Dialogue("nam6-4", player0, Face.NormalL);
        yield return Dialogue("jacky6-8", player1, Face.NormalR);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return SetCameraPoint( 2, 0F );
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("sikai7-0", anno, Face.NormalL);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return SetCameraPoint( 3, 0F );
        SetCharacter(CharacterName.Jackie_chun, 9, CharacterName.Yamcha, 10);
        goku.Visible = true;
        goku.SetTilePosition(11, Direction.Down);
        kuririn = Character(CharacterName.Kuririn, 12, Direction.Left, -1);
        player0.SetSpecialAnimation("tati");
        player1.SetSpecialAnimation("tati_left");
        // A Kamesennin actor is placed at index 13. The camera moves to point 13 to show it later.
        FieldCharacter nisekame = Character(CharacterName.Kamesennin, 13, Direction.Left, -1);
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("yamcha7-0", player1, Face.NormalR);
        yield return Dialogue("jacky7-0", player0, Face.NormalL);
        yield return Wait(0.5F);
        player0.Dir = Direction.Left;
        player0.SetSpecialAnimation("tati");
        yield return Wait(0.5F);
        yield return Dialogue("jacky7-1", player0, Face.NormalL);
        // Unlike the earlier cuts with a 0F duration, these two camera moves pass 1.5F and are
        // waited on before the next line.
        yield return SetCameraPoint( 13, 1.5F );
        yield return Dialogue("yamcha7-1", player1, Face.ConfuseR);
        yield return SetCameraPoint( 3, 1.5F );
        yield return Dialogue("goku7-0", goku, Face.NormalR);
        yield return Dialogue("kuririn7-0", kuririn, Face.NormalR);
        yield return Dialogue("goku7-1", goku, Face.NormalR);
        yield return Wait(0.5F);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return SetCameraPoint( 13, 0F );
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Wait(0.5F);
        yield return Dialogue("nam6-5", CharacterName.Kamesennin, Face.NormalL);
        SoundPlayer.PlaySE("Sounds/se/s_heart");
        // The flashing Kamesennin actor is removed and a Nam actor is created at the same index
        // 13, swapping one actor for the other in place.
        yield return nisekame.Flash(4);
        nisekame.RemoveSelf();
        FieldCharacter nam = Character(CharacterName.Nam, 13, Direction.Left, -1);
        yield return Wait(0.5F);
        yield return Dialogue("nam6-6", CharacterName.Nam, Face.NormalL);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return SetCamera(goku);
        goku.SetTilePosition(20, Direction.Down);
        // All four staged actors are removed while the screen is black, leaving only goku at index
        // 20 when it fades in.
        player0.RemoveSelf();
        player1.RemoveSelf();
        kuririn.RemoveSelf();
        nam.RemoveSelf();
        yield return Effect.FadeIn(0.5F, 0.5F);
        // The flag is set before the party restore and save, so the stored progress sends the next
        // Event1 call to Fight2.
        stage11.fight = true;
        Party.LoadParty();
        SaveData.Write(true);
    }
    public IEnumerator Fight2() {
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return SetCameraPoint( 2, 0F );
        goku.Visible = false;
        // Jackie_chun on the left and the Goku actor on the right are placed while the screen is
        // black after the fade-out.
        SetCharacter(CharacterName.Jackie_chun, 5, CharacterName.Goku, 6);
        yield return Effect.FadeIn(0.5F, 0.5F);
        yield return Dialogue("jacky7-2", player0, Face.NormalL);
        yield return Dialogue("goku7-2", player1, Face.NormalR);
        yield return Wait(0.5F);
        yield return Dialogue("sikai7-1", anno, Face.NormalL);
        // Second boss encounter. The poses set right after it are in place before WaitScreenFade
        // finishes.
        yield return Encount("stage11_field01_boss_02", "j_boss", true);
        // Both actors start in downed poses without shadows; each shadow returns when its actor
        // gets up.
        player0.Shadow = false;
        player0.Dir = Direction.Left;
        player0.SetSpecialAnimation("yarare");
        player1.Shadow = false;
        player1.SetSpecialAnimation("taore_left");
        yield return WaitScreenFade();
        yield return Dialogue("sikai7-2", anno, Face.NormalL);
        yield return Dialogue("goku7-3", player1, Face.DownR);
        yield return Dialogue("kuririn7-1", CharacterName.Kuririn, Face.AngryL);
        yield return Dialogue("sikai7-3", anno, Face.NormalL);
        yield return Dialogue("jacky7-3", player0, Face.NormalL);
        yield return Dialogue("sikai7-4", anno, Face.NormalL);
        yield return Dialogue("yamcha7-2", CharacterName.Yamcha, Face.AngryL);
        yield return Dialogue("uron7-0", CharacterName.Uron, Face.NormalL);
        yield return Dialogue("sikai7-5", anno, Face.NormalL);
        yield return Wait(0.5F);
        player1.Shadow = true;
        player1.SetSpecialAnimation("yowari_left");
        yield return Wait(0.5F);
        yield return Dialogue("goku7-4", player1, Face.DownL);
        yield return Dialogue("sikai7-6", anno, Face.NormalL);
        yield return Dialogue("kuririn7-2", CharacterName.Kuririn, Face.NormalL);
        // This sound is played again before the left actor returns to "tati", tying the recoveries
        // of the two actors to the same cue.
        SoundPlayer.PlaySE("Sounds/se/s_snpower");
        yield return Dialogue("goku7-5", player1, Face.AngryR);
        yield return Wait(0.5F);
        player1.Dir = Direction.Left;
        yield return Wait(0.5F);
        yield return Dialogue("sikai7-7", anno, Face.NormalL);
        yield return Dialogue("goku7-6", player1, Face.LaughR, true);
        yield return Wait(1F);
        CloseDialogue();
        SoundPlayer.PlaySE("Sounds/se/s_boxing");
        player1.Shadow = false;
        player1.SetSpecialAnimation("taore_left");
        yield return Dialogue("sikai7-8", anno, Face.NormalL);
        // The long waits (3F, 2F, 2F) pace the left actor's recovery: shadow back, facing right,
        // then standing.
        yield return Wait(3F);
        player0.Shadow = true;
        player0.Dir = Direction.Right;
        yield return Wait(2F);
        SoundPlayer.PlaySE("Sounds/se/s_snpower");
        player0.SetSpecialAnimation("tati");
        yield return Wait(2F);
        yield return Dialogue("jacky7-5", player0, Face.NormalL);
        yield return Dialogue("sikai7-9", anno, Face.NormalL);
        yield return Wait(2F);
        player1.Shadow = true;
        player1.SetSpecialAnimation("yowari_left");
        yield return Wait(0.5F);
        yield return Dialogue("goku7-7", player1, Face.DownR);
        yield return Dialogue("jacky7-6", player0, Face.NormalL);
        yield return Dialogue("goku7-8", player1, Face.DownR);
        yield return Dialogue("jacky7-7", player0, Face.NormalL);
        yield return Effect.FadeOut(0F, 0F, 0F, 1F, 0.5F);
        yield return Wait(0.5F);
        // Same one-time check as in Fight1 but on adventure[12]. Example: if Fight1 raised
        // num_adventure to 4, this makes it 5 and unlocks 5.
        if (Party.ActiveCount == 1 && global.adventure[12] == false) {
            global.adventure[12] = true;
            global.num_adventure++;
            Achievement.Unlock(global.num_adventure, "goku");
        }
        // The final narration shows after the fade-out, before the party is restored.
        yield return Dialogue("epilogue");
        // The party is restored before ClearStage. No SaveData.Write happens in this sequence,
        // unlike Event0 and Fight1.
        Party.LoadParty();
        yield return ClearStage();
    }

    // キャラをセット
    private void SetCharacter(CharacterName left, int index1, CharacterName right, int index2) {
        // Removes the current pair if present, so repeated calls never leave old actors on the
        // field. Example: SetCharacter(Jackie_chun, 5, Kuririn, 6) removes whatever pair was
        // there, then places Jackie_chun at index 5 facing right and Kuririn at index 6 facing
        // left.
        if (player0 != null) player0.RemoveSelf();
        if (player1 != null) player1.RemoveSelf();
        // The left actor always faces right and the right actor faces left, so each pair faces
        // each other when created.
        player0 = Character(left, index1, Direction.Right, -1);
        player1 = Character(right, index2, Direction.Left, -1);
    }

    /// <summary>
    /// Treasure event for id 38, the same id Event0 checks with ExistsTreasure to decide whether
    /// the chest actor shows as open; OpenTreasure handles giving ItemName.Darknessring.
    /// </summary>
    public IEnumerator Event30() {
        yield return OpenTreasure(38, ItemName.Darknessring);
    }
}
