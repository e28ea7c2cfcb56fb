/*
 * Always plays the same three lines, alternating Yajirobe and Goku, with no state check.
 */
using System.Collections;
using Cydetec;

public class hint27 : MenuScript
{
    public IEnumerator Run()
    {
        //ヤジロベーが力を教示する前
        yield return Dialogue("hint0-0", CharacterName.Yajirobe, Face.NormalL);
        yield return Dialogue("hint0-1", CharacterName.Goku, Face.NormalR);
        yield return Dialogue("hint0-2", CharacterName.Yajirobe, Face.NormalL);
    }
}
