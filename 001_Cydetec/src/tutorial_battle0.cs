/*
 * Battle tutorial coroutine. After an opening battle dialogue, it places an arrow near the first
 * item on the battle item board, switches off input on the skill button and every board item, and
 * then re-enables only the first item and the screen. BattleDialogue shows a battle message window
 * and yields each frame until the window's callback clears a local flag, returning at once when
 * debug skip is on.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class tutorial_battle0 : MenuScript
{
    public IEnumerator Run()
    {
        yield return Wait(1f);
        yield return BattleDialogue("tutorial_battle0-0");

        UISprite arrow = CreateArrow();
        arrow.Position = ActiveScreen["ItemPageView"]["BattleItemBoard"]["0"].WorldPosition;
        // The arrow is shifted 60 units on y and raised 100 on z from the item's world position.
        arrow.Y -= 60f;
        arrow.Z += 100f;
        ActiveScreen.Add(arrow);

        // クリックさせたくないコマンドのステージの子のインタラクティブを切っておく
        {
            // つかうボタン
            ActiveScreen["use_board_skill"].UserInteraction = false;

            foreach (UIView v in ActiveScreen["ItemPageView"]["BattleItemBoard"] as UIPanel)
            {
                v.UserInteraction = false;
            }
        }

        // This runs after the loop has disabled every item, so only the first item takes input
        // again.
        ActiveScreen["ItemPageView"]["BattleItemBoard"]["0"].UserInteraction = true;
        ActiveScreen.UserInteraction = true;

        while (true)
        {
            yield return Wait(0.1f);
        }
    }

    protected IEnumerator BattleDialogue(string filename)
    {
        // スキップデバッグの時はスルー
        if (GameDebug.IsSkip)
        {
            yield break;
        }

        // ここに余計なリソースを搭載しているので破棄する
        CydetecResources.Unload();

        // The close callback clears this flag, and that ends the wait loop below.
        bool waitFlag = true;
        DialogueBattleWindow messageWindow = DialogueBattleWindow.CreateDialogueBattleWindow(null, TextResources.GetString("dialogue/" + DialogueName, filename), delegate(DialogueBattleWindow v)
            {
                waitFlag = false;
            });

        UIApplication.Add(messageWindow);

        // ここで搭載した分は不要なので破棄する
        CydetecResources.Unload();

        while (waitFlag)
        {
            yield return 0;
        }
    }
}
