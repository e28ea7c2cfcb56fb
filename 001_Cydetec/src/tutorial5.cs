/*
 * One-time result screen tutorial guarded by global.tutorial5. It points an arrow at the first
 * result image, hides it for one dialogue line, and then shows it on the all-results button before
 * removing it and setting the flag. Input is enabled whether or not the tutorial ran.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class tutorial5 : MenuScript
{
    public IEnumerator Run()
    {
        if (!global.tutorial5)
        {
            yield return Wait(1f);
            yield return Dialogue("tutorial0-0", false, false);
            yield return Dialogue("tutorial0-1", CharacterName.Bulma, Face.NormalL);

            UISprite arrow = CreateArrow();

            // 実行結果画面の結果ウィンドウを押してみて。
            UIView button = ActiveScreen["invention_result"]["stage"]["0"]["image"];
            arrow.Position = button.WorldPosition;
            arrow.Z = 800f;
            yield return Wait(2f);
            // Hiding keeps the arrow so it can be reused at the second button.
            arrow.Active = false;

            yield return Dialogue("tutorial0-2", CharacterName.Bulma, Face.NormalL);

            // 実行結果画面の結果画面でOKボタンを押してみて。
            button = ActiveScreen["invention_result"]["button_all"];
            arrow.Position = button.WorldPosition;
            arrow.Z = 800f;
            arrow.Active = true;
            arrow.Sprite.Play();
            yield return Wait(2f);
            arrow.RemoveSelf();

            yield return Dialogue("tutorial0-3", CharacterName.Bulma, Face.NormalL);

            global.tutorial5 = true;
        }

        ActiveScreen.UserInteraction = true;
        yield break;
    }
}
