/*
 * Scripts the stage 29 battle with Piccolo_young as three one-time events, kept by the event2904
 * to event2906 flags. StartBattle plays a single opening line. EndChara checks two HP thresholds,
 * 90% and 50%. Each HP event sets its flag as soon as its threshold is met, even when Goku is
 * absent, in which case its dialogue and effects are skipped for good. The 90% event adds Anger,
 * shows the aura and switches the boss's Handle pattern to "1". The 50% event waits on the Aura
 * sprite callback, stops the BGM, vibrates, plays dialogue, switches to pattern "2" and restarts
 * the encounter's BGM.
 */
using System.Collections;
using Cydetec;
using UnityEngine;

public class BattleSceneScript29Piccolo_young : BattleSceneScript
{
    private bool event2904 = false;
    private bool event2905 = false;
    private bool event2906 = false;

	protected override IEnumerator StartBattle()
    {
        if (!event2904)
        {
            event2904 = true;
            yield return Wait(DefaultWaitTime_Message);

            // ヤング | 拙っちのととさまの技…
            yield return ShowMessage(StatusName.Piccolo_young, "stage29_piccolo_young", "event_2904_01");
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
        // HPが90％以下
        if (!event2905)
        {
            // Multiplying before dividing gives the 90% mark; with HpMax 1000 the event fires once
            // Hp is 900 or below.
            BattleCharacter boss = GetCharacter(StatusName.Piccolo_young);

            // HPが90％以下になったら赤オーラを出す
            if (boss.Hp <= boss.HpMax * 90 / 100)
            {
                // Set before the Goku check, so without Goku this threshold is consumed with no
                // effect.
                event2905 = true;
                
                // 悟空がいなかったら発動しない
                if (ExistCharacter(StatusName.Goku))
                {
                    yield return Wait(DefaultWaitTime_Message);

                    // 悟空 | 大人しくしてもらおうか、本気でやらねぇと悪いからよお。
                    yield return ShowMessage(StatusName.Goku, "stage29_piccolo_young", "event_2905_01");

                    // ヤング | 成る程…、ととさまを破ったのは伊達ではなさそうだ。
                    yield return ShowMessage(boss, "stage29_piccolo_young", "event_2905_02");

                    // とりあえず赤オーラを表示
                    boss.AddCondition(Screen, ConditionId.Anger, 0);
                    yield return DrawSpriteAndWait(boss, "sprites/battle/effect/effect_aura");

                    // スプライトを1番に変更(青→赤)
                    boss.Handle.ChangePattern("1");
                    yield return Wait(0.5f);
                }
            }
        }

        // HPが50％以下
        if (!event2906)
        {
            // Checked after the 90% block in the same call, so one hit that drops HP from above
            // 90% to half or less plays both events back to back.
            BattleCharacter boss = GetCharacter(StatusName.Piccolo_young);

            // HPが50％以下になったらオーラ大砲を出す
            if (boss.Hp <= boss.HpMax / 2)
            {
                event2906 = true;
                
                // 悟空がいなかったら発動しない
                if (ExistCharacter(StatusName.Goku))
                {
                    yield return Wait(DefaultWaitTime_Message);

                    // ヤング | 本気の本気でやるからな。
                    yield return ShowMessage(boss, "stage29_piccolo_young", "event_2906_01");

                    // 悟空 | 悪くねぇ、オレの全身の神経がピリピリしてくるぜ。
                    yield return ShowMessage(StatusName.Goku, "stage29_piccolo_young", "event_2906_02");

                    // ヤング | オラにお前の真の実力を見せてみろ。
                    yield return ShowMessage(boss, "stage29_piccolo_young", "event_2906_03");

                    // オーラ大砲を表示して待機
                    bool waitFlag = true;
                    // The SetSprite callback clears waitFlag. The loop below yields Wait(0) each
                    // pass until then, so the BGM stop and vibration come only after the Aura
                    // sprite calls back.
                    boss.SetSprite(BattleActionType.Aura, (UISprite s) =>

					{
                        waitFlag = false;
					});
                    while (waitFlag)
                    {
                        yield return Wait(0);
                    }

                    // 次の曲に行かないようにＢＧＭを止める
                    SoundPlayer.StopBGM();

                    // 振動
                    yield return Vibrate(0.05f, 0.5f);

                    // 待機スプライトに変更
                    boss.SetSprite(BattleActionType.Wait, (UISprite s) =>

					{
                        
					});
                    yield return ShowMessage(boss, "stage29_piccolo_young", "event_2906_04");

                    // 悟空 | 何て馬鹿げた光線なんだよ、とても普通の人間の繰り出す技じゃねぇ。
                    yield return ShowMessage(StatusName.Goku, "stage29_piccolo_young", "event_2906_05");

                    // ヤング | では、ととさまとオラ達の激しい戦いに見とれて居眠りするのでないぞ。
                    yield return ShowMessage(boss, "stage29_piccolo_young", "event_2906_06");

                    // スプライトを2番に変更(赤オーラ大砲→黄色)
                    boss.Handle.ChangePattern("2");

                    // もう一度ＢＧＭを鳴らす
                    SoundPlayer.PlayBGM("Sounds/bgm/" + Screen.Data.EncountData.Bgm);
                    // The BGM path is rebuilt from Screen.Data.EncountData.Bgm, the same data the
                    // encounter reads, so it resumes the encounter's own track.
                    yield return Wait(0.5f);
                }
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
