/*
 * Plays hint1-0 before stage11.fight is true, or the two-line hint2 after. In both cases it then
 * plays hint0-0, which is called without a character.
 */
using System.Collections;
using UnityEngine;

public class hint11 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage11.fight == false)
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.NormalL);
        }
        else if (stage11.fight == true)
        {
            yield return Dialogue("hint2-0", CharacterName.Kuririn, Face.NormalR);
            yield return Dialogue("hint2-1", CharacterName.Goku, Face.LaughL);
        }
        yield return Dialogue("hint0-0");
    }
}
