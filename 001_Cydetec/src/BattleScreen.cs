/*
 * Runs one battle's screen: it builds the background, menu and tab panels, loads the battle
 * script, and relays player input between the buttons and that script. Loading is chained:
 * SetTabButton, the callback of the "battle_tab" panel, calls LoadData to create the script and
 * then starts the opening animation and, two seconds later, the battle. Each turn the script's
 * flow enters through StartTurn, which either gives the current character to its AI or enables the
 * UI through StartUI; actions chosen through the skill, item, escape and auto buttons disable it
 * again through EndUI. ExitFlag, set when the battle ends, makes StartTurn, StartUI and EndUI do
 * nothing from then on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BattleScreen : Cydetec.UIScreen {
    private BattleNotice battleNotice;
    /// <summary>
    /// True only between StartUI and EndUI, while the screen waits for the player's command; the
    /// debug end button and OnAuto check it to decide whether to act at once.
    /// </summary>
    private bool enableUI;

    public BattleSceneScript Script { get; private set; }
    public BattleSymbolManager SymbolManager { get; private set; }
    public BattleScreenData Data { get; private set; }
    public bool ExitFlag { get; set; }
    private bool DebugEndFlag { get; set; }
    private Cydetec.UIView FullScreenTouchPanel { get; set; }
    private BattleItemScreen ItemScreen { get; set; }
    private BattleItemScreen SkillScreen { get; set; }

    public BattleScreen() {
    }

    /// <summary>
    /// Only fills Data; the panels are built later in InitScreen.
    /// </summary>
    public static BattleScreen CreateScreen(EncountData encountData) {
        var screen = new GameObject("BattleScreen").AddComponent<BattleScreen>();
        screen.Data = new BattleScreenData();
        screen.Data.EncountData = encountData;
        screen.Data.EnemyNoDamage = encountData.NotDead; // ບໍ່ຕາຍ
        return screen;
    }

    protected override void InitScreen() {
        UserInteraction = true;
        battleNotice = BattleNotice.Create(this);
        Add(Cydetec.UIPanel.CreatePanelFromScene(Data.EncountData.BgName, SetBg));
        Add(Cydetec.UIPanel.CreatePanelFromScene("battle_menu", SetMenuButton));
        Add(Cydetec.UIPanel.CreatePanelFromScene("battle_tab", SetTabButton));

        // Unsubscribed in ExitScreen, so each screen holds this handler only while it exists.
        Cydetec.UIApplication.AppPause += OnPaused;
    }

    protected override void ExitScreen() {
        RemoveItemScreen();
        StatusData.ClearWithoutMember();
        Cydetec.UIApplication.AppPause -= OnPaused;
    }

    private void OnPaused(bool pause) {
        // On resuming from pause, auto battle is switched off if it was on.
        if (!pause && BattleScreenData.AutoBattled) {
            SetAuto(false);
        }
    }

    private void LoadData() {
        SymbolManager = BattleSymbolManager.Create();
        Add(SymbolManager);

        Script = BattleSceneScript.Create(Data.EncountData.ScriptName);
        if (Script == null) {
            // A missing script stops the battle here, with its name in the message.
            throw new ArgumentException("[" + Data.EncountData.ScriptName + "] was not found");
        }
        Script.Init(this);
        Script.SetParent(this);

        // デバッグ
        if (Cydetec.AppInfo.Debug) {
            GameDebug.ShowBattleEndButton(() => {
                UserInteraction = false;
                // If the player is being asked for a command, the battle ends now; otherwise the
                // flag waits until StartTurn runs next.
                if (enableUI) {
                    EndUI();
                    RemoveItemScreen();
                    Script.OnDebugExit();
                } else {
                    DebugEndFlag = true;
                }
                GameDebug.HideBattleEndButton();
            });
        }
    }

    // アイテム画面を削除
    private void RemoveItemScreen() {
        if (ItemScreen != null) {
            ItemScreen.RemoveSelf();
            ItemScreen = null;
        }
        if (SkillScreen != null) {
            SkillScreen.RemoveSelf();
            SkillScreen = null;
        }
        // Also removes any view the application still holds under the "BattleItemScreen" name,
        // besides the two fields.
        if (Cydetec.UIApplication.Get("BattleItemScreen") != null) {
            Cydetec.UIApplication.Get("BattleItemScreen").RemoveSelf();
        }
    }

    // アイテム画面を非アクティブに
    private void DeactiveItemScreen() {
        if (ItemScreen != null) {
            ItemScreen.Active = false;
        }
        if (SkillScreen != null) {
            SkillScreen.Active = false;
        }
    }

    // 背景
    private void SetBg(Cydetec.UIPanel panel) {
        Cydetec.UIImage bg = (Cydetec.UIImage)panel["bg"];
        // Scales the background to the full virtual width, then fits it to the area above the
        // bottom 230 units: with width 640, image 320x400 and height 960, sx is 2, h is 730 and sy
        // is 730/800, below 1, so sy stays 2 and Y becomes 730 - 800 = -70. With an image 200
        // high, sy is 730/400, above 1, so sy becomes 3.65 and the image stretches to exactly 730,
        // with Y 0.
        float sx = Cydetec.VirtualScreen.Width / bg.image.Width;
        bg.image.ScaleX = sx;
        float height = bg.image.Height * sx;
        float h = Cydetec.VirtualScreen.Height - 230f;
        float sy = h / height;
        if (sy > 1f) {
            sy = h / bg.image.Height;
        } else {
            sy = sx;
        }
        bg.image.ScaleY = sy;
        height = bg.image.Height * sy;
        float y = h - height;
        bg.Y = y;
    }

    // メニューボタン
    private void SetMenuButton(Cydetec.UIPanel panel) {
        this["battle_menu"].UserInteraction = true;
        this["battle_menu"]["help"].Click += OnHelp;
        this["battle_menu"]["menu"].Click += OnMenu;
        this["battle_menu"].Active = false;
    }

    public void SetTabButtonEvent(bool enable) {
        Cydetec.UIPanel select = this["battle_tab"]["select"] as Cydetec.UIPanel;
        select.UserInteraction = true;
        // Handlers are removed before being added, so repeated calls never subscribe a button
        // twice.
        select["button_01"].Click -= OnSkill;
        select["button_03"].Click -= OnItem;
        select["button_04"].Click -= OnEscape;
        select["button_05"].Click -= OnAuto;
        if (enable) {
            select["button_01"].Click += OnSkill;
            select["button_03"].Click += OnItem;
            select["button_04"].Click += OnEscape;
            select["button_05"].Click += OnAuto;
        }
    }

    // タブボタン
    private void SetTabButton(Cydetec.UIPanel panel) {
        Cydetec.UIPanel select = (Cydetec.UIPanel)panel["select"];
        select.UserInteraction = true;
        SetTabButtonEvent(true);
        foreach (var view in (Cydetec.UIPanel)panel["no_select"]) {
            view.Scale = new Vector3(0f, 0f, 1f);
        }
        SetTabTouch(false);

        // While auto battle is on, this collider over the whole screen catches any tap and turns
        // auto off; SetAuto switches its interaction, so it must exist before SetAuto runs below.
        FullScreenTouchPanel = CreateFullScreenTouchArea(BattleDepth.Auto, () => {
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
            SetAuto(false);
        });
        panel.Add(FullScreenTouchPanel);

        // AutoBattled is static and carries over from earlier battles, but only Normal encounters
        // keep it.
        if (Data.EncountData.EnemyType != EnemyType.Normal) {
            BattleScreenData.AutoBattled = false;
        }
        SetAuto(BattleScreenData.AutoBattled);
        select.Active = false;

        LoadData(); // データロード

        // パーティ情報セット
        Cydetec.UIPanel statusPanel = (Cydetec.UIPanel)panel["status"];
        List<BattleCharacter> partyList = Script.PlayerCharaList;
        // Three status slots, "0" to "2", are hidden, then one is shown per party member.
        for (int i = 0; i < 3; i++) {
            statusPanel[i.ToString()].Active = false;
        }
        for (int i = 0; i < partyList.Count; i++) {
            statusPanel[i.ToString()].Active = true;
            partyList[i].StatusData.SetStatusPanel(statusPanel[i.ToString()] as Cydetec.UIPanel);
        }

        // スクリプト開始
        Script.CallStartCharacter(() => {
            foreach (var view in (Cydetec.UIPanel)panel["no_select"]) {
                view.To(Cydetec.Easing.OutBack, "time", 0.3f, "scaleX", 1, "scaleY", 1);
            }
        });

        // 少し待ってから開始
        StartCoroutine(WaitTime(2f, () => {
            Script.CallStartBattle();
        }));
    }

    // ステータス情報のみのセット
    public void SetStatusPanel() {
        Cydetec.UIPanel panel = (Cydetec.UIPanel)this["battle_tab"];
        Cydetec.UIPanel statusPanel = (Cydetec.UIPanel)panel["status"];
        List<BattleCharacter> partyList = Script.PlayerCharaList;
        for (int i = 0; i < partyList.Count; i++) {
            partyList[i].StatusData.SetStatusPanel(statusPanel[i.ToString()] as Cydetec.UIPanel);
        }
    }
    
    // メニューボタンのタッチをセット
    public void SetMenuTouch(bool enable) {
        this["battle_menu"].Active = enable;
    }

    // タブボタンのタッチをセット
    public void SetTabTouch(bool enable) {
        Cydetec.UIPanel panel = (Cydetec.UIPanel)this["battle_tab"];
        panel.UserInteraction = true;
        Cydetec.UIPanel select = (Cydetec.UIPanel)panel["select"];
        select.Active = true;
        // Skill, item and escape buttons show only while enabled and allowed by the encounter.
        select["button_01"].Active = enable && Data.EncountData.UseSkill;
        select["button_03"].Active = enable && Data.EncountData.UseItem;
        select["button_04"].Active = enable && Data.EncountData.UseEscape;
        select["button_01"].UserInteraction = enable;
        select["button_03"].UserInteraction = enable;
        select["button_04"].UserInteraction = enable;
        select["button_05"].UserInteraction = true; // auto button はずっと有効
    }
    
    // オートボタン
    public void SetAuto(bool auto) {
        BattleScreenData.AutoBattled = auto;
        Cydetec.UIPanel panel = (Cydetec.UIPanel)this["battle_tab"];
        panel["auto"].Active = auto;
        Cydetec.UIPanel select = (Cydetec.UIPanel)panel["select"];
        select["button_05"].Active = true; // auto button はずっと有効
        // Tapping anywhere cancels auto only while auto is on.
        FullScreenTouchPanel.UserInteraction = auto;
    }

    // 画面全体を覆うタッチエリアを作成
    private Cydetec.UIView CreateFullScreenTouchArea(BattleDepth depth, Action onClick) {
        // Centred on the virtual screen and as large as it, at the given depth used as an int.
        Cydetec.UIView collider = Cydetec.UICollider.CreateBoxCollierView(Cydetec.VirtualScreen.CenterX, Cydetec.VirtualScreen.CenterY, (int)depth, Cydetec.VirtualScreen.Width, Cydetec.VirtualScreen.Height);
        collider.UserInteraction = true;
        collider.Click += (view) => {
            onClick.Invoke();
        };
        return collider;
    }

    // メッセージをいれる
    public void ShowMessage(string chara, string message, Action onEnd) {
        // Touch stays blocked until the dialogue ends, then is restored before onEnd runs.
        UserInteraction = false;
        var window = DialogueBattleWindow.CreateDialogueBattleWindow(
            chara,
            message,
            (v) => {
                UserInteraction = true;
                onEnd();
            });
        Cydetec.UIApplication.Add(window);
    }

    // 通知
    public void ShowNotice(string message, float time = 0f) {
        battleNotice.ShowNotice(message, time);
    }

    public void HideNotice() {
        battleNotice.HideNotice();
    }

    // 逃げる時の画面を黒くする
    public void SetFillScreenBlack(bool enable) {
        Cydetec.UIPanel panel = (Cydetec.UIPanel)this["battle_tab"];
        panel["black"].Active = enable;
    }

    // ボタンクリック
    private void OnSkill(Cydetec.UIView view) {
        // Skill choice is ignored during auto battle; tapping the current character also leads
        // here.
        if (BattleScreenData.AutoBattled) {
            return;
        }
        RemoveAllTabAction();
        HideNotice();
        SetMenuTouch(false);
        SetNowCharacterClickEvent(false);

        // スキル使用
        if (SkillScreen == null) {
            // The skill list is built once and later only reshown and reset for the current
            // character.
            SkillScreen = BattleItemScreen.CreateSkillScreen(Script.NowChara.StatusData.Base, (skill) => {
                // A null skill means the list was cancelled, so the command UI is enabled again.
                if (skill != null) {
                    // 対象選択
                    BattleScreenActionTargetSelect.Create(this, Script.NowChara, skill.Data, (success, targetCharaList) => {
                        if (success) {
                            // MP is paid only after a target selection succeeds, then the status
                            // panels are redrawn before the action starts.
                            Script.NowChara.StatusData.Mp -= skill.Data.UseMp; // 消費MP分引く
                            SetStatusPanel();
                            HideNotice();
                            EndUI();
                            Script.StartAction(Script.NowChara, skill.Data.ActionType, targetCharaList, skill.Data); // 対象キャラ
                        }
                    });
                } else {
                    StartUI();
                }
                // The list is hidden after any choice, including cancel.
                SkillScreen.Active = false;
                UserInteraction = true;
            });
            Cydetec.UIApplication.Add(SkillScreen);
        } else {
            SkillScreen.Active = true; // 強制表示
            SkillScreen.Reset(Script.NowChara.StatusData.Base);
        }
    }

    private void OnItem(Cydetec.UIView view) {
        RemoveAllTabAction();
        HideNotice();
        SetMenuTouch(false);
        SetNowCharacterClickEvent(false);

        // アイテム使用
        if (ItemScreen == null) {
            ItemScreen = BattleItemScreen.CreateItemScreen(Script.NowChara.StatusData.Base, (item) => {
                if (item != null) {
                    // 対象選択
                    BattleScreenActionTargetSelect.Create(this, Script.NowChara, item.Data, (success, targetCharaList) => {
                        if (success) {
                            // An entry with an MP cost spends MP; any other entry uses up one of
                            // its count.
                            if (item.Data.UseMp > 0) {
                                Script.NowChara.StatusData.Mp -= item.Data.UseMp; // 消費MP分引く
                                SetStatusPanel();
                            } else {
                                item.Number--;
                            }
                            HideNotice();
                            EndUI();
                            Script.StartAction(Script.NowChara, item.Data.ActionType, targetCharaList, item.Data); // 対象キャラ
                        }
                    });
                } else {
                    StartUI();
                }
                ItemScreen.Active = false;
                UserInteraction = true;
            });
            Cydetec.UIApplication.Add(ItemScreen);
        } else {
            ItemScreen.Active = true; // 強制表示
            ItemScreen.Reset(Script.NowChara.StatusData.Base); // 現在のキャラを渡す
        }
    }

    private void OnEscape(Cydetec.UIView view) {
        // Input is blocked until the escape sequence finishes; EndBattleNoResult then leaves after
        // its default 0.5 s wait.
        UserInteraction = false;
        RemoveAllTabAction();
        ShowNotice(Cydetec.TextResources.GetString("battle_message", "escape"));
        Script.EscapeBattle(() => {
            EndBattleNoResult();
        });
    }

    private void OnAuto(Cydetec.UIView view) {
        RemoveAllTabAction();
        SetAuto(!BattleScreenData.AutoBattled);
        // Turning auto on while a command is awaited gives the current character to its AI at once
        // and then moves to the next character.
        if (enableUI && BattleScreenData.AutoBattled) {
            EndUI();
            Script.NowChara.StartAI(() => {
                Script.NextCharacter();
            });
        }
    }

    private void OnHelp(Cydetec.UIView view) {
        ConnectLevel(HelpScreen.CreateScreen());
    }

    private void OnMenu(Cydetec.UIView view) {
        ConnectLevel(OptionScreen.CreateScreen());
    }

    private void RemoveAllTabAction() {
        // Item and skill lists are only deactivated here, not destroyed, so OnSkill and OnItem can
        // reuse them.
        DeactiveItemScreen();
        BattleScreenAction.RemoveAll();
        Script.RemoveTargetCursor();
        HideNotice();
    }

    // 戦闘終了
    public void EndBattle(bool win) {
        ExitFlag = true;
        if (Cydetec.AppInfo.Debug) {
            GameDebug.HideBattleEndButton();
        }
        BattleScreenAction.RemoveAll();

        // A win disables every child view and shows the result screen, which returns to the
        // previous level when done; a loss offers a retry.
        if (win) {
            foreach (var view in this) {
                view.UserInteraction = false;
            }
            Add(ResultScreen.CreateScreen(this, Data, () => {
                PrevLevel();
            }));
            UserInteraction = true;
        } else {
            CreateRetryWindow();
        }
    }

    public void EndBattleNoResult(float time = 0.5f) {
        ExitFlag = true;
        if (Cydetec.AppInfo.Debug) {
            GameDebug.HideBattleEndButton();
        }
        BattleScreenAction.RemoveAll();
        UserInteraction = false;
        StartCoroutine(WaitTime(time, () => {
            PrevLevel();
        }));
    }

    /// <summary>
    /// Waits the given seconds, then runs the action; used for the 2 s battle start and the delayed
    /// exit.
    /// </summary>
    private IEnumerator WaitTime(float time, Action onAction) {
        yield return new WaitForSeconds(time);
        onAction();
    }

    public void StartTurn() {
        // The debug end request is checked before ExitFlag, so it is honoured even then.
        if (DebugEndFlag) {
            Script.OnDebugExit();
            return;
        }
        if (ExitFlag) {
            return;
        }
        // Enemies, auto battle and characters set to skip act through their AI without any input,
        // and NextCharacter follows when the AI finishes.
        if (Script.NowChara.Kind == BattleCharacterKind.Enemy || BattleScreenData.AutoBattled || Script.NowChara.SkipAction) {
            EndUI();
            Script.NowChara.StartAI(() => {
                Script.NextCharacter();
            });
        } else {
            Script.FlashNowCharacter(() => {
                // Auto is checked again after the flash, because the auto button stays usable and
                // may have been pressed meanwhile.
                if (BattleScreenData.AutoBattled) {
                    EndUI();
                    Script.NowChara.StartAI(() => {
                        Script.NextCharacter();
                    });
                } else {
                    StartUI();
                }
            });
        }
    }

    // UIを有効にする
    private void StartUI() {
        if (ExitFlag) {
            return;
        }
        enableUI = true;
        SetTabTouch(true);
        SetMenuTouch(true);
        Script.NowChara.SetActionCursor(true); // カーソル表示
        SetNowCharacterClickEvent(true);
    }

    private void SetNowCharacterClickEvent(bool enable) {
        // Touch is disabled on every character, then enabled only on the current one, whose tap
        // opens the skill list; removing first prevents a double handler.
        foreach (var player in Script.CharaList) {
            player.UserInteraction = false;
        }
        Script.NowChara.UserInteraction = enable;
        Script.NowChara.Click -= OnSkill;
        if (enable) {
            Script.NowChara.Click += OnSkill;
        }
    }

    // UIを無効にする
    private void EndUI() {
        if (ExitFlag) {
            return;
        }
        enableUI = false;
        SetTabTouch(false);
        SetMenuTouch(false);
        SetNowCharacterClickEvent(false);
    }
    
    // やりなおし
    private void CreateRetryWindow() {
        UserInteraction = false;
        var retryWindow = BattleRetryWindow.CreateWindow(RetrySelected);
        Cydetec.UIApplication.Add(retryWindow);
    }
    
    // やり直し
    private void RetrySelected(BattleRetryWindow window, bool retry) {
        // Re-enables the menu button, then loads the saved field when retry is chosen, or the
        // chapter screen otherwise.
        MenuButton.Enable = true;
        window.RemoveSelf();
        if (retry) {
            NextLevel(FieldScreen.CreateLoadScreen());
        } else {
            NextLevel(ChapterScreen.CreateScreen());
        }
    }
}
