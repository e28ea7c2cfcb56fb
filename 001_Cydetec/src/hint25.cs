/*
 * Tests stage25.radarlost, then stage25.radar. The last test is always true when it is reached, so
 * the chain never ends without a line.
 */
using System.Collections;

public class hint25 : MenuScript
{
    public IEnumerator Run()
    {
        //ラビ出現前
        if (!stage25.radarlost)
        {
            yield return Dialogue("hint0-0", CharacterName.Goku, Face.AngryL);
        }
        //ラビ出現後でレーダー発動前
        else if (!stage25.radar)
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.DownL);
        }
        //レーダー発動後
        else if (stage25.radar)
        {
            yield return Dialogue("hint2-0", CharacterName.Goku, Face.DownL);
        }
    }
}
