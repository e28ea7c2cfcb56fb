/*
 * Always plays the one hint0-0 line for Goku.
 */
using System.Collections;
using UnityEngine;

public class hint20 : MenuScript
{
    public IEnumerator Run()
    {
        yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
    }
}
