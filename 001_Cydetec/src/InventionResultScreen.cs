/*
 * Shows the materials gathered by a finished quest and lets the player collect them one at a time
 * or all at once. On scene load it shows the quest's stage and lays out one tappable slot per
 * gathered entry. At the same point it credits every material to the bag, records the entries as
 * the stage's previous items, clears the quest flag and saves. Tapping a slot only plays the
 * pickup animation and the name popup. Once every entry is marked as taken, the OK button replaces
 * the all button, and leaving the screen records a material achievement.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class InventionResultScreen : AbstractMenuScreen
{
    Cydetec.UIPanel mainPanel;

    public InventionResultScreen()
    {
    }

    public static InventionResultScreen CreateScreen()
    {
        InventionResultScreen screen = new GameObject("InventionResultScreen").AddComponent<InventionResultScreen>();
        screen.ScriptExecutor = MenuScriptExecutor.CreateScript(screen, "tutorial5");
        return screen;
    }

    protected override void InitMenuScreen(System.Action<Cydetec.UIPanel> loaded)
    {
        // Banners are disabled and every scheduled notification is cleared as soon as this screen
        // starts.
        Banners.EnableBanner = false;
        ScheduleNotification.ClearAllNotifications();

        Cydetec.UIPanel.CreatePanelFromScene("invention_result", p => {

            OnSceneLoaded(p);

            loaded(p);
        });
    }

    protected override void LoadMenuButton()
    {
    }

    protected override void PrevScreen()
    {
        Achievement.Unlock(InventionBag.GetMaterialCount(), "material");

        // When this screen was opened from the invention top screen it returns there; otherwise a
        // new top screen replaces this one.
        if (Prev is InventionScreen)
        {
            PrevLevel();
        }
        else
        {
            ReplaceLevel(InventionScreen.CreateScreen());
        }
    }

    protected override void LoadBG()
    {
    }



    protected override void SetTabAnimation(Cydetec.UIPanel tab)
    {
		//NOP
    }

    private void OnSceneLoaded(Cydetec.UIPanel panel)
    {
        mainPanel = panel;
        mainPanel["stage"][InventionStage.QuestStageId].Active = true;
        mainPanel["tab"].Active = false;
        mainPanel["button_all"].Active = true;
        mainPanel["button_all"].Click += OnGetAllClick;
        mainPanel["button_ok"].Active = false;
        mainPanel["button_ok"].Click += OnOkClick;
        mainPanel["item_name"].Active = false;
        mainPanel["getname"].Active = false;

        SetStageItem();

        panel.UserInteraction = true;
        UserInteraction = true;
    }

    private void OnOkClick(Cydetec.UIView obj)
    {
        PrevScreen();
    }

    private void OnGetAllClick(Cydetec.UIView obj)
    {
        mainPanel["button_all"].Active = false;
        StartCoroutine(GetAllItemCoroutine());
    }

    private System.Collections.IEnumerator GetAllItemCoroutine()
    {
        UserInteraction = false;

        // Entries already taken are skipped without waiting, so only pending ones are spaced 0.5
        // seconds apart.
        for (int i = 0; i < InventionStage.StageGetItems.Count; ++i)
        {
            var data = InventionStage.StageGetItems[i];
            if (data.geted == false)
            {
                GetItem(i);
                yield return new WaitForSeconds(0.5f);
            }
        }

        UserInteraction = true;
    }

    private void SetStageItem()
    {
        InventionStage stage = InventionStage.Get(InventionStage.QuestStageId);
        int count = InventionStage.StageGetItems.Count;
        Cydetec.UIPanel itemPanel = mainPanel["item"] as Cydetec.UIPanel;

        for (int i = 0; i < count; i++)
        {
            InventionGetItem data = InventionStage.StageGetItems[i];

            // Each slot is named by its index and holds one variant per item number, named "get"
            // plus the number, so the entry's number picks which variant is shown.
            Cydetec.UIView itemView = itemPanel[i + ""]["get" + data.number];
            itemView.Active = true;
            itemView.UserInteraction = true;
            itemView["item"].Active = true;
            ExpansionAnimation(itemView["item"]);
            itemView["item"].UserInteraction = true;
            itemView["anime"].Active = false;
            itemView.Click += v => {

                // The index comes from the name of the clicked view's parent slot, not from the
                // loop variable.
                int index = int.Parse(v.Parent.name);
                GetItem(index);
            };
        }

        // Materials are credited here at load, whether or not the player taps each entry
        // afterwards.
        foreach (var v in InventionStage.StageGetItems)
        {
            InventionBag.AddMaterial(v.itemId, 1);
        }

        // クエストしたマーカーをつけておく
        stage.PrevItems.Clear();
        foreach (var v in InventionStage.StageGetItems)
        {
            stage.PrevItems.Add(v.itemId);
        }
        stage.ShapePrevItems();

        // The quest flag is cleared before the save, so the saved state no longer has a quest
        // running.
        InventionStage.IsQuest = false; // クエスト受領済み
        SaveData.Write();
    }

    private void GetItem(int index)
    {
        // Entries already taken skip the animation but still reach the completion check below.
        if (!InventionStage.StageGetItems[index].geted)
        {
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_select");

            InventionStage.StageGetItems[index].geted = true;

            Cydetec.UIPanel itemPanel = mainPanel["item"] as Cydetec.UIPanel;
            Cydetec.UIView itemView = itemPanel[index + ""]["get" + InventionStage.StageGetItems[index].number];
            itemView.UserInteraction = false;

            itemView["item"].Active = false;
            itemView["anime"].Active = true;

            var sprite = itemView["anime"] as UISprite;
            sprite.PlayCount = 1;

            mainPanel["item_name"].Active = true;
            mainPanel["getname"].Active = true;
            string name = InventionMaterial.GetDisplayName(InventionStage.StageGetItems[index].itemId);
            (mainPanel["item_name"] as Cydetec.UILabel).Text = Cydetec.TextResources.GetString("window", "invention_get_material").Replace("%N", name);
            mainPanel["item_name"].RemoveTransitions();
            // The tween to full scale is queued before the scale is set to zero, so the name pops
            // out from nothing. RemoveTransitions drops a popup still running from a previous
            // pickup.
            mainPanel["item_name"].To(Cydetec.Easing.OutBounce, "scalex", 1f, "scaley", 1f, "time", 0.5f);
            mainPanel["item_name"].ScaleX = 0f;
            mainPanel["item_name"].ScaleY = 0f;
        }

        // Returns while any entry is untaken; only when all are taken are the all button hidden
        // and the OK button shown.
        foreach (var v in InventionStage.StageGetItems)
        {
            if (v.geted == false)
            {
                return;
            }
        }

        mainPanel["button_all"].Active = false;
        mainPanel["button_ok"].Active = true;
    }
}
