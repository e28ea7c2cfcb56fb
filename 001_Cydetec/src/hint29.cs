/*
 * Chooses by stage29.drum, then stage29.drum2. It plays three lines before drum is set, a Goku and
 * Doramu exchange while drum2 is still false, and a three-line hint once both are true. drum2 is
 * not read while drum is false.
 */
using System.Collections;
using Cydetec;

public class hint29 : MenuScript
{
    public IEnumerator Run()
    {
        //鼓返却前
        if (!stage29.drum)
        {
            yield return Dialogue("hint0-0", CharacterName.Piccolo_young, Face.NormalL);
            yield return Dialogue("hint0-1", CharacterName.Tenshinhan, Face.AngryR);
            yield return Dialogue("hint0-2");
        }
        //鼓返却後、ドラム戦前
        else if (!stage29.drum2)
        {
            yield return Dialogue("hint1-0", CharacterName.Goku, Face.NormalL);
            yield return Dialogue("hint1-1", CharacterName.Doramu, Face.NormalR);
        }
        //ドラム戦後
        else
        {
            yield return Dialogue("hint2-0", CharacterName.Goku, Face.NormalL);
            yield return Dialogue("hint2-1", CharacterName.Tenshinhan, Face.NormalR);
            yield return Dialogue("hint2-2", CharacterName.Bulma, Face.ConfuseR);
        }
    }
}
