/*
 * Lets the player choose targets for the acting character's attack or item. Create stores the
 * context and registers through Add, whose Init marks each candidate, makes it clickable and shows
 * the item description. A click checks whether the item can be used on the choice, plays the
 * cancel or the decide sound, reports an accepted choice through onTargetSelect(true, list), and
 * then Exit unhooks the candidates and removes the action.
 */
using UnityEngine;
using Cydetec;
using System;
using System.Collections.Generic;

public class BattleScreenActionTargetSelect : BattleScreenAction
{
	private BattleCharacter nowCharacter;
	private BattleTarget.Target target;
	private List<BattleCharacter> targetList;
	private Action<bool, List<BattleCharacter>> onTargetSelect;
	private ItemData item;

	public static BattleScreenActionTargetSelect Create(BattleScreen screen, BattleCharacter nowCharacter, ItemData item, Action<bool, List<BattleCharacter>> onTargetSelect)
	{
		var obj = new GameObject("BattleScreenActionTargetSelect").AddComponent<BattleScreenActionTargetSelect>();
		obj.screen = screen;
		obj.nowCharacter = nowCharacter;
		obj.item = item;
		obj.target = BattleTarget.GetTarget(nowCharacter, item);
		obj.onTargetSelect = onTargetSelect;
		obj.SetParent(screen);
		Add(obj);
		return obj;
	}

	public override void Init()
	{
		targetList = BattleTarget.GetTargetList(screen, nowCharacter, item);

		foreach (var c in targetList)
		{
			c.SetTargetCursor(true);
			c.UserInteraction = true;
			c.Click += OnClickCharacter;
		}

		if (item != null)
		{
			screen.ShowNotice(item.Description, 0f);
		}
	}

	public override void Exit()
	{
		foreach (var c in targetList)
		{
			c.RemoveCursor();
			c.UserInteraction = false;
			c.Click -= OnClickCharacter;
		}

		Remove();
	}

	private void OnClickCharacter(UIView view)
	{
		//単体→クリックしたキャラクターを返す
		//全体→全てのキャラクターを返す

		if (target == BattleTarget.Target.Myself || target == BattleTarget.Target.EnemyAll || target == BattleTarget.Target.PlayerAll)
		{
			if (!CheckCanUse(targetList))
			{
				SoundPlayer.PlaySE("Sounds/se/s_cancel");
				return;
			}

			SoundPlayer.PlaySE("Sounds/se/s_decide");
			foreach (var c in targetList)
			{
				c.RemoveCursor();
			}
			onTargetSelect(true, targetList);
			Exit();
		}
		else
		{
			// For single-target types, only the clicked character is checked and returned.
			var chara = view as BattleCharacter;

			if (!CheckCanUse(chara))
			{
				SoundPlayer.PlaySE("Sounds/se/s_cancel");
				return;
			}

			SoundPlayer.PlaySE("Sounds/se/s_decide");
			var list = new List<BattleCharacter>();
			list.Add(chara);
			onTargetSelect(true, list);
			Exit();
		}

	}


	private bool CheckCanUse(List<BattleCharacter> charaList)
	{
		//itemがnullの場合は攻撃
		if (item == null)
		{
			return true;
		}

		//何かしら使用可能なものがあればOK
		foreach (var chara in charaList)
		{
			if (CheckCanUse(chara))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A null item is a plain attack and always passes, and attack items also pass. For condition
	/// items, a Dead recovery needs a dead target, other recoveries need the target to have that
	/// condition, and a non-recovery condition passes at once. Otherwise HP or MP restoration
	/// passes only when the target is below its maximum; for example, an Hp 50 item on a character
	/// at full HP fails unless it also restores MP the target lacks.
	/// </summary>
	private bool CheckCanUse(BattleCharacter chara)
	{
		//itemがnullの場合は攻撃
		if (item == null)
		{
			return true;
		}

		//攻撃
		if (item.IsAttack())
		{
			return true;
		}

		//状態変化解除
		if (item.IsCondition())
		{
			//死亡の解除は死亡キャラへの使用なので、死亡の場合とそれ以外で条件が異なる
			foreach (var c in item.Conditions)
			{
				//死亡状態の対象として死亡
				if (c.ConditionId == ConditionId.Dead && c.RecoverFlag)
				{
					if (!chara.IsLive())
					{
						return true;
					}
				}
				else if (c.RecoverFlag)
				{
					if (chara.ConditionManager.Exist(c.ConditionId))
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
		}

		//HP回復
		if (item.EffectStatus.Hp > 0 && chara.StatusData.Hp < chara.StatusData.HpMax)
		{
			return true;
		}

		//MP回復
		if (item.EffectStatus.Mp > 0 && chara.StatusData.Mp < chara.StatusData.MpMax)
		{
			return true;
		}

		return false;
	}
}
