/*
 * Scripts the stage 27 battle against StatusName.Tanbarin in two one-time events, each guarded by
 * its own bool field. StartBattle plays two lines when Goku is present, gives Goku Anger with an
 * aura effect, and gives the boss Careless. EndChara rechecks the boss's HP on each call. Once HP
 * is half or less, it removes Careless and plays a cutscene in which Goku is moved off screen
 * during a fade and later jumps back to his saved X. The other hooks return at once.
 */
using System.Collections;
using Cydetec;

public class BattleSceneScript27Tanbarin : BattleSceneScript
{
	/// <summary>
	/// Set on entry, before the Goku check, so an absent Goku skips the opening event for good.
	/// </summary>
	private bool event2701 = false;
	/// <summary>
	/// Stays false until Goku is found absent or the half-HP event fires; until then every EndChara
	/// call reads the boss's HP again.
	/// </summary>
	private bool event2702 = false;

	protected override IEnumerator StartBattle()
	{
		if (!event2701)
		{
			event2701 = true;

			// 悟空がいなかったら発動しない
			if (!ExistCharacter(StatusName.Goku)) yield break;

			BattleCharacter goku  = GetCharacter(StatusName.Goku);
			BattleCharacter boss  = GetCharacter(StatusName.Tanbarin);

			// タンバリン | 私を倒すどころか、こんな所へ迷いこんで来るとは面白い子だ
			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(boss, "stage27_tanbarin", "event_2701_01");

			// 悟空 | …………。
			yield return ShowMessage(goku, "stage27_tanbarin", "event_2701_02");

			// 怒りを付加して、赤オーラを表示する
			goku.AddCondition(Screen, ConditionId.Anger, 0);
			yield return DrawSpriteAndWait(goku, "sprites/battle/effect/effect_aura");

			// 不注意を付加
			boss.AddCondition(Screen, ConditionId.Careless, 0);
			yield return Wait(0.5f);
		}
	}

	protected override IEnumerator StartTurn()
	{
		yield break;
	}

	protected override IEnumerator StartChara(BattleCharacter chara)
	{
		yield break;
	}

	protected override IEnumerator EndChara(BattleCharacter chara)
	{
		if (!event2702)
		{
			// 悟空がいなかったら発動しない
			if (!ExistCharacter(StatusName.Goku))
			{
				// Marking the event done here stops later calls from looking up Goku or the boss
				// again.
				event2702 = true;
				yield break;
			}

			BattleCharacter goku  = GetCharacter(StatusName.Goku);
			BattleCharacter boss  = GetCharacter(StatusName.Tanbarin);

			// タンバリンのHPが半分以下なら発動
			if (boss.Hp <= boss.HpMax / 2)
			{
				event2702 = true;
				yield return Wait(DefaultWaitTime_Message);

				// 不注意を削除
				boss.RemoveCondition(Screen, ConditionId.Careless);

				// タンバリン | よくも……、こんな屈辱を受けたことなど初めてだ。
				yield return ShowMessage(boss, "stage27_tanbarin", "event_2702_01");

				// ビーム表示
				boss.SetSprite(BattleActionType.Tanbarin_beam, (UISprite s) =>

				{
					
				});
				yield return Wait(0.5f);

				// フェードアウト
				FadeOut(0.3f);
				// FadeOut is not yielded on, so this wait of the same 0.3 lets the fade finish
				// before Goku is moved.
				yield return Wait(0.3f);

				// 悟空を画面外へ
				float gokuX = goku.X;
				// X is saved first so JumpToChara can return him to it; Width + 100 puts him past
				// the right edge while the screen is dark.
				goku.X = VirtualScreen.Width + 100.0f;

				// タンバリンを待機スプライトに
				boss.SetSprite(BattleActionType.Wait, (UISprite s) =>

				{
					
				});
				yield return Wait(1);

				// フェードイン
				FadeIn(0.3f);
				yield return Wait(0.3f);

				// Adds 0.2 after the 0.3 fade-in wait, so the boss's next line starts 0.5 after
				// FadeIn is called.
				yield return Wait(0.2f);
				
				// タンバリン | 何だこの気配は！？
				yield return ShowMessage(boss, "stage27_tanbarin", "event_2702_02");
				yield return Wait(1);

				// 悟空 | なんだこいつ、化け物みてえに強くなったぞ。
				yield return ShowMessage(goku, "stage27_tanbarin", "event_2702_03");

				// ジャンプで所定の位置まで戻る
				yield return JumpToChara(goku, gokuX, goku.Y, goku.Z, 0.3f, true);

				// タンバリン | 私の負けだ。卑怯な手を使い屈辱を与えたばかりか、本当の力を隠しているとは思わなかったぞ。
				yield return ShowMessage(boss, "stage27_tanbarin", "event_2702_04");

				// 悟空 | 強そうな奴だな、全力でいかないと悪いからな。
				yield return ShowMessage(goku, "stage27_tanbarin", "event_2702_05");
				yield return Wait(0.5f);
			}
		}
	}

	protected override IEnumerator EndBattle(bool win)
	{
		yield break;
	}

	protected override IEnumerator StartContinuousEnemy()
	{
		yield break;
	}
}
