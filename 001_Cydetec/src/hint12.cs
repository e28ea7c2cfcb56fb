/*
 * Plays Goku's hint0-0 until stage12.find_ball is true, and hint1-0 after that.
 */
using System.Collections;
using UnityEngine;

public class hint12 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage12.find_ball == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        }
        else
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.NormalL);
        }
    }
}
