/*
 * Tests stage17.talkgm first, then @global.mushroom. hint0-0 plays both before talkgm is set and
 * once the mushroom is held, so only the middle case shows hint1-0.
 */
using System.Collections;
using UnityEngine;

public class hint17 : MenuScript
{
    public IEnumerator Run()
    {
        //始めてたどりついていない
        if (stage17.talkgm == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        }
        //キノコをもっていない
        else if (@global.mushroom == false)
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.NormalL);
        }
        //もっているならヒント０
        else if (@global.mushroom == true)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        }
    }
}
