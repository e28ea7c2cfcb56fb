/*
 * Runs the invention top screen: a paged view of invention groups above a bottom area that
 * switches between start-quest, countdown and result panels. The bottom area is refreshed on load,
 * on resume and about once a second from RunView, based on whether a quest is running and how much
 * time is left. Tapping an invention opens a detail screen with input blocked here. When that
 * screen closes, the board is refreshed, data is saved and the invention's group is checked for
 * completion. Completing a group plays a fanfare and a clear animation.
 */
using UnityEngine;
using System;

public class InventionScreen : AbstractMenuScreen
{
    PageView pageView;
    Cydetec.UIPanel mainPanel;
    Cydetec.UIPanel groupPanel;
    /// <summary>
    /// Seconds added up since the last bottom-button refresh.
    /// </summary>
    float updateWaitTime;

    public InventionScreen()
    {
    }

    public static InventionScreen CreateScreen()
    {
        InventionScreen screen = new GameObject("InventionScreen").AddComponent<InventionScreen>();
        screen.ScriptExecutor = MenuScriptExecutor.CreateScript(screen, "tutorial3");
        return screen;
    }

    protected override void InitMenuScreen(System.Action<Cydetec.UIPanel> loaded)
    {
        Banners.EnableBanner = false;

        Cydetec.UIPanel.CreatePanelFromScene("invention_top", p => {

            OnSceneLoaded(p);

            loaded(p);
        });
    }

    protected override void RunView()
    {
        base.RunView();

        updateWaitTime += Time.deltaTime;
        // Limits the refresh to once per second; the overshoot is dropped on reset, so 1.02 goes
        // back to 0.
        if (updateWaitTime >= 1)
        {
            updateWaitTime = 0;
            SetBottomButton();
        }
    }

    protected override void ResumeScreen()
    {
        base.ResumeScreen();
        SetBottomButton();

        // The page is drawn again on resume, so it shows changes made while another screen was on
        // top.
        pageView.UpdatePage();
    }

    protected override void PrevScreen()
    {
        PrevLevel();
    }

    protected override void LoadBG()
    {
    }



    private void OnSceneLoaded(Cydetec.UIPanel panel)
    {
        mainPanel = panel;
        mainPanel["0"]["button"].Click += onClickQuest;
        mainPanel["2"]["button"].Click += onClickResult;
        SetBottomButton();

        // Opens on the page indexed by the number of completed groups, wrapping around: with 5
        // groups, 2 completed opens page 2 and 5 completed opens page 0.
        int page = InventionBag.GetCompleteGroupCount() % InventionData.GetGroupCount();
        Cydetec.UIPanel pagePanel = panel["panelpage"] as Cydetec.UIPanel;
        pageView = PageView.CreatePage(CreateBoard, () => { SetGroupLabel(); }, () => { panel.UserInteraction = true; });
        Add(pageView);
        pageView.SetPageIcon(pagePanel["on"], pagePanel["off"], InventionData.GetGroupCount(), page);
        pagePanel["button_back"].Click += onClickPageBack;
        pagePanel["button_next"].Click += onClickPageNext;

        groupPanel = panel["set_panel00"] as Cydetec.UIPanel;
        SetGroupLabel();
    }

    private AbstractPageBoard CreateBoard(Cydetec.UIPanel.SceneLoadedCallBack cb)
    {
        return InventionBoard.CreateInventionBoard(cb, (board, invention) =>
        {
            // This screen and the menu scene both stop taking input while the detail screen is
            // open, and its close callback turns both back on.
            UserInteraction = false;
            Cydetec.UIApplication.Get(MenuSceneName).UserInteraction = false;
            Cydetec.UIApplication.Add(InventionDetailScreen.CreateScreen(invention, (v) =>
            {
                board.ResetPage();
                SaveData.Write();

                Cydetec.UIApplication.Get(MenuSceneName).UserInteraction = true;
                UserInteraction = true;

                // The completion check runs only after input is restored, and it turns input off
                // again if a group has just been completed.
                CheckGroupComplete(invention);
            }));
        });
    }

