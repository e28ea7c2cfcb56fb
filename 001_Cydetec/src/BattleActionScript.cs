/*
 * Runs one battle character's action as a coroutine and provides the steps that action scripts
 * build from: jumping and moving, hit and damage numbers, normal attacks, and item or skill use.
 * Create builds the component on a new GameObject and fills in ActionData, Screen and Character;
 * StartAction then saves the character's position and runs RunScript, which subclasses override,
 * and calls the end callback once it finishes. Attack and the skill paths share the Damage
 * property and Screen.Data.Damage, so the last result is readable after each hit. Every branch
 * ends by waiting on the target's reaction, or by setting it back to its Wait sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleActionScript : BattleScriptBase
{
	/// <summary>
	/// Prefix that Create puts in front of a bare script name, so that "X" becomes the component
	/// type name "BattleActionScriptX".
	/// </summary>
	static readonly string ScriptHead = "BattleActionScript";

	/// <summary>
	/// Set only by Create; it holds the hit and cut-in effect names used when a skill gives none of
	/// its own.
	/// </summary>
	public BattleActionData ActionData {
		get;
		protected set;
	}

	protected	BattleCharacter Character {
		get;
		set;
	}

	/// <summary>
	/// Saved by StartAction before the script runs, so that SetDefaultPosition can put the
	/// character back after it has jumped or moved.
	/// </summary>
	protected Vector3 DefaultPosition {
		get;
		set;
	}

	/// <summary>
	/// Result of the last Attack or attack skill; it is reset to 0 at the start of each one, so a
	/// miss leaves 0.
	/// </summary>
	protected int Damage {
		get;
		set;
	}

	/// <summary>
	/// The name is only prefixed when it does not already contain ScriptHead anywhere. AddComponent
	/// looks up the component type by that name, so a name that is not a BattleActionScript type
	/// leaves the cast null and the assignments that follow fail.
	/// </summary>
	public static BattleActionScript Create (string scriptName, BattleActionData actionData, BattleCharacter character, BattleScreen screen)
	{
		if (!scriptName.Contains(ScriptHead)) {
			scriptName = ScriptHead + scriptName;	
		}
		BattleActionScript action = new GameObject (scriptName).AddComponent (scriptName) as BattleActionScript;
		action.ActionData = actionData;
		action.Screen = screen;
		action.Character = character;
		return action;
	}

	/// <summary>
	/// The position snapshot must come before the coroutine starts, because the script moves the
	/// character right away.
	/// </summary>
	public void StartAction (List<BattleCharacter> targetList, ItemData item, System.Action onEnd)
	{
		DefaultPosition = new Vector3 (Character.X, Character.Y, Character.Z);
		StartCydetecCoroutine (RunAction (targetList, item, onEnd));
	}

	/// <summary>
	/// onEnd runs only after RunScript has fully finished, including any waits inside it.
	/// </summary>
	IEnumerator RunAction (List<BattleCharacter> targetList, ItemData item, System.Action onEnd)
	{
		yield return RunScript (targetList, item);
		onEnd ();
	}

	/// <summary>
	/// Default action for scripts that do not override it: it only waits one second.
	/// </summary>
	protected virtual IEnumerator RunScript (List<BattleCharacter> targetList, ItemData item)
	{
		yield return Wait (1f);
	}

	protected void SetSprite (BattleActionType type, System.Action<UISprite> onFinish = null)
	{
		Character.SetSprite (type, onFinish);
    }

	protected IEnumerator SetSpriteAndWait (BattleActionType type)
	{
		yield return SetSpriteAndWait (Character, type);
	}

	/// <summary>
	/// Treats both null and "" as no cut-in.
	/// </summary>
	protected bool ExistCutinEffect ()
	{
		return (ActionData.CutinEffect != null && ActionData.CutinEffect != string.Empty);
	}

	protected IEnumerator CutinEffect ()
	{
		// The screen is blacked out only while the cut-in sprite plays at its fixed position, and
		// it is restored once the sprite reports that it has finished.
		if (ExistCutinEffect ()) {
			SetFillScreenBlack (true);
			yield return DrawSpriteAndWait (240f, 218f, 350f, ActionData.CutinEffect);
			SetFillScreenBlack (false);
		}
	}

	protected void SetFillScreenBlack (bool enable)
	{
		Screen.SetFillScreenBlack (enable);
	}

	/// <summary>
	/// A count below 1 is raised to 1. The number appears 20 units above the target in Z, and the
	/// coroutine ends at once without waiting for it.
	/// </summary>
	protected IEnumerator SetHitNumber (BattleCharacter target, HitNumberType type, int num, int count = 1)
	{
		if (count < 1) {
			count = 1;
		}
		BattleNumberEffect num1 = BattleNumberEffect.Create(type, num, target.X, target.Y, target.Z + 20, count);
		Screen.Add (num1);
		yield break;
	}

	/// <summary>
	/// With waitFlag set, the character jumps back over 0.1 s; otherwise it is placed there at
	/// once. Both paths reset the sprite to Wait.
	/// </summary>
	protected IEnumerator SetDefaultPosition (bool waitFlag = true)
	{
		if (waitFlag) {
			yield return JumpToChara (Character, DefaultPosition.x, DefaultPosition.y, DefaultPosition.z, 0.1f);
		} else {
			Character.X = DefaultPosition.x;
			Character.Y = DefaultPosition.y;
			Character.Z = DefaultPosition.z;
		}
		Character.SetSprite (BattleActionType.Wait);
	}

	/// <summary>
	/// The callback clears waitFlag when the target finishes its action. Passing false starts the
	/// reaction without waiting for it.
	/// </summary>
	protected IEnumerator StartTargetCharaAction (BattleActionType actionType, BattleCharacter target, bool waitFlag = true)
	{
		target.StartAction (actionType, Character, null, () => {
			waitFlag = false;
		});
		while (waitFlag) {
			yield return Wait (0);
		}
	}

	/// <summary>
	/// The attacker lands 100 units beside the target and 5 in front in Z: a player attacking a
	/// target at X 300 goes to 400, an enemy goes to 200.
	/// </summary>
	protected IEnumerator JumpToTarget (BattleCharacter target, float time = 0.2f)
	{
		float x = target.X + 100;
		if (Character.Kind == BattleCharacterKind.Enemy) {
			x = target.X - 100;
		}
		yield return JumpToChara (Character, x, target.Y, target.Z + 5, time);
	}

	protected IEnumerator JumpToCenter (float time = 0.2f)
	{
		yield return JumpToCenter (Character, Character.Kind, time);
	}

	protected IEnumerator MoveChara (float x, float y, float time, bool waitFlag = true)
	{
		yield return MoveChara (Character, x, y, time, waitFlag);
	}

	protected IEnumerator ToRotateChara (float startRot, float endRot, float time, bool waitFlag = true)
	{
		yield return ToRotateChara (Character, startRot, endRot, time, waitFlag);
	}

	protected void RotateChara (float rot)
	{
		RotateChara (Character, rot);
	}

	/// <summary>
	/// Damage reaches enemies only when Screen.Data.EnemyNoDamage is off, and always reaches
	/// players. Conditions broken by attacks are removed and the status panel is refreshed even
	/// when no HP is taken.
	/// </summary>
	protected void AddDamage (BattleCharacter targetChara, int damage)
	{
		//敵側で設定で与えるダメージを0にしていたら敵側には与えない
		if (targetChara.Kind == BattleCharacterKind.Player || !Screen.Data.EnemyNoDamage) { 
			targetChara.StatusData.Hp -= Damage;
		}
		targetChara.RemoveConditionByAttack (Screen);
		SetStatusPanel ();
	}

	/// <summary>
	/// On a hit, the reaction waits only when Screen.Data.Counter is set. On a miss, the target may
	/// dodge and then counter, but only if counter is true and CalcCounter succeeds; CounterCount
	/// is passed on so the counter can count its own depth.
	/// </summary>
	protected IEnumerator Attack (BattleCharacter targetChara, int counterCount, bool counter = true)
	{
		BattleCharacter attackChara = Character;
		// Both are cleared first, so a miss leaves the shared damage value at 0.
		Damage = 0;
		Screen.Data.Damage = 0;
		// Order on a hit: effect, one frame, the number, then HP is applied, then the target plays
		// its damage reaction.
		if (BattleCalc.CalcHitRate (attackChara, targetChara, counterCount)) {
			//命中
			bool critical = BattleCalc.CalcCritical (attackChara, targetChara);
			Damage = BattleCalc.CalcDamage (attackChara, targetChara, critical);
			Screen.Data.Damage = Damage;
			//攻撃エフェクト
			DrawHitEffect (attackChara, targetChara, null);
			yield return Wait (0);
			//ダメージ数値のエフェクト
			if (critical) {
				yield return SetHitNumber (targetChara, HitNumberType.Critical, Damage, attackChara.StatusData.Base.Data.DamageNumberCount);
			} else {
				yield return SetHitNumber (targetChara, HitNumberType.Damage, Damage, attackChara.StatusData.Base.Data.DamageNumberCount);
			}
			//実際にダメージを与える
			AddDamage (targetChara, Damage);
			//やられている時のアクション実行
			yield return StartTargetCharaAction (BattleActionType.Damage, targetChara, Screen.Data.Counter);
		} else if (counter && BattleCalc.CalcCounter (attackChara, targetChara, counterCount)) {
			//ターゲットが回避行動
			yield return StartTargetCharaAction (BattleActionType.Avoid, targetChara);
			//ターゲットが反撃
			targetChara.CounterCount = counterCount;
			yield return StartTargetCharaAction (BattleActionType.Counter, targetChara);
		} else {
			yield return StartTargetCharaAction (BattleActionType.Avoid, targetChara);
		}
	}

	/// <summary>
	/// スキルを使う
	/// </summary>
	/// <returns>The skill.</returns>
	/// <param name="targetChara">Target.</param>
	/// <param name="skill">Skill.</param>
	internal protected IEnumerator UseSkill (BattleCharacter targetChara, ItemData skill)
	{
		try {
			// Item uses are not recorded, so UsedSkill only sees real skills.
			if (!skill.IsItem) {
				Screen.Data.UseSkillList.Add (skill.SkillName);
			}
		} catch (Exception e) {
			Debug.Log (e);
		}
		yield return UseItem (targetChara, skill);
	}

	/// <summary>
	/// Anything that is neither recovery nor attack is handled as a condition-only skill.
	/// </summary>
	internal protected IEnumerator UseItem (BattleCharacter targetChara, ItemData item)
	{
		if (item.IsRecovery ()) {
			yield return UseSkillRecover (targetChara, item);
		} else if (item.IsAttack ()) {
			yield return UseSkillAttack (targetChara, item);
		} else {
			yield return UseSkillCondition (targetChara, item);
		}
	}

	/// <summary>
	/// Skill attacks never crit. The target's damage reaction is started without waiting, so
	/// conditions are added while it plays.
	/// </summary>
	IEnumerator UseSkillAttack (BattleCharacter targetChara, ItemData skill)
	{
		BattleCharacter attackChara = Character;
		Damage = 0;
		Screen.Data.Damage = 0;
		
		if (BattleCalc.CalcHitRate (attackChara, targetChara, skill, 0)) {
			//命中
			bool critical = false;
			Damage = BattleCalc.CalcDamage (attackChara, targetChara, skill, critical);
			Screen.Data.Damage = Damage;
			//攻撃エフェクト
			DrawHitEffect (null, targetChara, skill);
			yield return Wait (0);
			
			yield return SetHitNumber (targetChara, HitNumberType.Damage, Damage, skill.AttackData.DamageNumberCount);
			
			//実際にダメージを与える
			AddDamage (targetChara, Damage);
			// With drain, the attacker gains the same amount of HP that was dealt, and its own HP
			// number is shown.
			if (skill.GetAttackData(targetChara).DrainDamage){
				attackChara.StatusData.Hp += Damage;
				
				yield return SetHitNumber (attackChara, HitNumberType.Hp, Damage, skill.AttackData.DamageNumberCount);
				SetStatusPanel ();
			}
			//やられている時のアクション実行
			yield return StartTargetCharaAction (BattleActionType.Damage, targetChara, false);
			// やられているのと同時に状態異常を与えるエフェクト
			
			if (targetChara.StatusData.Hp > 0) {
				// まだ生きていたら付加したいので死亡したら付加しない
				yield return AddSkillCondition (targetChara, skill);
				targetChara.SetSprite (BattleActionType.Wait);
			}
		} else {
			yield return StartTargetCharaAction (BattleActionType.Avoid, targetChara);
		}
		
	}

	IEnumerator UseSkillRecover (BattleCharacter targetChara, ItemData skill)
	{
		DrawHitEffect (null, targetChara, skill);
		yield return Wait (0);
		// The effect is drawn first, but a dead target gets nothing more unless the skill can
		// revive.
		if (!targetChara.IsLive () && !skill.IsDeadRecovery ()) {
			yield break;
		}
		// Only positive HP and MP amounts are applied and shown, each followed by a 0.2 s pause.
		if (skill.EffectStatus.Hp > 0) {
			targetChara.StatusData.Hp += skill.EffectStatus.Hp;
			yield return SetHitNumber (targetChara, HitNumberType.Hp, skill.EffectStatus.Hp, 1);
			yield return Wait (0.2f);
		}
		if (skill.EffectStatus.Mp > 0) {
			targetChara.StatusData.Mp += skill.EffectStatus.Mp;
			yield return SetHitNumber (targetChara, HitNumberType.Mp, skill.EffectStatus.Mp, 1);
			yield return Wait (0.2f);
		}
		yield return AddSkillCondition (targetChara, skill);
		targetChara.SetSprite (BattleActionType.Wait);
		SetStatusPanel ();
	}

	/// <summary>
	/// Uses the same hit check as skill attacks but deals no damage, only conditions.
	/// </summary>
	IEnumerator UseSkillCondition (BattleCharacter targetChara, ItemData skill)
	{
		BattleCharacter attackChara = Character;
		if (BattleCalc.CalcHitRate (attackChara, targetChara, skill, 0)) {
			//命中
			//攻撃エフェクト
			DrawHitEffect (null, targetChara, skill);
			yield return Wait (0);
			
			// やられているのと同時に状態異常を与えるエフェクト
			yield return AddSkillCondition (targetChara, skill);
			targetChara.SetSprite (BattleActionType.Wait);
		} else {
			//ターゲットが回避行動
			yield return StartTargetCharaAction (BattleActionType.Avoid, targetChara);
		}
	}

	IEnumerator AddSkillCondition (BattleCharacter targetChara, ItemData skill)
	{
		BattleCharacter attackChara = Character;
		// A skill with SeparateForBoss uses its boss list against any target whose EnemyType is
		// not Normal.
		ConditionParamData[] conditions = skill.Conditions;
		//通常屋戦闘員
		if (targetChara.StatusData.Base.Data.EnemyType != EnemyType.Normal
		    && skill.SeparateForBoss) {
			conditions = skill.ConditionsForBoss;
		}
		//状態異常の解除
		foreach (ConditionParamData condition in conditions) {
			if (condition.RecoverFlag) {
				if (targetChara.RemoveCondition (Screen, condition.ConditionId)) {
					ShowNotice (condition.DisplayNameRemove.Replace("$chara", targetChara.DisplayName), DefaultWaitTime_Notice);
					yield return Wait (DefaultWaitTime_Message);
				}
			}
		}
		//状態異常の付加
		foreach (ConditionParamData condition in conditions) {
			if (!condition.RecoverFlag) {
				if (BattleCalc.CalcConditionHitRate (attackChara, targetChara, skill, condition.ConditionId)) {
					targetChara.AddCondition (Screen, condition.ConditionId, condition.Turn);
					ShowNotice (condition.DisplayNameAdd.Replace("$chara", targetChara.DisplayName), DefaultWaitTime_Notice);
					yield return Wait (DefaultWaitTime_Message);
				}
			}
		}
	}

	/// <summary>
	/// A skill's own hit effects take priority over the action's, for each of the two layers
	/// separately. The weak-point effect is drawn only when attackChara is given, which holds for
	/// normal attacks, and only when the strong-point rate is above 100.
	/// </summary>
	void DrawHitEffect (BattleCharacter attackChara, BattleCharacter targetChara, ItemData skill)
	{
		//攻撃エフェクト
		if (skill != null && skill.HitEffect != null && skill.HitEffect != string.Empty) {
			DrawSprite (targetChara, skill.HitEffect, (uisprite) => {
				return;
			});
		} else if (ActionData.HitEffect != string.Empty) {
			DrawSprite (targetChara, ActionData.HitEffect, (uisprite) => {
				return;
			});
		}
		if (skill != null && skill.HitEffect2 != null && skill.HitEffect2 != string.Empty) {
			DrawSprite (targetChara, skill.HitEffect2, (uisprite) => {
				return;
			});
		} else if (ActionData.HitEffect2 != string.Empty) {
			DrawSprite (targetChara, ActionData.HitEffect2, (uisprite) => {
				return;
			});
		}
		//属性の相性によるエフェクト
		if (attackChara != null) {
			int rate = StrongPointRate.GetRate (attackChara.StrongPointType, targetChara.StrongPointType);
			if (rate > 100) {
				DrawSprite (targetChara, "sprites/battle/effect/effect_addition", (uisprite) => {
					return;
				});
			}
		}
	}

	protected BattleCharacterKind GetOppositeKind (BattleCharacterKind kind)
	{
		// Any kind other than Player maps to Player.
		return (kind == BattleCharacterKind.Player) ? BattleCharacterKind.Enemy : BattleCharacterKind.Player;
	}

	/// <summary>
	/// Where the characters of each side stand (their Point), in CharaList order.
	/// </summary>
	protected Vector2[] PlayerPosList { get { return PosList (BattleCharacterKind.Player); } }
	protected Vector2[] EnemyPosList { get { return PosList (BattleCharacterKind.Enemy); } }

	Vector2[] PosList (BattleCharacterKind kind)
	{
		// Filters Screen.Script.CharaList by kind and keeps its order, so index n is the n-th
		// character of that side.
		return Screen.Script.CharaList.FindAll (c => c.Kind == kind).ConvertAll (c => c.Point).ToArray ();
	}

	/// <summary>
	/// Jumps the character in front of the one standing at that index of its own side's list, as
	/// JumpToTarget does; an index outside the list leaves it where it is.
	/// </summary>
	protected IEnumerator ZoomInChara (BattleCharacter chara, int index, float time)
	{
		var list = (chara.Kind == BattleCharacterKind.Player) ? PlayerPosList : EnemyPosList;
		if (index < 0 || index >= list.Length) {
			yield break;
		}
		// A target at X 300 gives 400 for an enemy and 200 for a player. Z stays the same.
		float x = (chara.Kind == BattleCharacterKind.Enemy) ? list [index].x + 100 : list [index].x - 100;
		yield return JumpToChara (chara, x, list [index].y, chara.Z, time);
	}

	/// <summary>
	/// Waits until no other action script runs: the actions this one started and the reactions to
	/// them.
	/// </summary>
	protected IEnumerator WaitBusy ()
	{
		// Checks every frame for any other BattleActionScript with a running coroutine; it skips
		// itself so it does not wait on its own coroutine.
		while (Array.Exists (FindObjectsOfType (typeof(BattleActionScript)) as BattleActionScript[], s => s != this && s.ExistCoroutine ())) {
			yield return Wait (0);
		}
	}
}
