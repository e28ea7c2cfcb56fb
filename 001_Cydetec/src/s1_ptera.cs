/*
 * Runs the coroutine events of one stage field. Event0 writes save data and Event1 moves play to
 * another field. Event2 plays a scene in steps: fades, character placement, dialogue, a boss
 * encounter, an achievement check and finally the stage clear. Each step yields, so it finishes
 * before the next begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class s1_ptera : FieldScript
{
    public s1_ptera()
    {
    }
    // Event 0: Write the save data
    public IEnumerator Event0()
    {
        // save when this stage clear 
        SaveData.Write(true);
        yield break;
    }

    public IEnumerator Event1()
    {
        yield return Next("s1_field0", 3, Direction.None);
    }
    public IEnumerator Event2()
    {
        yield return Wait(0.5f);
        yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
        // The screen is faded out first, so Goku's jump to this tile is hidden until the fade-in.
        goku.SetTilePosition(29, 18, Direction.Left);
        FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX - 2, goku.TileY, Direction.Right, -1);
        yield return SetCamera(28, 18, 0);
        yield return Effect.FadeIn(0.5f, 0.5f);
        yield return Wait(0.5f);
        yield return Dialogue("event1_0", bulma, Face.NormalR);
        yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
        // Bulma is moved and animated while the screen is dark, so the fade-in shows her already
        // in place.
        bulma.SetTilePosition(20, 18, Direction.Right);
        bulma.SetSpecialAnimation("yowari_right", 0);
        yield return Effect.FadeIn(0.5f, 0.5f);
        yield return Wait(0.5f);
        yield return Dialogue("event1_1", goku, Face.NormalR);
        yield return Dialogue("event1_2", CharacterName.Bulma, Face.NormalL);
        yield return Dialogue("event1_3", goku, Face.ConfuseR);
        FieldCharacter ptera = Character(CharacterName.Pteranodon, 21, 18, Direction.Right);
        bulma.Z = ptera.Z + 1;
        // This is not yielded, so the camera pan runs while Goku walks instead of before it.
        Parallel(SetCamera(23, 18, 0.8f));
        yield return goku.Move(25, 18, 0.15f);
        goku.Dir = Direction.Left;
        yield return Dialogue("event1_4", ptera);
        yield return Dialogue("event1_5", CharacterName.Bulma, Face.NormalL);
        yield return Wait(1);
        yield return Encount("stage01_field01_boss", "j_boss", true);
        // The pteranodon is removed once the encounter returns, so it is gone from the field for
        // the closing dialogue.
        ptera.RemoveSelf();
        yield return SetCamera(24, 18, 0);
        bulma.SetTilePosition(23, 18, Direction.Right);
        bulma.SetSpecialAnimation("yowari_right", 0);
        yield return WaitScreenFade();
        // The flag is set before the counter is raised, so a later clear with a party of one does
        // not count twice. On the first time, num_adventure goes from 0 to 1 and 1 is passed to
        // Unlock.
        if (Party.ActiveCount == 1 && !@global.adventure [0])
        {             
            @global.adventure [0] = true;
            @global.num_adventure++;
            Achievement.Unlock(@global.num_adventure, "goku");            
        }
        yield return Dialogue("event1_6", goku, Face.LaughR);
        yield return Dialogue("event1_7", bulma, Face.NormalL);
        yield return Dialogue("event1_8");
        yield return ClearStage();
    }
}
