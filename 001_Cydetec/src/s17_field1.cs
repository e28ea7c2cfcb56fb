/*
 * Runs the area that ends the stage. Event0 places the treasure chest and shows it open if
 * treasure 40 is already gone, Event30 opens it, and Event1 returns to s17_field0 with encounters
 * re-enabled. Event10 creates its cast on the spot and fights two boss battles through Encount.
 * Between fades it repositions or removes characters, and it finishes with the epilogue and
 * ClearStage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s17_field1 : FieldScript
{
    /// <summary>
    /// Holds the chest placed in Event0 so its open animation can be set.
    /// </summary>
    FieldCharacter treasure17_1;

    public IEnumerator Event0()
    {
        treasure17_1 = Character(CharacterName.Takarabako, 30, Direction.Down, 30);

        // 開かれた状態で始める
        if (!global.ExistsTreasure(40))
        {
            // A chest that ExistsTreasure(40) no longer reports starts on frame 1 of "open".
            treasure17_1.SetSpecialAnimation("open", 1);
        }
        SaveData.Write(true);
        yield break;
    }

    public IEnumerator Event1()
    {
        // Restores the encounters that s17_field0's Event1 cleared, then moves to entry point 2 of
        // that field.
        FieldEncount.Set("stage17_field01", 1);
        yield return Next("s17_field0", 2, Direction.None);
    }
    
    public IEnumerator Event10()
    {
        var yellow = Character(CharacterName.Rr_yellow, 5, Direction.Right, -1);
        var upa = Character(CharacterName.Upa, 3, Direction.Right, -1);
        // Sets upa's Z 10 above yellow's. After the first battle it is set again, 100 above
        // bora's.
        upa.Z = yellow.Z + 10f;
        var bora = Character(CharacterName.Bora, 4, Direction.Left, -1);
        yield return SetCameraPoint(20, 0.5f);
        yield return Dialogue("event0-0", yellow, Face.NormalL, false, false);
        yield return Dialogue("event0-1", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-2", upa, Face.NormalL, false, false);
        yield return goku.Move(2, 0.2f);
        goku.Dir = Direction.Up;
        yield return Dialogue("event0-3", goku, Face.AngryR, false, false);
        // First boss battle. Afterwards yellow is removed and the others are moved to tiles 5 to 7
        // for the next lines.
        yield return Encount("stage17_field01_boss_01", "j_boss", true);
        yellow.RemoveSelf();
        goku.SetTilePosition(5, Direction.Right);
        bora.SetTilePosition(6, Direction.Left);
        upa.SetTilePosition(7, Direction.Left);
        upa.Z = bora.Z + 100f;

        yield return WaitScreenFade();

        // Runs only for a win with one active party member, and only once, because adventure[20]
        // keeps num_adventure from being counted twice. The new total is passed to
        // Achievement.Unlock.
        if (Party.ActiveCount == 1 && !global.adventure[20])
        {
            global.adventure[20] = true;
            global.num_adventure ++;
            Achievement.Unlock(global.num_adventure, "goku");
        }

        yield return Dialogue("event0-4", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-5", goku, Face.NormalL, false, false);
        yield return Dialogue("event0-6", bora, Face.NormalR, false, false);
        yield return Wait(0.5f);
        Cydetec.SoundPlayer.PlaySE ( "Sounds/se/s_select" ) ;
        
        // The ball appears at tile 3 and is removed under the fade-out below.
        var ball = Character(CharacterName.Dragonball4, 3, Direction.Down, -1);
        yield return Wait(0.5f);
        
        yield return Dialogue("event0-7", goku, Face.LaughL, false, false);
        yield return Dialogue("event0-8", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-9", goku, Face.NormalL, false, false);
        yield return Dialogue("event0-10", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-11", goku, Face.NormalL, false, false);
        yield return SetCameraPoint(21, 3f);
        yield return Dialogue("event0-13", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-14", goku, Face.NormalL, false, false);
        yield return Dialogue("event0-15", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-16", goku, Face.NormalL, false, false);
        yield return Dialogue("event0-17", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-18", upa, Face.NormalL, false, false);
        yield return Dialogue("event0-20", goku, Face.NormalL, false, false);
        yield return Effect.Cutin("event03", 3f, 300);
        yield return Effect.FadeOut(   1f,    1f,   0.7f,     1f,    0.5f);

        // The scene changes while the screen is faded: the ball goes, everyone moves, tao and the
        // prop are placed, and the camera snaps with duration 0 before the fade-in.
        ball.RemoveSelf();
        upa.SetTilePosition(4, Direction.Left);
        goku.SetTilePosition(7, Direction.Left);
        bora.SetTilePosition(8, Direction.Left);
        var tao = Character(CharacterName.Taopaopao, 5, Direction.Right, -1);
        Character(CharacterName.Hasira, 2, Direction.Left, -1);
        yield return SetCameraPoint(20, 0f);

        yield return Effect.FadeIn(0.5f, 0.5f);

        yield return Dialogue("event0-21", tao, Face.NormalL, false, false);
        yield return Dialogue("event0-22", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-23", tao, Face.NormalL, false, false);
        yield return Dialogue("event0-24", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-25", tao, Face.NormalL, false, false);
        yield return Dialogue("event0-26", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-27", goku, Face.NormalR, false, false);
        yield return Dialogue("event0-28", tao, Face.NormalL, false, false);
        yield return Dialogue("event0-29", goku, Face.AngryR, false, false);
        yield return Dialogue("event0-30", bora, Face.NormalR, false, false);
        yield return Dialogue("event0-31", tao, Face.NormalL, false, false);
        
        Cydetec.SoundPlayer.PlaySE("Sounds/se/s_sword");
        yield return Effect.Flash(1f, 1f, 1f, 0.2f, 2);
        yield return Dialogue("event0-32", bora, Face.NormalR, false, false);
        
        yield return Wait ( 0.5f ) ;
        CloseDialogue();
        yield return bora.Flash(4);

        yield return Wait(0.5f);
        
        yield return Dialogue("event0-33", upa, Face.NormalL, false, false);
        yield return Dialogue("event0-34", goku, Face.AngryR, false, false);

        // Second boss battle. goku is put into the taore_left pose before the fade is awaited.
        yield return Encount("stage17_field01_boss_02", "j_boss", true);
        goku.SetSpecialAnimation("taore_left", 0);

        yield return WaitScreenFade();

        yield return Dialogue("event0-35", tao, Face.NormalL, false, false);
        
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 1f);

        // tao and bora leave while the screen is black, and the locals are cleared so the removed
        // characters are no longer referenced.
        tao.RemoveSelf();
        bora.RemoveSelf();
        tao = null;
        bora = null;
        goku.SetTilePosition(3, Direction.Right);
        upa.SetTilePosition(6, Direction.Left);

        yield return Wait(2f);

        yield return Dialogue("event0-36", goku, Face.DownL, false, false);
        
        yield return Effect.FadeIn(0.5f, 0.5f);
        
        yield return Dialogue("event0-37", upa, Face.NormalR, false, false);
        yield return Dialogue("event0-38", goku, Face.DownL, false, false);
        yield return Dialogue("event0-39", upa, Face.NormalR, false, false);
        yield return Dialogue("event0-40", goku, Face.NormalL, false, false);
        yield return Dialogue("event0-41", upa, Face.NormalR, false, false);
        yield return Dialogue("event0-42", goku, Face.NormalL, false, false);
        yield return Dialogue("event0-43", upa, Face.NormalR, false, false);
        yield return Dialogue("event0-44", goku, Face.AngryL, false, false);
        yield return Dialogue("event0-45", upa, Face.NormalR, false, false);
        yield return Dialogue("event0-46", goku, Face.ConfuseL, false, false);
        yield return Dialogue("event0-47", upa, Face.NormalR, false, false);
        yield return Dialogue("event0-48", goku, Face.NormalL, false, false);

        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);

        yield return Dialogue("epilogue", false, false);
        // Ends the stage after the epilogue text.
        yield return ClearStage();
    }

    public IEnumerator Event30()
    {
        // Uses id 40, which Event0 checks to show the chest open on later entries.
        yield return OpenTreasure ( 40 , ItemName.Fatiguering );
    }
}
