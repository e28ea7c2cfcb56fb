/*
 * Plays the three-line hint0 until stage28.init0 is true; its last line is called without a
 * character. After that it plays Yajirobe's hint1-0.
 */
using System.Collections;
using Cydetec;

public class hint28 : MenuScript
{
    public IEnumerator Run()
    {
        //天下一武道会、ゲスト：亀仙人と天津飯が様子を見に来た場合
        if (!stage28.init0)
        {
            yield return Dialogue("hint0-0", CharacterName.Tenshinhan, Face.NormalL);
            yield return Dialogue("hint0-1", CharacterName.Kamesennin, Face.NormalR);
            yield return Dialogue("hint0-2");
        }
        else
        {
            yield return Dialogue("hint1-0", CharacterName.Yajirobe, Face.NormalL);
        }
    }
}
