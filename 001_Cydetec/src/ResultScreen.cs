/*
 * Post-battle result overlay. CreateScreen computes rewards in InitData, adding dropped items to
 * the bag at once, then loads the "result" scene asynchronously. SetMenuPanel fills the panel and
 * starts one experience counter per active member plus one money counter. coroutineCount tracks
 * the running counters; when the last one ends, EndCoroutine fires buttonOnEvent, which enables
 * the growth buttons and the closing tap. A tap while counting sets skipCoroutine so each counter
 * jumps to its final value.
 */
using Cydetec;
using System.Collections;
using System.Collections.Generic;

public class ResultScreen : UIPanel
{
    private BattleScreenData battleData;
    private EncountData encountData;
    private int getExp;
    private int getMoney;
    /// <summary>
    /// Filled by InitData and emptied by SetItemPanel. Whether it is empty decides if a tap opens
    /// the item dialog or ends the screen.
    /// </summary>
    public List<Item> getItem;
    private int coroutineCount;
    private bool skipCoroutine;
    private UICollider colliderPanel;
    private UIPanel resultPanel;
    private System.Action onFinished;
    private BattleScreen Screen;

    protected static readonly float AnimationTime = 0.3f;
    private event System.Action buttonOnEvent;

    public static ResultScreen CreateScreen(BattleScreen screen, BattleScreenData data, System.Action onFinished)
    {
        var battleScreen = new UnityEngine.GameObject("ResultScreen").AddComponent<ResultScreen>();
        battleScreen.Screen = screen;
        battleScreen.InitData(data);
        battleScreen.onFinished = onFinished;
        battleScreen.InitPanel();
        return battleScreen;
    }

    /// <summary>
    /// Reporting every point as inside makes the overlay claim all touches while it is shown.
    /// </summary>
    public override bool Contains(float x, float y)
    {
        return true;
    }

    private void InitData(BattleScreenData data)
    {
        battleData = data;
        encountData = battleData.EncountData;
        
        var expBonus = 0;
        var zennyBonus = 0;
        var dropBonus = 0;
        
        // Bonuses are percentages summed over every active member's equipped item.
        for (var i = 0; i < Party.ActiveCount; i++)
        {
            var item = Party.GetActive(i).EquipItem;
            if (item != null)
            {
                expBonus += item.Data.ExpBonus;
                zennyBonus += item.Data.ZennyBonus;
                dropBonus += item.Data.DropBonus;
            }
        }
        
        getMoney = 0;
        getExp = 0;
        var data2 = EnemyGroupData.Get(encountData.EnemyGroupId);
        getItem = new List<Item>();
        foreach (var d in data2)
        {
            var s = StatusData.Get(d.BattleCharacterId);
            getExp += s.Exp;
            getMoney += s.Money;
            // A drop needs a set item and a roll below DropRate plus the summed DropBonus. It goes
            // into ItemBag here, before anything is shown.
            if (s.DropItem != ItemName.None && Random.GetIntAbs(100) < (s.DropRate + dropBonus))
            {
                getItem.Add(new Item(ItemData.Get(s.DropItem), s.DropCount, null));
                ItemBag.Add(s.DropItem, s.DropCount);
            }
        }
        // Integer math truncates. Base 150 exp with a 20 bonus gives 150 * 120 / 100 = 180, and 7
        // zenny with a 10 bonus gives 770 / 100 = 7.
        getExp = getExp * (expBonus + 100) / 100;
        getMoney = getMoney * (zennyBonus + 100) / 100;
        if (AppInfo.Debug)
        {
            // The debug multiplier is applied after the bonus.
            getExp *= GameDebug.ExpCount;
        }
    }

    private void InitPanel()
    {
        resultPanel = UIPanel.CreatePanelFromSceneAsync("result", panel =>
        {
            SetMenuPanel(panel);
            Add(panel);
        });
    }

    protected void ResumeScreen()
    {
        if (resultPanel != null)
        {
            SetStartAnimation(resultPanel);
        }
    }

    private void SetZenny(UIPanel panel, int zenny)
    {
        (panel["stock_money"]["num"] as UINumber).Number = zenny;
    }

