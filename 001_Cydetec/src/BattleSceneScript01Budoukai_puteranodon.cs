/*
 * Scene script for this boss battle with two one-time events. At battle start, if the item
 * tutorial flag is unset, the boss attacks Goku with FixedDamage 11, and Bulma uses a healing item
 * on him amid dialogue. In StartChara, the first time the boss begins its action alive at half HP
 * or less, it shows an anger line and an aura, switches to pattern "1" and gains the Anger
 * condition. The remaining hooks do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleSceneScript01Budoukai_puteranodon : BattleSceneScript
{
	/// <summary>
	/// This stops the anger event from repeating once it has fired.
	/// </summary>
	private bool event101;

	protected override IEnumerator StartBattle()
	{
		if (!global.battle_tutorial_item)
		{
			// The global flag is set before the Goku and Bulma check, so a battle without both
			// still marks the item tutorial as done.
			global.battle_tutorial_item = true;
			if (!ExistCharacter(StatusName.Goku) || !ExistCharacter(StatusName.Bulma))
			{
				yield break;
			}
			BattleCharacter boss = GetCharacter(StatusName.Budoukai_puteranodon);
			BattleCharacter goku = GetCharacter(StatusName.Goku);
			BattleCharacter bulma = GetCharacter(StatusName.Bulma);
			yield return Wait(0.5f);
			yield return Wait(DefaultWaitTime_Message);
			boss.AttackHit = true;
			// FixedDamage and AttackHit apply only to this scripted attack; both are restored
			// right after it.
			boss.FixedDamage = 11;
			yield return StartActionAndWait(boss, BattleActionType.Attack, goku, null, true);
			boss.AttackHit = false;
			boss.FixedDamage = -1;
			yield return ShowMessage(goku, "stage01_field01_boss", "event_0102_01");
			yield return ShowMessage(bulma, "stage01_field01_boss", "event_0102_02");
			yield return StartActionAndWait(bulma, BattleActionType.Item, goku, ItemData.Get(ItemName.Hp_simple_0), true);
			yield return ShowMessage(goku, "stage01_field01_boss", "event_0102_03");
			yield return ShowMessage(CharacterName.System_guide, "stage01_field01_boss", "event_0102_04");
			yield return ShowMessage(bulma, "stage01_field01_boss", "event_0102_05");
			yield return Wait(0.5f);
		}
		yield break;
	}

	protected override IEnumerator StartTurn()
	{
		yield break;
	}

	protected override IEnumerator StartChara(BattleCharacter chara)
	{
		// With HpMax 100, this fires when the boss starts an action alive with Hp 50 or less.
		if (!event101 && chara.StatusName == StatusName.Budoukai_puteranodon && chara.IsLive() && chara.Hp <= chara.HpMax / 2)
		{
			event101 = true;
			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(chara, "stage01_field01_boss", "anger");
			yield return DrawSpriteAndWait(chara, "sprites/battle/effect/effect_aura");
			chara.Handle.ChangePattern("1");
			chara.AddCondition(Screen, ConditionId.Anger, 0);
			yield return Wait(DefaultWaitTime_Message);
		}
		yield break;
	}

	protected override IEnumerator EndChara(BattleCharacter chara)
	{
		yield break;
	}

	protected override IEnumerator EndBattle(bool win)
	{
		yield break;
	}
}
