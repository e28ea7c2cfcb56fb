/*
 * Plays a two-line hint0 until stage7.field1_end is true. After that, hint1-0 plays when
 * stage7.usagidan_number is exactly 3, and hint2-0 plays for any other count.
 */
using System.Collections;
using UnityEngine;

public class hint07 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage7.field1_end == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Bulma, Face.NormalL);
            yield return Dialogue("hint0-1", CharacterName.Uron, Face.NormalR);
        }
        else if (stage7.field1_end == true && stage7.usagidan_number == 3)
        {
            yield return Dialogue("hint1-0", CharacterName.Bulma, Face.NormalL);
        }
        else if (stage7.field1_end == true && stage7.usagidan_number != 3)
        {
            yield return Dialogue("hint2-0", CharacterName.Bulma, Face.NormalL);
        }
    }
}
