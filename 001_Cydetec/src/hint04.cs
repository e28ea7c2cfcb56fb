/*
 * Plays hint0-0 while stage4.kinoko_number is nonzero and hint1-0 once it is zero.
 */
using System.Collections;
using UnityEngine;

public class hint04 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage4.kinoko_number != 0)
        {
            yield return Dialogue("hint0-0", CharacterName.Bulma, Face.NormalL);
        }
        else if (stage4.kinoko_number == 0)
        {
            yield return Dialogue("hint1-0", CharacterName.Bulma, Face.NormalL);
        }
    }
}
