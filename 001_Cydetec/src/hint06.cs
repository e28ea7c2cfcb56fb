/*
 * Plays hint0-0 when stage6.lostball is Init or End, and hint2-0 when it lies strictly between
 * Init + 1 and End. The value Init + 1 itself plays nothing.
 */
using System.Collections;
using UnityEngine;

public class hint06 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage6.lostball == Stage6.LostBall.Init || stage6.lostball == Stage6.LostBall.End)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        }
        else if (stage6.lostball > Stage6.LostBall.Init + 1 && stage6.lostball < Stage6.LostBall.End)
        {
            yield return Dialogue("hint2-0", CharacterName.Uron, Face.NormalL);
        }
    }
}
