/*
 * Plays one hint branch chosen from stage1.indream and @global.endcontents_fight. Before indream,
 * hint0 plays two lines. After that, endcontents_fight values 0, 1 and 2-or-more pick hint1, hint2
 * and hint3. A negative value with indream set plays nothing.
 */
using System.Collections;

public class hint01 : MenuScript
{
    public IEnumerator Run()
    {
        //１章ヒントその０
        //まだ夢世界へ行っていないならヒント０
        if (!stage1.indream)
        {
            yield return Dialogue("hint0-0", CharacterName.Bulma, Face.NormalL);
            yield return Dialogue("hint0-1");
        }
        //まだ武道会に行っていない
        else if (stage1.indream && @global.endcontents_fight == 0)
        {
            yield return Dialogue("hint1-0", CharacterName.Songohan, Face.NormalL);
        }
        //まだ武道会１回戦を終了していない
        else if (stage1.indream && @global.endcontents_fight == 1)
        {
            yield return Dialogue("hint2-0", CharacterName.Songohan, Face.NormalL);
        }
        //悟飯が仲間になっていない
        else if (stage1.indream && @global.endcontents_fight >= 2)
        {
            yield return Dialogue("hint3-0", CharacterName.Songohan, Face.NormalL);
        }
    }
}
