/*
 * Always plays the same two lines, Goku's then Kuririn's, with no state check.
 */
using System.Collections;
using UnityEngine;

public class hint09 : MenuScript
{
    public IEnumerator Run()
    {
        yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        yield return Dialogue("hint0-1", CharacterName.Kuririn, Face.NormalR);
    }
}
