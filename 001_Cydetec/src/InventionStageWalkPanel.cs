/*
 * Loads the quest start scene asynchronously and shows the chosen stage. Once the start sprite has
 * played once, it passes itself to the supplied callback. It never removes itself, so removal is
 * left to that callback.
 */
using System;
using UnityEngine;
using Cydetec;

public class InventionStageWalkPanel : Cydetec.UIPanel
{
    public static InventionStageWalkPanel Create(Action<InventionStageWalkPanel> finished)
    {
        InventionStageWalkPanel obj = new GameObject("InventionStageWalkPanel").AddComponent<InventionStageWalkPanel>();
        obj.Finished = finished;
        obj.LoadLevelAsync("invention_quest_start", obj.OnSceneLoaded);
        return obj;
    }

    Action<InventionStageWalkPanel> Finished
    {
        get;
        set;
    }

    private void OnSceneLoaded(Cydetec.UIPanel panel)
    {
        panel["stage"][InventionStage.QuestStageId].Active = true;

        UISprite sprite = panel["sprite_start"] as UISprite;
        sprite.PlayCount = 1;
        sprite.FinishHandler += s => {
            Finished(this);
        };
    }
}
