/*
 * Scripts the stage 28 encounter with Mohikan_02 and Sansoku. StartBattle plays a two-line
 * exchange once. StartContinuousEnemy runs for each follow-up wave: it hides every enemy in
 * EnemyCharaList, then brings them back one by one with a staggered jump from X = -100 to each
 * one's own X. It then plays dialogue only when ContinuousId is 1 or 2.
 */
using System.Collections;
using UnityEngine;

public class BattleSceneScript28Mohikan_02 : BattleSceneScript
{
    /// <summary>
    /// Guards the opening exchange so it plays once for this script instance.
    /// </summary>
    private bool event2801 = false;

	protected override IEnumerator StartBattle()
    {
        if (!event2801)
        {
            event2801 = true;
            yield return Wait(DefaultWaitTime_Message);

            // モヒカン２ | 良く焼いて…食っちまおうぜぇ！
            yield return ShowMessage(StatusName.Mohikan_02, "stage28_mohikan_02", "event_2801_01");

            // サンゾク | や、やめてくれ〜（涙）
            yield return ShowMessage(CharacterName.Sansoku, "stage28_mohikan_02", "event_2801_02");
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
        yield break;
    }

	protected override IEnumerator EndBattle(bool win)
    {
        yield break;
    }

	protected override IEnumerator StartContinuousEnemy()
    {
        // 全員を一旦見えなくして
        foreach (BattleCharacter chara in EnemyCharaList)
        {
            chara.Active = false;
        }
        // Grows by 0.1 per enemy, so with three enemies the jumps get delays 0, 0.1 and 0.2.
        float delay = 0;

        // 一人づつジャンプして出す
        foreach (BattleCharacter chara in EnemyCharaList)
        {
            chara.Active = true;
            float x = chara.X;
            // Each enemy starts left of the screen edge, then jumps back to the X stored just
            // above.
            chara.X = -100;
            yield return JumpToChara(chara, x, chara.Y, chara.Z, 0.3f, false, delay);
            delay += 0.1f;
        }
        // Covers the 0.3 jump plus 0.1 per enemy (0.6 for three), so dialogue starts only after
        // the last staggered jump.
        yield return Wait(0.3f + 0.1f * EnemyCharaList.Count);
        
        // 2戦目の場合
		if (ContinuousId == 1)
        {
            yield return Wait(DefaultWaitTime_Message);

            // サンゾク | モ…モヒカン２さんー！
            yield return ShowMessage(CharacterName.Sansoku, "stage28_mohikan_02", "event_2802_01");

            // モヒカン２ | 良く焼いて…食っちまおうぜぇ！
            yield return ShowMessage(StatusName.Mohikan_02, "stage28_mohikan_02", "event_2802_02");
            yield return Wait(0.5f);
        }
        
        // 3戦目の場合
		else if (ContinuousId == 2)
        {
            yield return Wait(DefaultWaitTime_Message);

            // サンゾク | 悪者集めちゃういました〜。
            yield return ShowMessage(CharacterName.Sansoku, "stage28_mohikan_02", "event_2803_01");

            // モヒカン２ | 怖くねぇ〜、怖くねぇ〜
            yield return ShowMessage(StatusName.Mohikan_02, "stage28_mohikan_02", "event_2803_02");
            yield return Wait(0.5f);
        }
    }
}
