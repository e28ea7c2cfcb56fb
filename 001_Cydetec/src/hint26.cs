/*
 * Tests stage26.eatfish, stage26.yajirobe and stage26.num_eat in that order. hint2-0 plays while
 * num_eat is below 6, and hint3-0 plays from 6 on.
 */
using System.Collections;
using Cydetec;
using UnityEngine;

public class hint26 : MenuScript
{
    public IEnumerator Run()
    {
        //ヤジロベーの魚を食べると進行
        if (stage26.eatfish == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.DownL);
        }
        //ヤジロベーの誘導と戦闘がまだ
        else if (stage26.yajirobe == false)
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.AngryL);
        }
        else if (stage26.num_eat < 6)
        {
            yield return Dialogue("hint2-0", CharacterName.Yajirobe, Face.NormalL);
        }
        else
        {
            yield return Dialogue("hint3-0", CharacterName.Goku, Face.NormalL);
        }
    }
}
