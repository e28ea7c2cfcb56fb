/*
 * Plays a one-time scripted conversation: the screen starts faded out, the temple music starts,
 * and Goku and Upa are placed with the camera set. A narration line plays before the fade-in, then
 * the two trade five alternating lines before control passes to another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s19_seiti_karin : FieldScript
{
    public IEnumerator Event0()
    {
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
        Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_temple");
        goku.Dir = Direction.Left;
        FieldCharacter upa = Character(CharacterName.Upa, 2, Direction.Right, -1);
        yield return SetCameraPoint(3, 0f);
        yield return Wait(1f);
        yield return Dialogue("narration0-0", false, false);
        yield return Effect.FadeIn(0.5f, 0.5f);
        yield return Wait(1f);
        Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
        yield return Wait(0.5f);
        Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
        yield return Wait(1f);
        yield return Dialogue("goku0-0", goku, Face.NormalR, false, false);
        yield return Dialogue("upa0-0", upa, Face.NormalL, false, false);
        yield return Dialogue("goku0-1", goku, Face.NormalR, false, false);
        yield return Dialogue("upa0-1", upa, Face.NormalL, false, false);
        yield return Dialogue("goku0-2", goku, Face.NormalR, false, false);
        // Hands off to the s19_field0 scene at point 1 facing left, so nothing after this runs
        // except the yield break.
        yield return Next("s19_field0", 1, Direction.Left);
        yield break;
    }
}
