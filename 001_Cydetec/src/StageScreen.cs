/*
 * Chapter map for one chapter. The "chapter" + Chapter scene holds a horizontally scrolling map
 * whose child panels are looked up by each StageData's Index. OnSceneLoaded hides stages that have
 * appeared but not yet been revealed, derives the page count from panel positions and wires taps.
 * StageAnimation then reveals those stages one at a time and sets IsAnimation so each reveal plays
 * once. Tapping a stage symbol scrolls it into view and opens a confirmation window that resets
 * the party and starts the field screen.
 */
using Cydetec;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageScreen : AbstractMenuScreen
{
    public StageScreen()
    {
    }

    private int Chapter { get; set; }

    private StageData[] Stages { get; set; }

    private int Page { get; set; }

    private int MaxPage { get; set; }

    private List<StageData> StageList { get; set; }

    private UIPanel Layouts { get; set; }

    private UIPanel ScrollPanel { get; set; }

    public static StageScreen CreateScreen(int chapter)
    {
        var screen = new GameObject("StageScreen").AddComponent<StageScreen>();
        screen.Chapter = chapter;
        return screen;
    }

    protected override void PrevScreen()
    {
        // Back leads to the chapter list through NextLevel.
        NextLevel(ChapterScreen.CreateScreen());
    }

    protected override void LoadBG()
    {
        // なんもしない
    }

    protected override void InitMenuScreen(Action<UIPanel> loaded)
    {
        Banners.EnableBanner = true;
        Stages = StageData.GetStages(Chapter);
        Layouts = UIPanel.CreatePanelFromScene("chapter" + Chapter, p =>
        {
            OnSceneLoaded(p);
            loaded(p);
        });
    }

    private void OnSceneLoaded(UIPanel panel)
    {
        StageList = new List<StageData>();

        ScrollPanel = panel["map"] as UIPanel;

        // A background shorter than the virtual screen is stretched vertically: a height of 800 on
        // a 960 screen multiplies ScaleY by 1.2.
        var clapHeight = ScrollPanel["stage_bg"]["stage1/2"].Height;
        if (clapHeight < VirtualScreen.Height)
        {
            ScrollPanel["stage_bg"]["stage1/2"].ScaleY *= VirtualScreen.Height / clapHeight;
        }

        foreach (var data in Stages)
        {
            var stagePanel = ScrollPanel[data.Index] as UIPanel;
            // Only stages that have appeared and already played their reveal are visible now.
            // Pending ones stay hidden until StageAnimation shows them.
            stagePanel.Active = data.IsAppear && data.IsAnimation;
            // The page count comes from the rightmost panel: X 1500 on a 640-wide screen gives
            // (int)2.34 + 1 = 3 pages.
            MaxPage = Math.Max(MaxPage, (int)(stagePanel.X / VirtualScreen.Width) + 1);
            var localData = data;
            stagePanel["symbol"].Click += v =>
            {
                // Centers the panel on screen, clamped to the scroll range from 0 down to minus
                // (MaxPage - 1) widths. The window opens when the scroll tween ends, or at once
                // when no scroll is needed.
                var x = Mathf.Clamp(-stagePanel.X + VirtualScreen.CenterX, -VirtualScreen.Width * (MaxPage - 1), 0);
                if (ScrollPanel.X != x)
                {
                    InputDevice.Enabled = false;
                    UserInteraction = false;
                    ScrollPanel.To(o =>
                    {
                        InputDevice.Enabled = true;
                        SetYesNoWindow(localData);
                    }, Easing.OutExpo, "time", 0.4f, "x", x);
                }
                else
                {
                    SetYesNoWindow(localData);
                }
            };
            if (data.IsAppear && !data.IsAnimation)
            {
                StageList.Add(data);
            }
            stagePanel["new"].Active = data.IsNew;
        }

        SetCursorActive();
        SetInput();
        if (StageList.Count > 0)
        {
            panel["tab"].Active = false;
            StartCoroutine(StageAnimation());
        }
    }

    private void SetInput()
    {
        // The bounds are taken from ScrollPanel.X at the time SetInput runs and do not change
        // afterwards.
        var min = ScrollPanel.X - (VirtualScreen.Width * (MaxPage - 1));
        var max = ScrollPanel.X;

        ScrollPanel.Down += v =>
        {
            // A touch stops any running scroll tween, so a gliding flick halts under the finger.
            ScrollPanel.RemoveTransitions();
        };
        ScrollPanel.Drag += (v, p) =>
        {
            ScrollPanel.X = Mathf.Clamp(ScrollPanel.X + p.x, min, max);
            SetCursorActive();
        };
        ScrollPanel.Flick += (v, x, y) =>
        {
            // A flick glides by a quarter of its horizontal value. Each step clamps X to the
            // bounds, refreshes the arrows and returns whether a bound has been reached.
            ScrollPanel.To(null, null,
                o =>
                {
                    ScrollPanel.X = Mathf.Clamp(ScrollPanel.X, min, max);
                    SetCursorActive();
                    return ScrollPanel.X <= min || ScrollPanel.X >= max;
                }, Easing.OutExpo, "time", 0.5f, "x", ScrollPanel.X + (x / 4));
        };
    }

    private IEnumerator StageAnimation()
    {
        UserInteraction = false;

        // Input, the cursor arrows and the menu buttons stay off for the whole reveal and come
        // back at the end.
        Layouts["cursor"].Active = false;
        MenuButton.InVisible();

        yield return new WaitForSeconds(2);
        foreach (var stage in StageList)
        {
            var stagePanel = ScrollPanel[stage.Index] as UIPanel;
            // The stage's children are hidden so its parts can appear in order: the effect first,
            // the symbol after 0.2 s, then the labels after another 0.5 s.
            stagePanel.ForEach(v => v.Active = false);
            stagePanel.Active = true;
            var x = Mathf.Clamp(-stagePanel.X + VirtualScreen.CenterX, -VirtualScreen.Width * (MaxPage - 1), 0);
            if (ScrollPanel.X != x)
            {
                ScrollPanel.To(Easing.OutExpo, "time", 0.5f, "x", x);
                yield return new WaitForSeconds(0.8f);
            }
            var sprite = stagePanel["effect"] as UISprite;
            sprite.Active = true;
            sprite.PlayCount = 1;
            sprite.FinishHandler += s =>
            {
                sprite.Active = false;
            };
            yield return new WaitForSeconds(0.2f);
            stagePanel["symbol"].Active = true;
            yield return new WaitForSeconds(0.5f);
            stagePanel["story_bg"].Active = true;
            stagePanel["number"].Active = true;
            stagePanel["new"].Active = true;
            // Setting IsAnimation keeps this reveal from repeating and makes the stage visible on
            // the next load. Setting IsNew keeps its new badge shown.
            stage.IsAnimation = true;
            stage.IsNew = true;
            yield return new WaitForSeconds(0.5f);
        }
        Layouts["tab"].Active = true;
        Layouts["cursor"].Active = true;
        SetCursorActive();
        UserInteraction = true;
        LoadMenuButton();
    }

    private void SetYesNoWindow(StageData data)
    {
        UserInteraction = false;
        var window = YesNoWindow.CreateWindow("dialog_stage", data.DisplayName, (v, s) =>
        {
            if (s == YesNoWindow.Selection.Yes)
            {
                // Starting a stage resets the party to a single fixed member who is active and
                // cannot be removed. It then passes the stage's Index to Variables.Activate, so
                // the Index must parse as an integer.
                data.IsNew = false;
                Party.InitPartyStatus();
                Party.Add(StatusName.Goku);
                Party.AddActive(StatusName.Goku);
                Party.Get(StatusName.Goku).CanRemove = false;
                var index = int.Parse(data.Index);
                Variables.Activate(index);
                NextLevel(FieldScreen.CreateScreen(data.Map, 1, Direction.Down));
            }
            else
            {
                // Declining only restores input; the window removes itself either way.
                UserInteraction = true;
            }
            v.RemoveSelf();
        });
        UIApplication.Add(window);
    }

    private void SetCursorActive()
    {
        // The left arrow shows once the map is scrolled away from 0, and the right one until the
        // last page is reached. With 3 pages of 640, the right arrow hides at X = -1280.
        Layouts["cursor"]["left"].Active = ScrollPanel.X < 0;
        Layouts["cursor"]["right"].Active = ScrollPanel.X > -(MaxPage - 1) * VirtualScreen.Width;
    }
}
