/*
 * Lists quest stages in pages and starts a quest when the player confirms one. Picking a stage
 * opens a yes/no window. On yes, the quest's stage and start time are stored and the number of
 * items to gather is rolled and clamped. Each item's number and material are then rolled, the data
 * is saved and a notification is scheduled for the stage's duration. A walking animation follows,
 * and when it ends input is restored and the screen returns to the previous one.
 */
using UnityEngine;
using System;
using System.Text;

public class InventionStageScreen : AbstractMenuScreen
{
    PageView pageView;

    public InventionStageScreen()
    {
    }

    public static InventionStageScreen CreateScreen()
    {
        InventionStageScreen screen = new GameObject("InventionStageScreen").AddComponent<InventionStageScreen>();
        screen.ScriptExecutor = MenuScriptExecutor.CreateScript(screen, "tutorial4");
        return screen;
    }

    protected override void InitMenuScreen(System.Action<Cydetec.UIPanel> loaded)
    {
        Banners.EnableBanner = false;

        Cydetec.UIPanel.CreatePanelFromScene("invention_quest", p => {

            OnSceneLoaded(p);

            loaded(p);
        });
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
        Cydetec.UIPanel pagePanel = panel["panelpage"] as Cydetec.UIPanel;
        pageView = PageView.CreatePage(CreateBoard, () => { }, () => { panel.UserInteraction = true; });
        pageView.Z = 100;
        Add(pageView);

        // Rounds up to whole pages of four: 9 stages give 2 full pages plus 1, so 3 pages.
        int pageCount = InventionStageData.StateCount / 4;
        pageCount += (InventionStageData.StateCount % 4 == 0) ? 0 : 1;

        pageView.SetPageIcon(pagePanel["on"], pagePanel["off"], pageCount, 0);
        pagePanel["button_back"].Click += onClickPageBack;
        pagePanel["button_next"].Click += onClickPageNext;
    }

    private AbstractPageBoard CreateBoard(Cydetec.UIPanel.SceneLoadedCallBack cb)
    {
        return InventionStageBoard.CreateBoard(cb, (board, stage) =>
        {
            CreateYesNoWindow(board, stage);
        });
    }

    private void CreateYesNoWindow(InventionStageBoard board, InventionStage stage)
    {
        UserInteraction = false;
        Cydetec.UIApplication.Get(MenuSceneName).UserInteraction = false;

        var yesNoWindow = InventionYesNoWindow.CreateWindow(stage, (v, select) =>
        {
            if (select == YesNoWindow.Selection.Yes)
            {
                InventionStage.QuestStageId = stage.Data.Id;
                InventionStage.QuestStartTime = Cydetec.UnixTime.UnixTimeSeconds;
                // In debug mode the start time is moved back by the stage's full duration.
                if (GameDebug.InventionDebug)
                {
                    InventionStage.QuestStartTime -= stage.Data.TimeSeconds;
                }

                string nt = "invention_3";
                // A random rate entry adds its Count to the item total, and a Count of 5 or more
                // switches to the "invention_2" notification text.
                InventionStageMaterialRateData materialRate = InventionStageMaterialRateData.GetRandom();
                if (materialRate.Count >= 5)
                {
                    nt = "invention_2";
                }

                int itemCount = stage.Data.Count + materialRate.Count;
                itemCount += InventionBag.GetCompleteGroupCount();
                itemCount += InventionStage.BonusGetCount;
                // The total is stage count + rate count + completed groups + bonus, clamped to
                // 1..ItemMax: 3 + 2 + 1 + 0 gives 6 unless ItemMax is lower.
                itemCount = Mathf.Clamp(itemCount, 1, InventionStage.ItemMax);

                InventionStage.StageGetItems.Clear();
                for (int i = 0; i < itemCount; ++i)
                {
                    InventionGetItem data = new InventionGetItem();
                    data.number = stage.Data.GetRandomNumber();
                    data.itemId = stage.Data.GetMaterial(data.number);
                    InventionStage.StageGetItems.Add(data);

                    // Any item numbered 3 or higher switches to the "invention_1" text, overriding
                    // the choice made from the rate.
                    if (data.number >= 3)
                    {
                        nt = "invention_1";
                    }
                }

                SaveData.Write();

                // 通知スケジュール
                ScheduleNotification.NotificationSeconds("invention", stage.Data.TimeSeconds, Cydetec.TextResources.GetString("notification", nt));

                v.RemoveSelf();

                // The window is removed before the walk animation starts. Input stays off through
                // both and comes back only when the walk finishes.
                CreateStartAnimWindow(board, stage);
            }
            else
            {
                // Declining turns input back on for both the menu scene and this screen.
                Cydetec.UIApplication.Get(MenuSceneName).UserInteraction = true;
                UserInteraction = true;

                v.RemoveSelf();
            }
        });

        Cydetec.UIApplication.Add(yesNoWindow);
    }

    private void CreateStartAnimWindow(InventionStageBoard board, InventionStage stage)
    {
		var backUpBGM = Cydetec.SoundPlayer.LastBGM;
		Cydetec.SoundPlayer.StopBGM();
		Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_fanfare", 1, backUpBGM, 0);

        UserInteraction = false;
        Cydetec.UIApplication.Get(MenuSceneName).UserInteraction = false;

        var panel = InventionStageWalkPanel.Create(v => {
            Cydetec.UIApplication.Get(MenuSceneName).UserInteraction = true;
            UserInteraction = true;

            v.RemoveSelf();
            PrevScreen();
        });

        Cydetec.UIApplication.Add(panel);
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
}
