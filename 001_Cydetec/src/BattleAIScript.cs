/*
 * Drives one character's turn in battle: it picks the next entry from that character's action
 * patterns and chooses who it targets. Create builds the component and calls Init, which loads the
 * pattern map by status name and copies its first list. After that, StartAction runs RunScript,
 * which subclasses override, and then calls onEnd. Subclass scripts are expected to call
 * RemovePatternFromHpMp to drop skills they cannot pay for, GetPattern to pick an entry,
 * CalcTarget to pick a single target, and StartCharaAction to play the action and wait for it to
 * finish. ChangePattern can swap the active list, and it resets the loop position.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using System.Linq;
using Cydetec;

/// <summary>
/// AI用のScript
/// </summary>
public class BattleAIScript : BattleScriptBase
{
    /// <summary>
    /// 今のターゲットになっているキャラクター
    /// </summary>
    protected BattleCharacter Character { get; set; }

    /// <summary>
    /// バトル中の全てのキャラクター
    /// </summary>
    protected List<BattleCharacter> CharacterList { get; set; }

    /// <summary>
    /// 行動パターンの中で使われる全てのパターン
    /// </summary>
    protected Dictionary<string, List<BattleActionPatternData>> ActionPatternMap { get; set; }

    /// <summary>
    /// 戦闘開始時のリスト
    /// 
    /// HP条件でリストから外したものを戻すために保存しておく
    /// </summary>
    protected List<BattleActionPatternData> ActionPatternStart { get; set; }

    /// <summary>
    /// 現在の行動パターンで使われている全てのパターン
    /// </summary>
    protected List<BattleActionPatternData> ActionPattern { get; set; }

    /// <summary>
    /// 現在のパターンを使っていくつ目か
    /// </summary>
    private int patternIndex = 0;

    /// <summary>
    /// 作る
    /// </summary>
    /// <param name="scriptName"></param>
    /// <param name="character"></param>
    /// <param name="characterList"></param>
    /// <returns></returns>
    public static BattleAIScript Create(BattleScreen screen, string scriptName, BattleCharacter character, List<BattleCharacter> characterList)
    {
        // scriptName is used both as the GameObject's name and as the component type to add, so it
        // must name a BattleAIScript subclass or the cast fails.
        var ai = (BattleAIScript)new GameObject(scriptName).AddComponent(scriptName);
        // Init runs before the instance is returned, so callers never see an AI with no character
        // or patterns.
        ai.Init(screen, character, characterList);
        return ai;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="character"></param>
    protected void Init(BattleScreen screen, BattleCharacter character, List<BattleCharacter> characterList)
    {
        this.Screen = screen;
        this.Character = character;
        this.CharacterList = characterList;
        // The map is keyed by pattern name; ChangePattern later switches between its lists by that
        // key.
        this.ActionPatternMap = BattleActionPatternData.Get(character.StatusData.StatusName);
        this.ActionPattern = null;
        this.ActionPatternStart = null;

        // Only the first list the dictionary enumerates is used, and the break stops after it.
        // ToList gives two separate copies, so removals from ActionPattern leave both the start
        // list and the map unchanged. If the map is empty, both fields stay null.
        foreach (var v in this.ActionPatternMap.Values)
        {
            this.ActionPatternStart = v.ToList();
            this.ActionPattern = v.ToList();
            break;
        }
    }

    /// <summary>
    /// 行動を開始
    /// </summary>
    /// <param name="onEnd"></param>
    /// <returns></returns>
    public Cydetec.CoroutineClass StartAction(System.Action onEnd)
    {
        // A character flagged to skip still reports completion through onEnd, but RunScript never
        // runs.
        if (Character.SkipAction)
        {
            return StartCydetecCoroutine(RunActionSkip(onEnd));
        }
        return StartCydetecCoroutine(RunAction(onEnd));
    }

    private IEnumerator RunActionSkip(System.Action onEnd)
    {
        onEnd();
        yield break;
    }

    private IEnumerator RunAction(System.Action onEnd)
    {
        // onEnd fires only after the whole script coroutine has finished.
        yield return RunScript();
        onEnd();
    }

    /// <summary>
    /// 行動開始
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator RunScript()
    {
        // Default behaviour is only a one-second pause; subclasses override this to choose and
        // perform real actions.
        yield return Wait(1f);
    }

    /// <summary>
    /// 生きているプレイヤーパーティー
    /// </summary>
    protected List<BattleCharacter> LivePlayerList
    {
        get
        {
            // Rebuilt on every read, so it reflects deaths during the turn, and callers get a
            // fresh list they may change.
            return CharacterList.Where(p => p.Kind == BattleCharacterKind.Player && p.IsLive()).ToList();
        }
    }

    /// <summary>
    /// 生きている敵パーティー
    /// </summary>
    protected List<BattleCharacter> LiveEnemyList
    {
        get
        {
            return CharacterList.Where(p => p.Kind == BattleCharacterKind.Enemy && p.IsLive()).ToList();
        }
    }

    /// <summary>
    /// 行動開始処理
    /// </summary>
    /// <param name="actionType"></param>
    /// <param name="targetList"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    protected IEnumerator StartCharaAction(BattleActionType actionType, List<BattleCharacter> targetList, ItemData item)
    {
        // Polls once per Wait(0f) until the character's completion callback clears the flag. If
        // StartAction calls back at once, the loop never yields.
        bool waitFlag = true;
        this.Character.StartAction(actionType, targetList, item, () =>
        {
            waitFlag = false;
        });

        while (waitFlag)
        {
            yield return Wait(0f);
        }
    }

    /// <summary>
    /// 行動開始処理
    /// </summary>
    /// <param name="actionType"></param>
    /// <param name="targetList"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    protected IEnumerator StartCharaAction(BattleCharacter chara, BattleActionType actionType, List<BattleCharacter> targetList, ItemData item)
    {
        // Same wait loop as above, but for any character the script names rather than its own.
        bool waitFlag = true;
        chara.StartAction(actionType, targetList, item, () =>
        {
            waitFlag = false;
        });

        while (waitFlag)
        {
            yield return Wait(0f);
        }
    }

    /// <summary>
    /// ターゲットを決める
    /// 
    /// ここで必ずターゲットは1人にする
    /// </summary>
    /// <param name="skill"></param>
    /// <returns></returns>
    protected List<BattleCharacter> CalcTarget(ItemData skill)
    {
        // A null skill means a plain attack. Recovery is tested before attack, so a skill for
        // which both IsRecovery and IsAttack are true is targeted as recovery.
        if (skill == null)
        {
            return CalcAttackTarget();
        }
        else if (skill.IsRecovery())
        {
            return CalcSkillRecoveryTarget(skill);
        }
        else if (skill.IsAttack())
        {
            return CalcSkillAttackTarget(skill);
        }
        else
        {
            return CalcSkillConditionTarget(skill);
        }
    }

    /// <summary>
    /// 敵のランダムターゲット
    /// </summary>
    /// <returns></returns>
    protected List<BattleCharacter> CalcRandomTarget()
    {
        // Picks one candidate by a random index and then reuses the list GetTargetList returned,
        // cleared and holding only that one.
        var target = BattleTarget.GetTargetList(Screen, Character, null);
        int pos = Cydetec.Random.GetIntAbs(target.Count);
        var chara = target[pos];

        // 1人にする
        target.Clear();
        target.Add(chara);

        return target;
    }

    /// <summary>
    /// 敵のランダムターゲット
    /// </summary>
    /// <returns></returns>
    protected List<BattleCharacter> CalcRandomTarget(ItemData item)
    {
        var target = BattleTarget.GetTargetList(Screen, Character, item);

        // Skills aimed at a whole side keep every candidate, and no random pick is made.
        if (item.Target == TargetType.FriendAll || item.Target == TargetType.EnemyAll)
        {
            // 全体
            return target;
        }

        int pos = Cydetec.Random.GetIntAbs(target.Count);
        var chara = target[pos];

        // 1人にする
        target.Clear();
        target.Add(chara);

        return target;
    }

    /// <summary>
    /// 最弱ターゲット
    /// </summary>
    /// <returns></returns>
    protected List<BattleCharacter> CalcAttackTarget()
    {
        // target[0] requires at least one candidate. It stays the pick if no candidate's estimated
        // damage rises above 0.
        var target = BattleTarget.GetTargetList(Screen, Character, null);
        var chara = target[0];
        float maxDamage = 0f;

        foreach (var t in target)
        {
            // CalcDamage includes a random factor, so estimates can differ between calls and
            // between candidates.
            float damage = BattleCalc.CalcDamage(Character, t, false);

            // HPがあと1回の攻撃力より低い場合は優先する
            if (t.StatusData.Hp < damage)
            {
                chara = t;
                break;
            }

            if (damage > maxDamage)
            {
                maxDamage = damage;
                chara = t;
            }
        }

        // 1人にする
        target = new List<BattleCharacter>();
        target.Add(chara);

        // 選んだキャラをターゲットにして終了
        return target;
    }

    /// <summary>
    /// 最弱ターゲット
    /// </summary>
    /// <returns></returns>
    protected List<BattleCharacter> CalcSkillAttackTarget(ItemData skill)
    {
        // Same rule as CalcAttackTarget, but damage is estimated with the skill overload of
        // CalcDamage.
        var target = BattleTarget.GetTargetList(Screen, Character, skill);
        var chara = target[0];
        float maxDamage = 0f;

        foreach (var t in target)
        {
            float damage = BattleCalc.CalcDamage(Character, t, skill, false);

            // HPがあと1回の攻撃力より低い場合は優先する
            if (t.StatusData.Hp < damage)
            {
                chara = t;
                break;
            }

            if (damage > maxDamage)
            {
                maxDamage = damage;
                chara = t;
            }
        }

        // 1人にする
        target = new List<BattleCharacter>();
        target.Add(chara);

        // 選んだキャラをターゲットにして終了
        return target;
    }

    /// <summary>
    /// HP最低値ターゲット
    /// </summary>
    /// <returns></returns>
    protected List<BattleCharacter> CalcSkillRecoveryTarget(ItemData skill)
    {
        var target = BattleTarget.GetTargetList(Screen, Character, skill);
        // The search starts from the first candidate's HP. Ties keep the earlier candidate,
        // because the test is strictly less-than.
        var chara = target[0];
        float hp = chara.StatusData.Hp;

        foreach (var t in target)
        {
            // For a revive skill the first dead candidate wins. If all are alive, HP is never
            // compared and target[0] is returned.
            if (skill.IsDeadRecovery())
            {
                // 死んだキャラに使うのは優先
                if (!t.IsLive())
                {
                    chara = t;
                    break;
                }
            }
            else
            {
                // HP最低値を選ぶ
                if (t.StatusData.Hp < hp)
                {
                    chara = t;
                    hp = t.StatusData.Hp;
                }
            }
        }

        // 1人にする
        target = new List<BattleCharacter>();
        target.Add(chara);

        // 選んだキャラをターゲットにして終了
        return target;
    }

    /// <summary>
    /// 付加無しターゲット
    /// </summary>
    /// <returns></returns>
    protected List<BattleCharacter> CalcSkillConditionTarget(ItemData skill)
    {
        var target = BattleTarget.GetTargetList(Screen, Character, skill);
        var chara = target[0];
        // A very large start value lets any eligible candidate replace it. If every candidate
        // already has all of the skill's conditions, target[0] is returned.
        float hp = 10000000000f;

        foreach (var t in target)
        {
            // A candidate counts if it lacks at least one of the skill's conditions. Example: with
            // conditions X and Y, a target that has only X still qualifies through Y.
            foreach (var s in skill.Conditions)
            {
                // 既に付加があるキャラは対象外にする
                if (!t.ConditionManager.Exist(s.ConditionId))
                {
                    // HP最低値を選ぶ
                    if (t.StatusData.Hp < hp)
                    {
                        chara = t;
                        hp = t.StatusData.Hp;
                    }
                }
            }
        }

        // 1人にする
        target = new List<BattleCharacter>();
        target.Add(chara);

        // 選んだキャラをターゲットにして終了
        return target;
    }

    /// <summary>
    /// 行動パターンを変更する
    /// </summary>
    /// <param name="patternName"></param>
    public bool ChangePattern(string patternName)
    {
        // An unknown name returns false and leaves the current lists and index unchanged.
        if (ActionPatternMap.ContainsKey(patternName))
        {
            // Unlike Init, both fields point at the map's own list rather than at copies.
            this.ActionPatternStart = ActionPatternMap[patternName];
            this.ActionPattern = ActionPatternMap[patternName];
            // Restarts loop mode from the first entry of the new list.
            this.patternIndex = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 行動パターンを取得する
    /// </summary>
    /// <returns></returns>
    protected BattleActionPatternData GetPattern()
    {
        // Returns null when RemovePatternFromHpMp has removed every entry.
        if (ActionPattern.Count == 0)
        {
            return null;
        }

        // ランダムパターン
        if (ActionPattern[0].Pattern == global::ActionPattern.Random)
        {
            int sum = 0;
            foreach (var data in ActionPattern)
            {
                sum += data.Rate;
            }

            if (sum == 0 || ActionPattern.Count == 1)
            {
                // 率設定されていないか、パターンが1つなら先頭のパターン
                return ActionPattern[0];
            }

            // Weighted pick: with rates 30, 50, 20 and rand 65, the first entry fails (65 ≥ 30)
            // and rand becomes 35, then the second entry wins (35 < 50).
            int rand = Cydetec.Random.GetIntAbs(sum);
            foreach (var data in ActionPattern)
            {
                if (rand < data.Rate)
                {
                    return data;
                }
                else
                {
                    rand -= data.Rate;
                }
            }
            // Reached only if the draw is not below the running rates; the last entry is returned
            // then.
            return ActionPattern[ActionPattern.Count - 1];
        }
        else
        {
            // ループパターン
            var pattern = ActionPattern[patternIndex % ActionPattern.Count];
            patternIndex++;
            if (patternIndex >= ActionPattern.Count)
            {
                patternIndex = 0;
            }
            return pattern;
        }
    }

    /// <summary>
    /// Rebuilds ActionPattern from a fresh copy of the start list on each call, so skills removed
    /// earlier come back once HP or MP allows. It then drops skills costing HP at or above current
    /// HP, or MP above current MP; a cost equal to current MP is still allowed. Does nothing while
    /// the start list is null.
    /// </summary>
    protected void RemovePatternFromHpMp()
    {
        if (ActionPatternStart == null)
        {
            return;
        }

        this.ActionPattern = ActionPatternStart.ToList();

        // The loop walks a snapshot, because entries are removed from ActionPattern while it runs.
        // A skill failing both checks is removed once; the second Remove finds nothing.
        foreach (var data in ActionPattern.ToList())
        {
            // 行動がスキルなら使用量で取り除く
            if (data.Type == BattleActionType.Skill)
            {
                var skill = ItemData.Get(data.SkillName);
                // HP使用量超過
                if (skill.UseHp >= Character.StatusData.Hp)
                {
                    ActionPattern.Remove(data);
                }
                // MP使用量超過
                if (skill.UseMp > Character.StatusData.Mp)
                {
                    ActionPattern.Remove(data);
                }
            }
        }
    }

    /// <summary>
    /// ターゲットリスト取得
    /// </summary>
    /// <param name="chara"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    protected List<BattleCharacter> GetTargetList(BattleCharacter chara, ItemData item)
    {
        // Lets subclasses ask for candidates for any character, not only the one this script
        // controls.
        return BattleTarget.GetTargetList(Screen, chara, item);
    }
}
