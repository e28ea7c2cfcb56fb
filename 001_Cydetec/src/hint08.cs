/*
 * Picks among three hints by testing stage8.arrival, then stage8.shutter. Before arrival, only
 * hint0-0 plays, whatever shutter holds. hint1 is a three-line exchange between Bulma and Yamcha.
 */
using System.Collections;
using UnityEngine;

public class hint08 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage8.arrival == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Bulma, Face.NormalL);
        }
        else if (stage8.shutter == false)
        {
            yield return Dialogue("hint1-0", CharacterName.Bulma, Face.NormalL);
            yield return Dialogue("hint1-1", CharacterName.Yamcha, Face.NormalR);
            yield return Dialogue("hint1-2", CharacterName.Bulma, Face.ConfuseL);
        }
        else if (stage8.shutter == true)
        {
            yield return Dialogue("hint2-0", CharacterName.Yamcha, Face.NormalL);
        }
    }
}
