/*
 * Battle speech window. Creation prepends a colour tag to the text. Init then loads
 * "battle_window" asynchronously and keeps the label and name box hidden. After 0.2 s,
 * DisplayDialogue creates a Dialogue with a zero interval, and its callback copies each update
 * into the label. The callback also enables taps only once a page is complete. Each tap either
 * fades out and advances a page, or calls Finished and removes the window.
 */
using System;
using System.Collections;
using Cydetec;
using UnityEngine;

public class DialogueBattleWindow : UIPanel
{
    private static readonly float DisplayTextTime = 0.2f;
    private static readonly float FadeTextTime = 0.3f;

    private Dialogue Dialogue { get; set; }

    private UIPanel MainPanel { get; set; }
    private UIPanel NamePanel { get; set; }

    private UILabel Label { get; set; }

    private string CharaName { get; set; }

    private Action<DialogueBattleWindow> Finished { get; set; }

    public static DialogueBattleWindow CreateDialogueBattleWindow(string chara, string text, Action<DialogueBattleWindow> finished)
	{
		DialogueBattleWindow win = new GameObject("DialogueBattleWindow").AddComponent<DialogueBattleWindow>();
		// Dialogue treats this as an opening tag and appends the matching "</color>" to the text
		// it reports.
		text = "<color=#581d00ff>" + text;
		win.Init (chara, text, finished);
		return win;
	}

	protected override void RunView()
	{
        // MainPanel stays null until the asynchronous load finishes, so nothing runs or skips
        // before then.
        if (MainPanel != null)
        {
            MainPanel.Run();
            if (GameDebug.IsSkip)
            {
                if (Finished != null)
                {
                    Finished(this);
                }
                RemoveSelf();
            }
        }
	}

    /// <summary>
    /// Reporting every point as inside makes a tap anywhere on screen reach OnClicked.
    /// </summary>
    public override bool Contains(float x, float y)
    {
        return true;
    }

	protected override void OnClicked (Vector2 v, bool hit)
	{
        // With 3 pages, a tap on page 0 or 1 advances; a tap on page 2 finishes the window.
        if (Dialogue.HasNext)
        {
            StartCoroutine(NextPage());
        }
        else
        {
            // ダイアログ終了
            if (Finished != null)
            {
                Finished(this);
            }
            RemoveSelf();
        }
	}

    void Init(string chara, string text, Action<DialogueBattleWindow> finished)
    {
        CharaName = chara;
        Finished = finished;

        MainPanel = null;
        UIPanel.CreatePanelFromSceneAsync("battle_window", panel =>{
            MainPanel = panel;
            Add(MainPanel);

            Label = MainPanel["label"] as UILabel;
            Label.Text = string.Empty;
            Label.Active = false;

            NamePanel = MainPanel["win_name"] as UIPanel;
            NamePanel.Active = false;

            (NamePanel["label_name"] as UILabel).Text = CharaName == null ? string.Empty : CharaName;

            StartCoroutine(DisplayDialogue(text, DisplayTextTime));
        });
    }

    private IEnumerator DisplayDialogue(string text, float wait)
    {
        yield return new WaitForSeconds(wait);

        // A zero interval makes Dialogue output the whole page at once. The third callback
        // argument is true only when the page is complete.
        Dialogue = Dialogue.CreateDialogue(text, 0, (d, t, b) =>
            {
                Label.Text = t;
                UserInteraction = b;
            });
        Label.Active = true;
        if (CharaName != null)
        {
            NamePanel.Active = true;
        }
        Dialogue.SetParent(this);
		UserInteraction = true;
    }

    private IEnumerator NextPage()
    {
        // タップ受付を一端停止
        UserInteraction = false;

        // フェードアウト
        Label.To(Easing.OutExpo, "alpha", 0, "time", FadeTextTime);
        // Taps stay disabled until the fade ends. Next then clears the label through the callback,
        // and alpha is restored to 1.
        while (Label.IsTransition)
        {
            yield return 0;
        }

        // テキスト更新
        Dialogue.Next();
		Label.ColorA = 1.0f;

        UserInteraction = true;
    }
}
