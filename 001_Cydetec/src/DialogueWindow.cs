/*
 * Conversation window. Init loads the given scene asynchronously and picks out the message label,
 * tap marker and window image. If character data is given, it shows the name and may also load a
 * face scene. The window scales up from zero, then shows the name box and starts DisplayDialogue.
 * DisplayDialogue waits for the face, shows it, waits 0.2 s and creates a Dialogue. When a page
 * completes, the callback does one of three things: with AutoSkip it advances on its own; on the
 * last page with CanRemain set it finishes but keeps the window; otherwise it shows the tap marker
 * and waits for a tap. NextPage either fades out and moves to the next page or calls RemoveWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cydetec;
using UnityEngine;

public class DialogueWindow : UIView
{
    private static readonly float DisplayTextTime = 0.2f;
    private static readonly float FadeTextTime = 0.3f;

    private Dialogue Dialogue { get; set; }

    private UIPanel LayoutPanel { get; set; }
    private UILabel Label { get; set; }
    private UIImage WindowImage { get; set; }
    private UISprite PageSprite { get; set; }
    private UIPanel FacePanel { get; set; }
    private bool IsFaceLoading { get; set; }

    public bool CanRemain { get; set; }
    public bool AutoSkip { get; set; }

    public Action<DialogueWindow> Finished;

    public static DialogueWindow CreateDialogueWindow(string scene, string text, FieldCharacterData data = null, Face face = Face.None)
    {
        DialogueWindow win = new GameObject("DialogueWindow").AddComponent<DialogueWindow>();
        win.Init(scene, text, data, face);
        return win;
    }

    protected override void RunView()
    {
        LayoutPanel.Run();
        // Dialogue is non-null only after the opening animation and delays, so a debug skip cannot
        // fire before the text starts.
        if (GameDebug.IsSkip && Dialogue != null)
        {
            if (Finished != null)
            {
                Finished(this);
            }
            RemoveSelf();
        }
    }
    
    public override bool Contains(float x, float y)
    {
        // Taps count only when no level is loading, the face is ready, and the tap marker is
        // showing (or not found yet). Taps during typing are ignored.
        if (!Application.isLoadingLevel && !IsFaceLoading)
        {
            return PageSprite == null ? true : PageSprite.Active;
        }
        return false;
    }
    
    protected override void OnClicked(Vector2 v, bool hit)
    {
        StartCoroutine(NextPage());
    }
    
    public void OnDestroy()
    {
        CydetecResources.Unload();
    }
    
    void Init(string scene, string text, FieldCharacterData data = null, Face face = Face.None)
    {
        LayoutPanel = UIPanel.CreatePanelFromSceneAsync(scene, panel => 
        {
            // The scene panel's Z moves onto the window, and the panel's own Z becomes 0.
            Z = panel.Z;
            panel.Z = 0;
            
            Label = panel["label_message"] as UILabel;
            Label.Text = string.Empty;
            PageSprite = panel["message_tap"] as UISprite;
            WindowImage = panel["talk_window"] as UIImage;
            if (data != null)
            {
                (panel["win_name"]["label_name"] as UILabel).Text = data.DisplayName;
                if (face != Face.None && !string.IsNullOrEmpty(data.FaceScene))
                {
                    // While this is set, Contains rejects taps and DisplayDialogue waits. The face
                    // panel stays hidden until DisplayDialogue turns it on.
                    IsFaceLoading = true;
                    FacePanel = UIPanel.CreatePanelFromSceneAsync(data.FaceScene, p =>
                    {
                        p[data.GetFaceName(face)].Active = true;
                        p.SetParent(this);
                        p.Active = false;
                        IsFaceLoading = false;
                    });
                }
            }
            // The window starts at zero scale. Text only begins after the 0.3 s scale-up
            // completes.
            WindowImage.Scale = new Vector3(0, 0, 1);
            WindowImage.To (o =>{
                if(data != null)
                {
                    LayoutPanel["win_name"].Active = true;
                }
                StartCoroutine(DisplayDialogue(text, DisplayTextTime));
            }, Easing.OutBack, "time", 0.3f, "scaleX", 1, "scaleY", 1);
        });
        LayoutPanel.SetParent(this);
    }
    
    private IEnumerator DisplayDialogue(string text, float wait)
    {
        while (IsFaceLoading)
        {
            yield return 0;
        }
        if (FacePanel != null)
        {
            FacePanel.Active = true;
        }

        yield return new WaitForSeconds(wait);
        
        Dialogue = Dialogue.CreateDialogue(text, 0, (d, t, b) =>
            {
                Label.Text = t;
                if (b)
                {
                    if (AutoSkip)
                    {
                        StartCoroutine(NextPage());
                    }
                    else if(!d.HasNext && CanRemain)
                    {
                        RemoveWindow();
                    }
                    else
                    {
                        PageSprite.Active = true;
                        UserInteraction = true;
                    }
                }
            });
        Dialogue.SetParent(this);
    }

    private void RemoveWindow()
    {
        if (Finished != null)
        {
            Finished(this);
        }
        // With CanRemain set, the window stays in place after Finished.
        if (!CanRemain)
        {
            RemoveSelf();
        }
    }
    
    private IEnumerator NextPage()
    {
        // タップ受付を一端停止
        UserInteraction = false;
        if (PageSprite != null)
        {
            PageSprite.Active = false;
        }
        if (Dialogue.HasNext)
        {
            // フェードアウト
            Label.To(Easing.OutExpo, "alpha", 0, "time", FadeTextTime);
            while (Label.IsTransition)
            {
                yield return 0;
            }
            
            // テキスト更新
            Dialogue.Next();
            Label.ColorA = 1.0f;
            
            // 自動でページを進められるか
            UserInteraction = !AutoSkip;
        }
        else
        {
            RemoveWindow();
        }
    }


}
