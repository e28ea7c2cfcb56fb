using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript24Tenshinhan_boss : BattleSceneScript
{
	// 24-05
	private bool event2405 = false;
	// 24-06
	private bool event2406 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		yield break;
	}

	// ターン開始時
	protected override IEnumerator StartTurn()
	{
		yield break;
	}

	// キャラクター開始時
	protected override IEnumerator StartChara(BattleCharacter chara)
	{
		// Only the boss's own actions are checked; with the ally absent, neither scene plays and
		// no flag is set, so the check repeats on every boss action.
		if (chara.StatusName == StatusName.Tenshinhan_boss)
		{
			// 24-06 てしん：ヒカリントン 悟空が存在する時のみ
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			if (!event2406 && chara.Hp <= chara.HpMax / 2)
			{
				// This closes the 90% branch as well, so that scene cannot run after this one.
				event2405 = true;
				event2406 = true;

				// メッセージ表示
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(CharacterName.Chaozu, "stage24_tenshinhan_boss", "event_2406_01");

				// バのバギャーン
				Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");

				// 攻撃前の独白
				yield return Wait(0.5f);
				BattleCharacter goku = GetCharacter(StatusName.Goku);
				goku.AddCondition(Screen, ConditionId.Bind);
				goku.SetSprite(BattleActionType.Wait, (s) => { });
				yield return Wait(0.5f);
				yield return ShowMessage(goku, "stage24_tenshinhan_boss", "event_2406_02");

				// 攻撃前の独白が終わったら死ぬ攻撃を発生
				chara.NotAttackDead = true;
				chara.AttackHit = true;
				yield return StartActionAndWait(chara, BattleActionType.Tenshinhan_punch_three, goku, ItemData.Get(SkillName.Tenshinhan_punch_three));
				chara.NotAttackDead = false;
				chara.AttackHit = false;

				// メッセージ表示
				yield return ShowMessage(chara, "stage24_tenshinhan_boss", "event_2406_03");
				yield return Wait(1.0f);
				ExitBattleNoResult();
			}
			else if (!event2405 && chara.Hp <= chara.HpMax * 90 / 100)
			{
				event2405 = true;

				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(StatusName.Tenshinhan_boss, "stage24_tenshinhan_boss", "event_2405_01");
				yield return StartActionAndWait(chara, BattleActionType.Tenshinhan_sun, ItemData.Get(SkillName.Tenshinhan_sun));
				chara.Handle.ChangePattern("1");
				yield return Wait(0.2f);
			}
		}
	}

	// キャラクター終了時
	protected override IEnumerator EndChara(BattleCharacter chara)
	{
		yield break;
	}

	// バトル終了時
	protected override IEnumerator EndBattle(bool win)
	{
		yield break;
	}

	// 継続バトル開始時
	protected override IEnumerator StartContinuousEnemy()
	{
		yield break;
	}
}