    private void SetMenuPanel(UIPanel panel)
    {
        // All children of the three character panels are hidden first and only the red backgrounds
        // come back, so slots without a member show an empty frame.
        for (var i = 0; i < 3; i++)
        {
            foreach (var v in panel[i.ToString()] as UIPanel)
            {
                v.Active = false;
            }

            panel[i.ToString()]["bg_red"].Active = true;
            panel[i.ToString()]["bg_red1"].Active = true;
            panel[i.ToString()].Active = true;
        }

        for (var i = 0; i < Party.ActiveCount; i++)
        {
            InitCharaPanel(panel[i.ToString()] as UIPanel, Party.GetActive(i));
        }
        panel["stock_money"].Active = true;
        SetZenny(panel, Party.Zenny);
        panel["get"].Active = true;
        panel["num_money"].Active = true;
        (panel["num_money"] as UINumber).Number = getMoney;
        (panel["num_exp"] as UINumber).Number = getExp;

        var collider = UICollider.CreateBoxCollierView(VirtualScreen.CenterX, VirtualScreen.CenterY, panel["bg"].Z, VirtualScreen.Width, VirtualScreen.Height);
        // The first tap with pending drops opens the item dialog, which empties getItem. The next
        // tap then removes the overlay and calls onFinished.
        collider.Click += view =>
        {
            UserInteraction = false;
            for (var i = 0; i < Party.ActiveCount; i++)
            {
                panel[i.ToString()].UserInteraction = false;
            }
            if (getItem.Count > 0)
            {
                CreateItemDialog();
            }
            else
            {
                RemoveSelf();
                onFinished();
            }
        };
        Add(collider);
        // Subscribed before the counters start, so buttonOnEvent is non-null when EndCoroutine
        // invokes it.
        buttonOnEvent += () =>
        {
            collider.UserInteraction = true;
            UserInteraction = true;
        };
        SetStartAnimation(panel);
        StartCounterAnime();
        panel.UserInteraction = true;
        UserInteraction = true;
    }

    private void SetStartAnimation(UIPanel panel)
    {
        for (var i = 0; i < Party.ActiveMax; i++)
        {
            var uip = panel[i.ToString()] as UIPanel;
            if (uip.Active)
            {
                // The tween target is the current X, captured before X is pushed a screen width
                // away, so each panel slides back into place. Even slots come from the right and
                // odd slots from the left, staggered by 0.1 s.
                uip.To(Easing.OutExpo, "Delay", i / 10f, "X", uip.X, "time", AnimationTime);
                uip.X += (i % 2 == 0) ? VirtualScreen.Width : -VirtualScreen.Width;
            }
        }
    }

    private void InitCharaPanel(UIPanel panel, Status status)
    {
        panel.Active = true;
        panel["bg_red"].Active = true;
        panel["bg_red1"].Active = true;
        panel["button_grow"].Active = true;
        panel["image_etc"].Active = true;
        panel["num_exp"].Active = true;
        panel["num_lv"].Active = true;
        panel["gauge_exp_bg"].Active = true;
        status.SetStatusPanel(panel);
        panel["levelup"].Active = false;
        // The growth button stays dimmed and disabled until every counter has finished and
        // buttonOnEvent restores it.
        panel["button_grow"].UserInteraction = false;
        panel["button_grow"].ColorA = 0.45f;
        panel["button_grow"].Click += (view) =>
        {
            Screen.ConnectLevel(GrowScreen.CreateScreen(status));
        };
        buttonOnEvent += () =>
        {
            panel["button_grow"].UserInteraction = true;
            panel["button_grow"].ColorA = 1f;
        };
    }

    private void StartCounterAnime()
    {
        for (var i = 0; i < Party.ActiveCount; i++)
        {
            // The count rises before each StartCoroutine call and falls in EndCoroutine at the end
            // of each counter.
            coroutineCount++;
            StartCoroutine(AddExp(i));
        }
        coroutineCount++;
        StartCoroutine(AddMoney());

        colliderPanel = UICollider.CreateBoxCollierView(VirtualScreen.CenterX, VirtualScreen.CenterY, 900, VirtualScreen.Width, VirtualScreen.Height);
        colliderPanel.UserInteraction = true;
        // Tapping plays the confirm sound, tells every counter to stop and hides this layer.
        colliderPanel.Click += (view) =>
        {
            SoundPlayer.PlaySE("Sounds/se/s_decide");
            skipCoroutine = true;
            view.Active = false;
        };
        Add(colliderPanel);
    }

