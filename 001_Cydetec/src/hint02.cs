/*
 * Plays Bulma's hint0-0 while stage2.kikyu is false and hint1-0 once it is true.
 */
using System.Collections;

public class hint02 : MenuScript
{
    public IEnumerator Run()
    {
        //スタート３日前から貴族の家へ行けるので、ヒント０
        if (stage2.kikyu == false)
        {
            yield return Dialogue("hint0-0", CharacterName.Bulma, Face.NormalL);
        }
        //貴族の家へ行った場合はヒント１
        else if (stage2.kikyu == true)
        {
            yield return Dialogue("hint1-0", CharacterName.Bulma, Face.NormalL);
        }
    }
}
