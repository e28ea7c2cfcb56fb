/*
 * Plays Uron's hint0-0 until stage5.field1 is true, then hint1-0.
 */
using System.Collections;
using UnityEngine;

public class hint05 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage5.field1 == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Uron, Face.NormalL);
        }
        else if (stage5.field1 == true)
        {
            yield return Dialogue("hint1-0", CharacterName.Uron, Face.NormalL);
        }
    }
}
