/*
 * Plays a hint chosen by stage21.num_match from 0 to 4; values outside that range play nothing.
 * num_match 2 plays a five-line exchange among Kamesennin, Kuririn and Bulma.
 */
using System.Collections;
using UnityEngine;

public class hint21 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage21.num_match == 0)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        }
        else if (stage21.num_match == 1)
        {
            yield return Dialogue("hint1-0", CharacterName.Yamcha, Face.NormalL);
        }
        else if (stage21.num_match == 2)
        {
            yield return Dialogue("hint2-0", CharacterName.Kamesennin, Face.NormalL);
            yield return Dialogue("hint2-1", CharacterName.Kuririn, Face.ConfuseR);
            yield return Dialogue("hint2-2", CharacterName.Kamesennin, Face.NormalL);
            yield return Dialogue("hint2-3", CharacterName.Kuririn, Face.NormalR);
            yield return Dialogue("hint2-4", CharacterName.Bulma, Face.AngryL);
        }
        else if (stage21.num_match == 3)
        {
            // num_match 3 reuses the key played for num_match 0 rather than a hint3 line.
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.NormalL);
        }
        else if (stage21.num_match == 4)
        {
            yield return Dialogue("hint4-0", CharacterName.Kamesennin, Face.NormalL);
        }
    }
}
