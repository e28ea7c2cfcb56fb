/*
 * Plays Goku's hint0-0 until stage22.pirafu0 is true, then a two-line hint1 between Mai and
 * Pirafu.
 */
using System.Collections;
using UnityEngine;

public class hint22 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage22.pirafu0 == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        }
        else
        {
            yield return Dialogue("hint1-0", CharacterName.Mai, Face.NormalL);
            yield return Dialogue("hint1-1", CharacterName.Pirafu, Face.NormalR);
        }
    }
}
