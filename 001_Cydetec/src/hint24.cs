/*
 * Plays a two-line Kuririn and Goku hint for stage24.fight 0, 1 or 2, then always ends with
 * hint0-0, which is called without a character. Any other fight value plays only that final line.
 */
using System.Collections;

public class hint24 : MenuScript
{
    public IEnumerator Run()
    {
        //カメハウスでの悟空探し：クリリン訪問前
        if (stage24.fight == 0)
        {
            yield return Dialogue("hint1-0", CharacterName.Kuririn, Face.NormalR);
            yield return Dialogue("hint1-1", CharacterName.Goku, Face.NormalL);
        }
        //クリリン訪問後
        else if (stage24.fight == 1)
        {
            yield return Dialogue("hint2-0", CharacterName.Goku, Face.LaughL);
            yield return Dialogue("hint2-1", CharacterName.Kuririn, Face.ConfuseR);
        }
        //クリリン対戦後
        else if (stage24.fight == 2)
        {
            yield return Dialogue("hint3-0", CharacterName.Kuririn, Face.NormalR);
            yield return Dialogue("hint3-1", CharacterName.Goku, Face.NormalL);
        }
        yield return Dialogue("hint0-0");
    }
}