    private IEnumerator AddExp(int index)
    {
        var charaPanel = resultPanel[index.ToString()] as UIPanel;
        var status = Party.GetActive(index);

        yield return new UnityEngine.WaitForSeconds(0.8f);
        var nextExp = status.Exp + getExp;
        // Experience climbs by about 1/60 of the gain per frame, at least 1. A gain of 300 rises
        // by 5 over 60 frames; a gain of 30 rises by 1 over 30 frames. Level-ups are checked on
        // every step, so each one plays its effect and sound.
        var addExp = System.Math.Max(1, getExp / 60f);
        var nowExp = (float)status.Exp;
        var endExp = (float)status.Exp + getExp;

        while (nowExp < endExp)
        {
            if (skipCoroutine)
            {
                break;
            }
            nowExp += addExp;
            status.Exp = (int)nowExp;
            if (status.CanLevelup)
            {
                status.Levelup();
                charaPanel["levelup"].Active = true;
                (charaPanel["levelup"] as UISprite).PlayCount = 1;
                SoundPlayer.PlaySE("Sounds/jgl/j_levelup");
            }
            status.SetStatusPanel(charaPanel);
            yield return new UnityEngine.WaitForSeconds(0f);
        }
        
        // Whether the loop finished or was skipped, the exact total is written and checked once
        // more for a level-up.
        status.Exp = nextExp;
        if (status.CanLevelup)
        {
            status.Levelup();
            charaPanel["levelup"].Active = true;
            (charaPanel["levelup"] as UISprite).PlayCount = 1;
            SoundPlayer.PlaySE("Sounds/jgl/j_levelup");
        }
        status.SetStatusPanel(charaPanel);
        EndCoroutine();
    }

    private IEnumerator AddMoney()
    {
        var zenny = Party.Zenny;
        // The stored total is updated immediately; only the display counts up from the old value.
        Party.Zenny += getMoney;
        // The step is the gain divided by 60, rounded up, so 125 zenny rises by 3 per frame. A
        // gain of 0 never enters the loop.
        float addValue = (int)System.Math.Ceiling((float)getMoney / 60d);
        yield return new UnityEngine.WaitForSeconds(0.8f);
        var i = 0f;
        while (i < getMoney)
        {
            if (skipCoroutine)
            {
                break;
            }
            SetZenny(resultPanel, (int)(zenny + i));
            yield return new UnityEngine.WaitForSeconds(0f);
            i += addValue;
        }
        SetZenny(resultPanel, Party.Zenny);
        EndCoroutine();
    }

    private void EndCoroutine()
    {
        coroutineCount--;
        // Once the last counter is done, the skip layer is hidden and buttonOnEvent enables the
        // growth buttons and the closing tap.
        if (coroutineCount <= 0)
        {
            if (colliderPanel != null)
            {
                colliderPanel.Active = false;
            }
            buttonOnEvent();
        }
    }

    private void CreateItemDialog()
    {
        UIPanel.CreatePanelFromSceneAsync("dialog_itemget", panel =>
        {
            SetItemPanel(panel);
            Add(panel);
            UserInteraction = true;
        });
    }

    private void SetItemPanel(UIPanel panel)
    {
        // The dialog has five rows. All are hidden first, then at most the first five drops are
        // shown.
        for (var i = 0; i < 5; i++)
        {
            panel["label" + i].Active = false;
            panel["label" + i + "batu"].Active = false;
            panel["label" + i + "num"].Active = false;
        }
        for (var i = 0; i < getItem.Count && i < 5; i++)
        {
            var d = getItem[i];
            panel["label" + i].Active = true;
            panel["label" + i + "batu"].Active = true;
            panel["label" + i + "num"].Active = true;
            (panel["label" + i] as UILabel).Text = d.Data.DisplayName;
            (panel["label" + i + "num"] as UILabel).Text = d.Number.ToString();
        }
        // Clearing the list makes the next tap on the result panel end the screen instead of
        // reopening this dialog.
        getItem.Clear();
    }
}
