/*
 * Chooses one of five Bulma hints. It tests stage3.arrival with field_uron1 first, then
 * @global.st3inv with stage3.invevent, so arrival takes priority over the st3inv checks.
 */
using System.Collections;
using UnityEngine;

public class hint03 : MenuScript
{
    public IEnumerator Run()
    {
        //グラサン男爵にボールを渡していない
        if (stage3.arrival && stage3.field_uron1 == true)
        {
            yield return Dialogue("hint3-0", CharacterName.Bulma, Face.NormalL);
        }
        //１回ワープして化け物城へ行ったがクリアしてない
        else if (stage3.arrival && stage3.field_uron1 == false)
        {
            yield return Dialogue("hint2-0", CharacterName.Bulma, Face.NormalL);
        }
        //本来の方法で化け物城へ行っていない
        else if (@global.st3inv == false && stage3.invevent == Stage3.InvEvent.Question)
        {
            yield return Dialogue("hint1-0", CharacterName.Bulma, Face.NormalL);
        }
        //本来の方法で化け物城へ行ったことがない
        else if (@global.st3inv == false && stage3.invevent < Stage3.InvEvent.Question)
        {
            yield return Dialogue("hint0-0", CharacterName.Bulma, Face.NormalL);
        }
        else
        {
            // Reached when arrival is false and either st3inv is true or invevent is above
            // Question.
            yield return Dialogue("hint0-10", CharacterName.Bulma, Face.NormalL);
        }
    }
}
