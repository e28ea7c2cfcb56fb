/*
 * Keeps one character's conditions and applies them to that character. Create also starts a
 * coroutine that shows the next condition icon every second. The add and remove calls change the
 * list and report whether smoke should be drawn. SetEffect folds the conditions into the
 * character's StatusData modifiers, IgnoreSpeed and SkipAction. BattleCharacter calls SetEffect at
 * turn start, at action start, at action end and after every change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cydetec;

public class BattleConditionManager : CydetecScript {
    readonly string SpritePath = "sprites/battle/battle_system/status/";
    BattleCharacter character;
    List<BattleCondition> conditionList = new List<BattleCondition>();
    UISprite sprite;
    /// <summary>
    /// Position in the rotation of icons, counted over conditions that have a symbol.
    /// </summary>
    int spriteIndex;

    public static BattleConditionManager Create(BattleCharacter character) {
        var script = new GameObject("BattleConditionManager").AddComponent("BattleConditionManager") as BattleConditionManager;
        script.character = character;
        script.StartCydetecCoroutine(script.SetSpriteCoroutine());
        return script;
    }
    public void Add(ConditionId id, int turns) {
        // Any existing entry with this id is removed first, so each id appears at most once. The
        // three Zanzouken ids also replace one another.
        Remove(id);
        if (IsZanzouken(id)) {
            RemoveZanzouken();
        }

        var condition = new BattleCondition(id, turns);

        conditionList.Add(condition);

        // 追加したので回復オブジェクトを削除
        foreach (var c in conditionList.ToArray()) {
            if (c.Data.RecoveryCondition == condition.Id) {
                conditionList.Remove(c);
            }
        }
    }
    /// <summary>
    /// Returns true if anything was removed, whatever smokeEffect says.
    /// BattleCharacter.RemoveCondition checks that flag itself.
    /// </summary>
    public bool Remove(ConditionId id) {
        bool smoke = false;
        foreach (var c in conditionList.ToArray()) {
            if (c.Id == id) {
                conditionList.Remove(c);
                smoke = true;
            }
        }
        SetSprite();
        return smoke;
    }
    /// <summary>
    /// Returns true only if at least one cleared condition had smokeEffect.
    /// </summary>
    public bool RemoveAll() {
        bool smoke = false;
        foreach (var c in conditionList.ToArray()) {
            if (c.Data.smokeEffect) {
                smoke = true;
            }
        }
        conditionList.Clear();
        SetSprite();
        return smoke;
    }
    public bool AttackedRemove() {
        bool smoke = false;
        foreach (var c in conditionList.ToArray()) {
            if (c.Data.RecoveryAttack) {
                if (c.Data.smokeEffect) {
                    smoke = true;
                }
                conditionList.Remove(c);
            }
        }
        SetSprite();
        return smoke;
    }
    public BattleActionType WaitActionType() {
        // Picks the condition action with the highest priority, keeping the earlier one on ties.
        // With no conditions the result is Wait.
        var type = BattleActionType.Wait;
        foreach (var c in conditionList) {
            if (BattleActionData.Priority(type) < BattleActionData.Priority(c.Data.ActionType)) {
                type = c.Data.ActionType;
            }
        }
        return type;
    }

    public bool IsZanzouken(ConditionId id) {
        if (id == ConditionId.Zanzouken || id == ConditionId.Zanzouken_2 || id == ConditionId.Zanzouken_max) {
            return true;
        }
        return false;
    }
    public bool IsZanzouken() {
        foreach (var c in conditionList) {
            if (IsZanzouken(c.Id)) {
                return true;
            }
        }
        return false;
    }
    public void RemoveZanzouken() {
        Remove(ConditionId.Zanzouken);
        Remove(ConditionId.Zanzouken_2);
        Remove(ConditionId.Zanzouken_max);
    }
    public BattleActionType ZanzoukenActionType() {
        var type = BattleActionType.Wait;
        foreach (var c in conditionList) {
            if (BattleActionData.ZanzoukenPriority(c.Data.ActionType) > BattleActionData.Priority(type)) {
                type = c.Data.ActionType;
            }
        }
        return type;
    }

    public bool Exist(ConditionId id) {
        foreach (var c in conditionList) {
            if (c.Id == id) {
                return true;
            }
        }
        return false;
    }
    public bool ExistSkip() {
        foreach (var c in conditionList) {
            // Only a SkipRate of exactly 100 counts here. Lower rates are left to the roll in
            // SetEffect.
            if (c.SkipRate == 100) {
                return true;
            }
        }
        return false;
    }

    public void SetEffect(BattleCharacter chara) {
        // Resets IgnoreSpeed and the modifiers but never clears SkipAction. Each call rolls again,
        // so every call is another chance to set it. A condition with DamageType Normal adds no
        // modifiers.
        chara.IgnoreSpeed = false;
        chara.StatusData.ResetEffect();
        foreach (var c in conditionList) {
            if (c.IgnoreSpeed) {
                chara.IgnoreSpeed = true;
            }
            if (Cydetec.Random.GetIntAbs(100) < c.SkipRate) {
                chara.SkipAction = true;
            }
            if (c.DamageType == DamageType.Percent) {
                chara.StatusData.EffectRate += c.Effect;
            }
            else if (c.DamageType == DamageType.Direct) {
                chara.StatusData.Effect += c.Effect;
            }
        }
    }

    // ターンの最初
    public void StartTurn(BattleCharacter chara) {
        SetEffect(chara);
    }

    // 行動の最初
    public void StartAction(BattleCharacter chara) {
        SetEffect(chara);
    }

    // 行動終了でターン数
    public bool EndAction(BattleCharacter chara) {
        bool smoke = false;
        foreach (var c in conditionList.ToArray()) {
            // Only positive Turns count down, so a condition with 0 turns stays until removed some
            // other way. Example: Turns 2 drops to 1 after the first action, and the condition is
            // removed after the second.
            if (c.Turns > 0) {
                c.Turns--;
                if (c.Turns <= 0) {
                    if (c.Data.smokeEffect) {
                        smoke = true;
                    }
                    conditionList.Remove(c);
                }
            }
        }
        SetEffect(chara);
        return smoke;
    }

    // 回避率
    public int GetAvoidRate() {
        // Sums the AvoidRate of every active condition.
        int rate = 0;
        foreach (var c in conditionList) {
            rate += c.Data.AvoidRate;
        }
        return rate;
    }

    // 必殺技命中率
    public int GetSkillHitRate() {
        int rate = 0;
        foreach (var c in conditionList) {
            rate += c.Data.SkillHitRate;
        }
        return rate;
    }

    // スプライトの描画
    IEnumerator SetSpriteCoroutine() {

        // Runs for as long as the manager's GameObject exists.
        while (true) {
            SetSprite();
            yield return new CydetecWaitForSeconds(1);
        }
    }

    void SetSprite() {
        // 削除
        if (sprite != null) {
            sprite.RemoveSelf();
        }
        var symbolList = conditionList.Where(p => p.Data.SymbolName != string.Empty).ToList();
        if (spriteIndex >= symbolList.Count) {
            spriteIndex = 0;
        }
        if (symbolList.Count == 0) {
            return;
        }
        if (character.ColorA < 0.1f) {
            return;
        }
        var data = symbolList[spriteIndex];
        spriteIndex++;
        sprite = UISprite.CreateSpriteView(SpritePath + data.Data.SymbolName, 40, -16, 10);
        sprite.ColorA = character.ColorA;
        character.Add(sprite);
    }
}
