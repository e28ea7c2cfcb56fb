/*
 * Scene script that moves Mohikan to the front of the order each turn until its anger event. That
 * event fires at the end of its first action while alive: a line, an aura, a second line, and a
 * switch to pattern "1". Without Goku, the event is skipped: the flag is set up front and Mohikan
 * starts on pattern "1" at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleSceneScript02Mohikan : BattleSceneScript
{
	private bool event201;

	protected override IEnumerator StartBattle()
	{
		if (!ExistCharacter(StatusName.Goku))
		{
			// Setting the flag here also stops StartTurn from reordering Mohikan.
			event201 = true;
			if (ExistCharacter(StatusName.Mohikan))
			{
				BattleCharacter target = GetCharacter(StatusName.Mohikan);
				target.Handle.ChangePattern("1");
			}
		}
		yield break;
	}

	protected override IEnumerator StartTurn()
	{
		if (!event201 && ExistCharacter(StatusName.Mohikan))
		{
			// Mohikan is moved to position 0 only while event201 is false.
			ChangeCharacterOrder(GetCharacter(StatusName.Mohikan), 0);
		}
		yield break;
	}

	protected override IEnumerator StartChara(BattleCharacter chara)
	{
		yield break;
	}

	protected override IEnumerator EndChara(BattleCharacter chara)
	{
		// event201 is set after Mohikan's first action while alive, so the reordering and the
		// anger event both stop after that.
		if (!event201 && chara.StatusName == StatusName.Mohikan && chara.IsLive())
		{
			event201 = true;
			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(chara, "stage02_field01_boss", "boss_anger_01");
			yield return DrawSpriteAndWait(chara, "sprites/battle/effect/effect_aura");
			yield return ShowMessage(chara, "stage02_field01_boss", "boss_anger_02");
			chara.Handle.ChangePattern("1");
			yield return Wait(DefaultWaitTime_Message);
		}
		yield break;
	}

	protected override IEnumerator EndBattle(bool win)
	{
		yield break;
	}
}
