/*
 * Plays Karin's hint0-0 while stage18.lose_number is below 4, and hint1-0 from 4 on.
 */
using System.Collections;
using UnityEngine;

public class hint18 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage18.lose_number < 4)
        {
            yield return Dialogue("hint0-0", CharacterName.Karin, Face.NormalL);
        }
        else
        {
            yield return Dialogue("hint1-0", CharacterName.Karin, Face.NormalL);
        }
    }
}