    private void onClickPageNext(Cydetec.UIView obj)
    {
        UserInteraction = false;
        pageView.NextPage(() => {
            UserInteraction = true;
        });
    }

    private void onClickPageBack(Cydetec.UIView obj)
    {
        UserInteraction = false;
        pageView.PrevPage(() => {
            UserInteraction = true;
        });
    }

    private void onClickQuest(Cydetec.UIView obj)
    {
        ConnectLevel(InventionStageScreen.CreateScreen());
    }

    private void onClickResult(Cydetec.UIView obj)
    {
        ConnectLevel(InventionResultScreen.CreateScreen());
    }

    private void SetGroupLabel()
    {
        string groupId = InventionData.GetGroupId(pageView.Now);
        (groupPanel["setname"] as Cydetec.UIPanel).ForEach(v => v.Active = false);
        groupPanel["setname"][pageView.Now + ""].Active = true;
        if (InventionBag.IsGroupCompleted(groupId))
        {
            groupPanel["set_comp"].Active = true;
        }
        else
        {
            groupPanel["set_comp"].Active = false;
        }
    }

    private void CheckGroupComplete(Invention invention)
    {
        if (InventionBag.CanGroupCompleted(invention.Data.SetId))
        {
            InventionBag.SetGroupCompleted(invention.Data.SetId, true);

			var backUpBGM = Cydetec.SoundPlayer.LastBGM;
			Cydetec.SoundPlayer.StopBGM();
			// The current BGM is captured before stopping, and it is passed to PlayBGM together
			// with the fanfare.
			Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_fanfare", 1, backUpBGM, 0);

            UserInteraction = false;
            // A copy of the "set_clear" sprite is played once and removed when finished, while the
            // template sprite stays in the panel. Input comes back only in its finish handler.
            var sprite = UnityEngine.Object.Instantiate(groupPanel["set_clear"]) as UISprite;
            sprite.Active = true;

            sprite.PlayCount = 1;
            sprite.RemoveOnFinished = true;
            sprite.FinishHandler += v =>
            {
                SetGroupLabel();
                SaveData.Write();

                sprite.Active = false;
                UserInteraction = true;
            };

            groupPanel.Add(sprite);
        }
    }

    public void SetBottomButton()
    {
        // Three states: a quest whose time is up shows panel 2, a running quest shows panel 1 with
        // the countdown, and no quest shows panel 0.
        if (InventionStage.IsQuest
            && (InventionStage.QuestRestTime <= 0))
        {
            // The expansion animation plays only when the panel is switched on, not on every
            // once-a-second refresh.
            if (!mainPanel["2"].Active)
            {
                mainPanel["2"].Active = true;
                foreach (var v in mainPanel["2"] as Cydetec.UIPanel)
                {
                    ExpansionAnimation(v);
                }
            }
            mainPanel["0"].Active = false;
            mainPanel["1"].Active = false;
            mainPanel["2"].Active = true;
        }
        else if (InventionStage.IsQuest)
        {
            if (!mainPanel["1"].Active)
            {
                mainPanel["1"].Active = true;
                foreach (var v in mainPanel["1"] as Cydetec.UIPanel)
                {
                    ExpansionAnimation(v);
                }
            }
            mainPanel["0"].Active = false;
            mainPanel["1"].Active = true;
            mainPanel["2"].Active = false;

            (mainPanel["1"]["num0"] as Cydetec.UINumber).Number = (InventionStage.QuestRestTimeSeconds / 60) % 60;
            (mainPanel["1"]["num1"] as Cydetec.UINumber).Number = InventionStage.QuestRestTimeSeconds % 60;
        }
        else
        {
            if (!mainPanel["0"].Active)
            {
                mainPanel["0"].Active = true;
                foreach (var v in mainPanel["0"] as Cydetec.UIPanel)
                {
                    ExpansionAnimation(v);
                }
            }
            mainPanel["0"].Active = true;
            mainPanel["1"].Active = false;
            mainPanel["2"].Active = false;
        }
    }
}
