/*
 * Tests stage23.battle0, then battle1. It plays hint0-0 before battle0, hint1-0 between the two,
 * and hint2-0 once both are true; battle1 is not read while battle0 is false.
 */
using System.Collections;
using UnityEngine;

public class hint23 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage23.battle0 == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.ConfuseL);
        }
        else if (stage23.battle1 == false)
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.NormalL);
        }
        else
        {
            yield return Dialogue("hint2-0", CharacterName.Goku, Face.NormalL);
        }
    }
}
