/*
 * Invention screen tutorial coroutine whose body runs only while global.tutorial3 is false. After
 * any level load finishes, it plays dialogue, points an arrow at the upgrade button, and then
 * reuses the same arrow for an unlock image before removing it. The flag is set at the end, and
 * input is enabled on both paths, so later runs go straight to enabling input.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class tutorial3 : MenuScript
{
    public IEnumerator Run()
    {
        if (!global.tutorial3)
        {
            while (Application.isLoadingLevel) yield return 0;

            yield return Wait(0.5f);
            yield return Dialogue("tutorial0-0", false, false);
            yield return Dialogue("tutorial0-1", CharacterName.Bulma, Face.NormalL);

            UISprite arrow = CreateArrow();

            // アップグレードボタン押してみて。
            UIView button = ActiveScreen["invention_top"]["0"]["button"];
            arrow.Position = button.WorldPosition;
            arrow.Z = 800f;
            yield return Wait(2f);
            // The arrow is hidden rather than removed so it can be shown again at the unlock
            // image.
            arrow.Active = false;

            yield return Dialogue("tutorial0-2", CharacterName.Bulma, Face.NormalL);

            // アップグレードしましたメッセージ
            yield return Dialogue("tutorial0-3", false, false);
            yield return Dialogue("tutorial0-4", CharacterName.Bulma, Face.NormalL);

            // アップグレードの開放スキルを見て      
            UIView item = ActiveScreen["PageView"]["invention_top_board"]["0"]["0"]["image"];
            arrow.Position = item.WorldPosition;
            arrow.Z = 800f;
            // The arrow is reactivated and its animation restarted, because it was hidden after
            // the first pointer.
            arrow.Active = true;
            arrow.Sprite.Play();

            yield return Wait(2f);
            arrow.RemoveSelf();

            yield return Dialogue("tutorial0-5", CharacterName.Bulma, Face.NormalL);

            global.tutorial3 = true;
        }

        ActiveScreen.UserInteraction = true;
        yield break;
    }
}
