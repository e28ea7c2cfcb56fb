/*
 * Turns a status into a fighter on the battle screen that holds its own action table, condition
 * manager and AI script. One of two CreateCharacter factories wraps the status in a
 * BattleCharacterStatus, then runs Init to place the character and build its table of actions.
 * That table merges the character's own BattleActionData with the Common entries, and the
 * character's own entries take precedence. SetSprite picks the animation to show from the table,
 * letting low HP and active conditions replace Wait or Damage. StartAction creates one
 * BattleActionScript per action and keeps it in a list until its callback runs, which is what
 * ExistAction checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleCharacter : UIPanel {
    /// <summary>
    /// When true, Init plays every sprite and effect named in the action table once at -300,-300,
    /// and each is removed after that single play.
    /// </summary>
    public readonly bool SpriteReadTest  = false;
    BattleScreen Screen;
    UISprite actionCursor;
    UIPanel selectedCursor;
    UISprite targetCursor;
    /// <summary>
    /// Action type to action data, filled only by Init. SetSprite falls back to Wait for keys it
    /// lacks, and GetScript throws for them.
    /// </summary>
    Dictionary<BattleActionType, BattleActionData> actionDataMap = new Dictionary<BattleActionType, BattleActionData>();
    List<BattleActionScript> actionScriptList = new List<BattleActionScript>();
    /// <summary>
    /// Sprites shown by the most recent SetSprite call, which the next call removes. Effect sprites
    /// placed on the screen are not kept here.
    /// </summary>
    List<UISprite> nowSpriteList = new List<UISprite>();

    public string DisplayName { get { return StatusData.DisplayName; } }
    public StatusName StatusName { get { return StatusData.StatusName; } }
    public BattleCharacterKind Kind { get; set; }
    public BattleCharacterStatus StatusData {get;set;}
    public StrongPointType StrongPointType { get { return StatusData.Base.StrongPointType; } }
    public int Hp { get { return StatusData.Hp; } }
    public int Mp { get { return StatusData.Mp; } }
    public int HpMax { get { return StatusData.HpMax; } }
    public int MpMax { get { return StatusData.MpMax; } }
    public BattleAIScript Handle { get; set; }
    public int Level { get { return StatusData.Level; } }
    public BattleConditionManager ConditionManager { get; set; }
    public List<ItemData> SkillList { get; private set; }

    public bool IgnoreSpeed { get; set; }
    public bool SkipAction { get; set; }
    public int AttackCount { get; set; }
    public int CounterCount { get; set; }
    public int SortValue { get; set; }
    public bool SpriteReverse { get;set; }

    public bool AttackHit { get; set; }     // ヒット確定 // 回避、防御無効
    public bool NotAttackHit { get; set; }  // 回避、ヒット確定無効
    public bool NotDefenceHit { get; set; } // ダメージ 1以下無効
    public bool DamageRest1 { get; set; }   // ダメージ 1残し
    public int FixedDamage { get; set; }    // 固定ダメージ
    public bool NotAttackDead { get; set; } // 攻撃で瀕死にする効果無効
    public bool FixedCounter { get; set; }  // 反撃可能

    public Vector3 StartPosition { get; set; }
    /// <summary>Where the character stands now.</summary>
    public Vector2 Point { get { return new Vector2(X, Y); } }

    /// <summary>
    /// Builds a new status from the name. The GameObject takes the status name as its name.
    /// </summary>
    public static BattleCharacter CreateCharacter(BattleScreen screen , StatusName statusName , BattleCharacterKind kind, int x, int y, int z) {
        BattleCharacter chara = new GameObject(statusName.ToString()).AddComponent<BattleCharacter>();
        chara.StatusData = new BattleCharacterStatus(Status.CreateNewStatus(statusName));
        chara.Init(screen, kind, x, y, z);
        return chara;
    }
    /// <summary>
    /// Wraps the given Status instead of creating one, so HP and MP written through StatusData
    /// change that same Status object.
    /// </summary>
    public static BattleCharacter CreateCharacter(BattleScreen screen, Status status, BattleCharacterKind kind, int x, int y, int z) {
        StatusName statusName = status.Data.StatusName;
        BattleCharacter chara = new GameObject(statusName.ToString()).AddComponent<BattleCharacter>();
        chara.StatusData = new BattleCharacterStatus(status);
        chara.Init(screen, kind, x, y, z);
        return chara;
    }

    /// <summary>
    /// StatusData must already be set, because this reads its status name and BattleScript.
    /// screen.Script.CharaList must also exist for the AI script.
    /// </summary>
    void Init(BattleScreen screen , BattleCharacterKind kind, int x, int y, int z) {
        FixedDamage = -1;
        Screen = screen;
        Kind = kind;
        X = x;
        Y = y;
        // Adds 50 to the depth, so z = 3 gives Z = 53. Cursors and effects are then layered at
        // Z+10, Z+30 and Z+40 above it.
        Z = 50+z;
        StartPosition = new Vector3(X,Y,Z);
        // This collider is what Contains tests against.
        CreateCollider(0, -56, 112, 112);
        ConditionManager = BattleConditionManager.Create(this);
        ConditionManager.SetParent(this);
        // The character's own entries go in first. A TypeClone entry copies sprite data from the
        // type it names, so that type must already be in the map from earlier in this loop, or the
        // lookup throws. Enum.Parse also throws on a name that isn't a BattleActionType, and Add
        // throws on a duplicate type.
        foreach (var data in BattleActionData.Get(this.StatusData.StatusName)) {
            var d = data;
            if (data.TypeClone != string.Empty) {
                var type = (BattleActionType)System.Enum.Parse(typeof(BattleActionType), data.TypeClone);
                d = data.CopySpriteData(actionDataMap[type]);
            }
            actionDataMap.Add(d.Type, d);
        }
        // Common entries only fill types the character lacks. Their clones may point to the
        // character's own entries or to earlier Common ones.
        foreach (var data in BattleActionData.Get(StatusName.Common)) {
            if (!actionDataMap.ContainsKey(data.Type)) {
                var d = data;
                if (data.TypeClone != string.Empty) {
                    var type = (BattleActionType)System.Enum.Parse(typeof(BattleActionType), data.TypeClone);
                    d = data.CopySpriteData(actionDataMap[type]);
                }
                actionDataMap.Add(d.Type, d);
            }
        }
        // Must come after the ConditionManager is created, because SetSprite asks it for the
        // condition's wait action.
        SetSprite(BattleActionType.Wait, null);
        Handle = BattleAIScript.Create(screen, StatusData.BattleScript, this, screen.Script.CharaList);
        Handle.SetParent(this);

        // Only enemies get skills, derived from their base ability and status data. Every other
        // kind starts with an empty list.
        if (Kind == BattleCharacterKind.Enemy) {
            SkillList = ItemData.GetSkills(StatusData.BaseAbility, StatusData.BaseStatusData);
        }
        else {
            SkillList = new List<ItemData>();
        }

        if (SpriteReadTest) {
            foreach (var data in actionDataMap.Values) {
                var sp = UISprite.CreateSpriteView(data.SpriteName, -300,-300, 0);
                if (data.Image != null && data.Image != string.Empty) { sp.Player.ChangeMaterial("images/" + data.Image, 1); }
                sp.PlayCount = 1;
                sp.RemoveOnFinished = true;
                Add(sp);
                if (data.EffectName != string.Empty) {
                    sp = UISprite.CreateSpriteView(data.EffectName, -300, -300, 0);
                    sp.PlayCount = 1;
                    sp.RemoveOnFinished = true;
                    Add(sp);
                }
                if (data.HitEffect != string.Empty) {
                    sp = UISprite.CreateSpriteView(data.HitEffect, -300, -300, 0);
                    sp.PlayCount = 1;
                    sp.RemoveOnFinished = true;
                    Add(sp);
                }
                if (data.HitEffect2 != string.Empty) {
                    sp = UISprite.CreateSpriteView(data.HitEffect2, -300, -300, 0);
                    sp.PlayCount = 1;
                    sp.RemoveOnFinished = true;
                    Add(sp);
                }
            }
        }
    }

    // アクションに応じて表示を変える
    public void SetSprite(BattleActionType type , Action<UISprite> onFinish = null) {

        // Wait becomes Dead at 0 HP, or Tire below a quarter of HpMax, but only if that action
        // exists. The quarter uses integer division: with HpMax 100 the limit is 25, so HP 24
        // tires and HP 25 does not. With HpMax 3 the limit is 0, so only Dead can apply.
        if (type == BattleActionType.Wait) {
            if (StatusData.Hp <= 0 && actionDataMap.ContainsKey(BattleActionType.Dead)) {  // 瀕死の表示
                type = BattleActionType.Dead;
            }
            else if (StatusData.Hp < (StatusData.HpMax / 4) && actionDataMap.ContainsKey(BattleActionType.Tire)) { // 疲れている表示
                type = BattleActionType.Tire;
            }
        }
        // Only a type still Wait or Damage can be replaced by a condition, so Dead and Tire chosen
        // above are never replaced. The condition's type wins only if its priority is strictly
        // higher.
        if (type == BattleActionType.Wait || type == BattleActionType.Damage) {
            var c = ConditionManager.WaitActionType();
            if (BattleActionData.Priority(type) < BattleActionData.Priority(c)) { // コンディションの表示
                type = c;
            }
        }

        // An unknown type falls back to Wait. If Wait is also missing, the lookup below throws.
        if (!actionDataMap.ContainsKey(type)) {
            type = BattleActionType.Wait;
        }

        foreach (var s in nowSpriteList) {
            s.RemoveSelf();
        }
        nowSpriteList.Clear();

        var data = actionDataMap[type];
        UISprite uiSprite = null;
        if (!string.IsNullOrEmpty(data.SpriteName)) {
            try {
                uiSprite = UISprite.CreateSpriteView(data.SpriteName, 0, 0, 0);
            }
            catch (Exception e) {
                Debug.Log(e);
                Debug.Log(data.Id);
                Debug.Log(data.ScriptName);
                Debug.Log(data.SpriteName);
            }
            if (data.Image != null && data.Image != string.Empty) {
                uiSprite.Player.ChangeMaterial("images/" + data.Image,"chara");
            }

            // The body sprite plays SpriteCount times and calls onFinish when done.
            uiSprite.PlayCount = data.SpriteCount;
            uiSprite.FinishHandler += onFinish;
            // The two flips cancel: if both the data and the character are reversed, the sprite
            // faces its normal way.
            if (data.SpriteReverse) { uiSprite.ScaleX *= -1; }
            if (SpriteReverse) { uiSprite.ScaleX *= -1; }
            Add(uiSprite);
            nowSpriteList.Add(uiSprite);
        }

        // The effect goes on the screen at the character's position, Z+10, rather than in
        // nowSpriteList, so a later SetSprite does not clear it. When both a body sprite and an
        // effect exist, onFinish is attached to each of them.
        if (data.EffectName != string.Empty) {
            uiSprite = UISprite.CreateSpriteView(data.EffectName, X, Y, Z+10);
            uiSprite.RemoveOnFinished = true;   // 終了時削除するように
            uiSprite.FinishHandler += onFinish; // StartTurn  終了終わりでハンドラ動作
            uiSprite.PlayCount = 1;
            uiSprite.RemoveOnFinished = true;   // 終了時削除するように
            Screen.Add(uiSprite);
        }
    }

    /// <summary>
    /// フェードする
    /// </summary>
    public void SetFade(bool fadein, float time) 
    {
        // Fading in tweens from the current colour to opaque white. Fading out first forces opaque
        // white, then tweens alpha to 0 with the InExpo curve.
        if (fadein) {
            To(Cydetec.Easing.InExpo,       "r", 1f,
                        "g", 1f, "b", 1f, "alpha", 1f, "time", time);
        }
        else {
            SetColor(1, 1, 1, 1);
            To(Cydetec.Easing.InExpo,       "r", 1f,
                        "g", 1f, "b", 1f, "alpha", 0f, "time", time);
        }
    }
    /// <summary>
    /// 色を白くしてフェードする
    /// </summary>
    public void SetWhite(bool fadein, float time)
    {
        // The else branch keeps alpha at 1 and tweens RGB up to 2 to brighten the character. The
        // fadein branch tweens RGB back to 1.
        if (fadein) {
            To(Cydetec.Easing.InExpo,       "r", 1f,
                        "g", 1f, "b", 1f, "alpha", 1f, "time", time);
        }
        else {
            SetColor(1, 1, 1, 1);
            To(Cydetec.Easing.InExpo,       "r", 2f,
                        "g", 2f, "b", 2f, "alpha", 1f, "time", time);
        }
    }

	// アクションの初期化
    public void StartTurn() {
        // Flags are cleared before the condition manager runs, because its SetEffect may set
        // SkipAction and IgnoreSpeed for this turn. Reversing the order would erase that result.
        this.IgnoreSpeed = false;
        this.SkipAction = false;
        this.AttackCount = 0;
        this.CounterCount = 0;
        StatusData.Effect.Init();                   // コンディションの再判定
        ConditionManager.StartTurn(this);
    }
    public void InitAction() {
        // Rebuilds the condition modifiers at the start of each action. This also rolls SkipAction
        // again, since SetEffect only ever sets it to true.
        ConditionManager.StartAction(this);
    }
    public void EndAction(BattleScreen screen) {
        // Counts down condition turns and shows smoke if an expiring condition asks for it. The
        // sprite then goes back to Wait, which reflects the new HP and conditions.
        if (ConditionManager.EndAction(this)) {
            DrawSprite(screen, "sprites/battle/effect/effect_smoke");
        }
        SetSprite(BattleActionType.Wait, null);
    }

    // 攻撃の開始
    public void StartAction(BattleActionType actionType , BattleCharacter target , ItemData item, Action onEnd) {
        // Single-target form: wraps the target in a one-item list.
        List<BattleCharacter> targetList = new List<BattleCharacter>();
        targetList.Add(target);
        StartAction(actionType, targetList, item, onEnd);
    }
    public void StartAction(BattleActionType actionType, List<BattleCharacter> targetList, ItemData item, Action onEnd = null) {

        // The screen script is told the action and targets before the action starts.
        Screen.Script.SetActionAndTarget(actionType, targetList);

        RemoveCursor();
        var actionScript = GetScript(actionType, item);
        actionScriptList.Add(actionScript);
        // When the action finishes, onEnd runs first, then the script is removed from the list and
        // destroyed. From that point ExistAction no longer counts it.
        actionScript.StartAction(targetList, item , () => {
            if (onEnd != null) onEnd();
            actionScriptList.Remove(actionScript);
            actionScript.Destroy();
        });
    }
    /// <summary>
    /// Throws ArgumentException when the character has no data for the action. A non-empty item
    /// Script replaces the action data's ScriptName.
    /// </summary>
    BattleActionScript GetScript(BattleActionType actionType, ItemData item) {
        BattleActionData data = null;
        if (actionDataMap.ContainsKey(actionType)) {
            data = actionDataMap[actionType];
        } else {
            throw new ArgumentException(string.Format("指定のアクションがありません。[{0}]:[{1}]", DisplayName, actionType.ToString()));
        }

        var scriptName = data.ScriptName;
        if (item != null && item.Script != null && item.Script != string.Empty) {
            scriptName = item.Script;
        }

        var script = BattleActionScript.Create(scriptName, data, this, Screen);
        script.SetParent(this);

        return script;
    }
    public void StartAI(Action onEnd) {
        // With no AI handle, onEnd runs at once, so the turn still moves on.
        if (Handle != null) {
            Handle.StartAction(onEnd);
        }
        else {
            onEnd();
        }
    }

    // 生きているか
    public bool IsEnemy(BattleCharacter target) {
        // Compares only Kind, so any two characters of different kinds count as opposing sides.
        return Kind != target.Kind;
    }
    public bool IsLive() {
        return StatusData.Hp > 0;
    }
    /// <summary>
    /// Same as IsLive.
    /// </summary>
    public bool IsActive() {
        return IsLive();
    }
    public bool ExistAction() {
        // True while any action script started by StartAction still has a coroutine running.
        foreach (var actionScript in actionScriptList) {
            if (actionScript.ExistCoroutine()) {
                return true;
            }
        }
        return false;
    }
    public void AddCondition(BattleScreen screen, ConditionId id, int turns = 0) {
        // Adding replaces any entry with the same id. SetEffect then rebuilds the modifiers, which
        // can also set SkipAction.
        ConditionManager.Add(id, turns);
        ConditionManager.SetEffect(this);
        if (BattleConditionData.Get(id).smokeEffect) {
            DrawSprite(screen, "sprites/battle/effect/effect_smoke");
        }
    }
    public bool RemoveCondition(BattleScreen screen, ConditionId id) {
        // Returns false, and leaves the modifiers unchanged, when the condition wasn't present.
        if (ConditionManager.Remove(id)) {
            ConditionManager.SetEffect(this);
            if (BattleConditionData.Get(id).smokeEffect) {
                DrawSprite(screen, "sprites/battle/effect/effect_smoke");
            }
            return true;
        }
        return false;
    }
    public void RemoveConditionByAttack(BattleScreen screen) {
        bool smoke = false;
        // A defeated character loses every condition. A live one loses only those marked
        // RecoveryAttack, and smoke is drawn at most once.
        if (!IsLive()) {
            smoke |= ConditionManager.RemoveAll();
        }
        else {
            smoke |= ConditionManager.AttackedRemove();
        }
        ConditionManager.SetEffect(this);
        if (smoke) {
            DrawSprite(screen, "sprites/battle/effect/effect_smoke");
        }
    }

    // カーソル
    void CreateCursor() {
        // Created on first use. Every Set*Cursor method calls this first, so callers never see
        // null cursors.
        if (targetCursor != null && actionCursor != null && selectedCursor != null) {
            return;
        }
        var posY = -56;
        var posX = 0;

        // The selected cursor is a panel holding the marker sprite and the name label. It sits at
        // Z+40, above the target marker at Z+30.
        var uiSprite = UISprite.CreateSpriteView("sprites/battle/battle_system/battle_cursor3", 0, 0, 0);
        var uiLabel = UILabel.CreateLabelView(DisplayName, 0, 62, 1, 18);
        uiLabel.Anchor = Anchor.CenterTop;

        selectedCursor = UIPanel.CreateUIPanel("targetCursor");
        selectedCursor.SetPosition(posX, posY, Z + 40);
        selectedCursor.Add(uiSprite);
        selectedCursor.Add(uiLabel);
        selectedCursor.Active = false;

        actionCursor = UISprite.CreateSpriteView("sprites/battle/effect/bchara_select", posX, 0, -1);
        actionCursor.Active = false;

        // Enemies get battle_target2 and every other kind gets battle_target1.
        if (Kind == BattleCharacterKind.Enemy) {
            targetCursor = UISprite.CreateSpriteView("sprites/battle/battle_system/battle_target2", posX, posY, Z + 30);
        }
        else {
            targetCursor = UISprite.CreateSpriteView("sprites/battle/battle_system/battle_target1", posX, posY, Z + 30);
        }
        targetCursor.Active = false;

        Add(targetCursor);
        Add(actionCursor);
        Add(selectedCursor);
    }

    public void RemoveCursor() {
        SetActionCursor(false);
        SetSelectedCursor(false);
        SetTargetCursor(false);
    }
    public void SetActionCursor(bool active) {
        CreateCursor();
        actionCursor.Active = active;
    }
    public void SetTargetCursor(bool active) {
        CreateCursor();
        targetCursor.Active = active;
    }
    public void SetSelectedCursor(bool active) {
        CreateCursor();
        selectedCursor.Active = active;
    }

    public override  bool Contains(float x, float y) {
        if (collider != null) {
            // Tests the point at the collider's own depth, so only x and y matter. Returns false
            // when there is no collider.
            return collider.bounds.Contains(new Vector3(x, y, collider.bounds.center.z));
        }
        return false;
    }

    protected void DrawSprite(BattleScreen screen, string spriteName) {
        // A one-shot sprite at the character's position and Z+10, removed after one play.
        var sp = UISprite.CreateSpriteView(spriteName, X, Y, Z + 10);
        Screen.Add(sp);
        sp.PlayCount = 1;
        sp.RemoveOnFinished = true; // 終了時削除するように
    }
}
