/*
 * Plays one stage 10 hint: hint0-0 until stage10.milk_complete is true, then one line per
 * stage10.aunt_state value. Only Init, MilkExchanged, FruitsRecovered and YamchaTalked are
 * matched; any other aunt_state value plays nothing.
 */
using System.Collections;
using UnityEngine;

public class hint10 : MenuScript
{
    public IEnumerator Run()
    {
        if (stage10.milk_complete == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Kamesennin, Face.NormalL);
        }
        else if (stage10.aunt_state == Stage10.AuntState.Init)
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.NormalL);
        }
        else if (stage10.aunt_state == Stage10.AuntState.MilkExchanged)
        {
            yield return Dialogue("hint2-0", CharacterName.Kuririn, Face.NormalL);
        }
        else if (stage10.aunt_state == Stage10.AuntState.FruitsRecovered)
        {
            yield return Dialogue("hint3-0", CharacterName.Kuririn, Face.NormalL);
        }
        else if (stage10.aunt_state == Stage10.AuntState.YamchaTalked)
        {
            yield return Dialogue("hint4-0", CharacterName.Goku, Face.NormalL);
        }
    }
}
