/*
 * Plays a Goku and Bulma two-line hint0 until stage16.blue is true, then Kuririn's hint1-0 with
 * the ConfuseL face.
 */
using System.Collections;
using UnityEngine;

public class hint16 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage16.blue == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
            yield return Dialogue("hint0-1", CharacterName.Bulma, Face.NormalR);
        }
        else
        {
            yield return Dialogue("hint1-0", CharacterName.Kuririn, Face.ConfuseL);
        }
    }
}
