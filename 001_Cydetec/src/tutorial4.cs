/*
 * One-time stage board tutorial: if global.tutorial4 is unset, it plays dialogue, points an arrow
 * at the first stage image for two seconds and then sets the flag. Input is enabled either way.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class tutorial4 : MenuScript
{
    public IEnumerator Run()
    {
        if (!global.tutorial4)
        {
            yield return Wait(1f);
            yield return Dialogue("tutorial0-0", false, false);
            yield return Dialogue("tutorial0-1", CharacterName.Bulma, Face.NormalL);

            UISprite arrow = CreateArrow();

            // ステージを見てみて。
            UIView item = ActiveScreen["PageView"]["InventionStageBoard"]["0"]["0"]["image"];
            arrow.Position = item.WorldPosition;
            arrow.Z = 800f;
            yield return Wait(2f);
            arrow.RemoveSelf();

            yield return Dialogue("tutorial0-2", CharacterName.Bulma, Face.NormalL);
            global.tutorial4 = true;
        }

        ActiveScreen.UserInteraction = true;
        yield break;
    }

}
