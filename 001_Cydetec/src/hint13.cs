/*
 * Plays hint0-0 while stage13.enemy_number is nonzero and hint1-0 once it reaches zero.
 */
using System.Collections;
using UnityEngine;

public class hint13 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage13.enemy_number != 0)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        }
        else
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.NormalL);
        }
    }
}
