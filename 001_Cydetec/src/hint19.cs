/*
 * Plays Kamesennin's hint0-0 until stage19.into is true, then Goku's hint1-0.
 */
using System.Collections;
using UnityEngine;

public class hint19 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage19.into == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Kamesennin, Face.NormalL);
        }
        else
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.NormalL);
        }
    }
}
