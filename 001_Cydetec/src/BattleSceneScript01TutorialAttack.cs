/*
 * Scripted first-battle tutorial. StartBattle has the player press the first menu button and step
 * through a skill tutorial screen. The player then clicks the enemy, and Goku attacks with
 * FixedDamage 1 and AttackHit forced. After a win, EndBattle points at each remaining menu button
 * in turn and then sets global.battle_tutorial_attack, so neither part runs again. Every wait uses
 * one pattern: set waitFlag, hook a click or callback that clears it, and poll with Wait until it
 * does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleSceneScript01TutorialAttack : BattleSceneScript
{
	/// <summary>
	/// This flag is shared by every wait step. OnWait and the tutorial screen's callback clear it,
	/// ending whichever polling loop is running.
	/// </summary>
	private bool waitFlag;

	protected override IEnumerator StartBattle()
	{
		// The global flag is not set here: EndBattle checks it too and sets it once the closing
		// tutorial of a won battle has run.
		if (!global.battle_tutorial_attack && ExistCharacter(StatusName.Goku))
		{
			yield return ShowMessage(CharacterName.Bulma, "stage01_tutorial_attack", "event102_01");
			yield return ShowMessage(CharacterName.Goku, "stage01_tutorial_attack", "event102_02");
			yield return ShowMessage(CharacterName.Bulma, "stage01_tutorial_attack", "event102_03");
			yield return ShowMessage(CharacterName.Goku, "stage01_tutorial_attack", "event102_04");
			yield return ShowMessage(CharacterName.Bulma, "stage01_tutorial_attack", "event102_05");
			yield return ShowMessage(CharacterName.Goku, "stage01_tutorial_attack", "event102_06");
			yield return ShowMessage(StatusName.Saaberutaiga_00, "stage01_tutorial_attack", "event102_07");
			yield return ShowMessage(CharacterName.Bulma, "stage01_tutorial_attack", "event102_08");
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_guide_01");
			// Tab button events are turned off, and only button_01 is shown and hooked, so that
			// press is the only way forward; button_05 stays hidden until the attack is done.
			Screen.SetTabButtonEvent(false);
			Screen["battle_tab"]["select"].Active = true;
			Screen["battle_tab"]["select"]["button_01"].Active = true;
			Screen["battle_tab"]["select"]["button_05"].Active = false;
			Screen["battle_tab"]["select"]["button_01"].Click += OnWait;
			Screen["battle_tab"]["select"]["button_01"].UserInteraction = true;
			Screen.UserInteraction = true;
			UISprite arrow = CreateArrow();
			// The arrow sits at the button's world position, shifted 20 left and 30 down, at Z
			// 800.
			arrow.Position = Screen["battle_tab"]["select"]["button_01"].WorldPosition;
			arrow.X -= 20f;
			arrow.Y -= 30f;
			arrow.Z = 800f;
			waitFlag = true;
			while (waitFlag)
			{
				yield return Wait(0.1f);
			}
			arrow.RemoveSelf();
			// Unhooking OnWait here stops later presses of this button from clearing waitFlag
			// during the next steps.
			Screen["battle_tab"]["select"]["button_01"].Click -= OnWait;
			Screen["battle_tab"]["select"].Active = false;
			Screen["battle_tab"]["select"]["button_01"].Active = false;
			Screen.SetTabButtonEvent(true);
			BattleCharacter player = GetCharacter(StatusName.Goku);
			waitFlag = true;
			// Screen interaction stays off while the tutorial screen is up and is turned back on
			// once its callback fires.
			Screen.UserInteraction = false;
			BattleItemScreen skillScreen = BattleItemScreen.CreateTutorial("tutorial_battle0", player.StatusData.Base, delegate
			{
				waitFlag = false;
			});
			UIApplication.Add(skillScreen);
			while (waitFlag)
			{
				yield return Wait(0.1f);
			}
			skillScreen.RemoveSelf();
			Screen.UserInteraction = true;
			BattleCharacter enemy = GetCharacter(StatusName.Saaberutaiga_00);
			player.SetActionCursor(true);
			enemy.SetTargetCursor(true);
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_guide_02");
			arrow = CreateArrow();
			arrow.X = enemy.X - 20f;
			arrow.Y = enemy.Y - 80f;
			arrow.Z = 700f;
			waitFlag = true;
			// The enemy is clickable only for this step, and the handler is removed as soon as the
			// click lands.
			enemy.Click += OnWait;
			enemy.UserInteraction = true;
			while (waitFlag)
			{
				yield return Wait(0f);
			}
			enemy.Click -= OnWait;
			enemy.UserInteraction = false;
			arrow.RemoveSelf();
			player.RemoveCursor();
			enemy.RemoveCursor();
			// The scripted attack deals FixedDamage 1 with a forced hit; both values are restored
			// afterwards.
			player.FixedDamage = 1;
			player.AttackHit = true;
			yield return StartActionAndWait(player, BattleActionType.Attack, enemy, null, true);
			player.FixedDamage = -1;
			player.AttackHit = false;
			yield return Wait(1f);
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_guide_03");
			// button_05 returns only after the scripted attack.
			Screen["battle_tab"]["select"]["button_05"].Active = true;
		}
	}

	/// <summary>
	/// Click handler shared by the button and the enemy: it plays the decide sound and releases the
	/// current wait loop.
	/// </summary>
	private void OnWait(UIView view)
	{
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		waitFlag = false;
	}

	protected UISprite CreateArrow()
	{
		UISprite ui = UISprite.CreateSpriteView("sprites/field_sys/menu_cursor", 0f, 0f, 0f);
		UIApplication.Add(ui);
		return ui;
	}

	/// <summary>
	/// Places the arrow at the view's world position plus the given offset at Z 800, shows it for
	/// one second, then hides it again.
	/// </summary>
	protected IEnumerator WaitArrow(UIView arrow, UIView view, float x = 0f, float y = 0f, float wait = 2f)
	{
		arrow.Position = new Vector3(view.WorldPosition.x + x, view.WorldPosition.y + y, 800f);
		arrow.Active = true;
		yield return Wait(1f);
		arrow.Active = false;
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
		// A loss leaves the global flag unset, so the whole tutorial, including StartBattle's
		// part, plays again next time.
		if (!global.battle_tutorial_attack && win)
		{
			yield return ShowMessage(CharacterName.Bulma, "stage01_tutorial_attack", "event102_end_01");
			yield return ShowMessage(CharacterName.Goku, "stage01_tutorial_attack", "event102_end_02");
			yield return ShowMessage(CharacterName.Bulma, "stage01_tutorial_attack", "event102_end_03");
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_end_04");
			// Every menu button is shown, and auto is hidden while the guide points at each
			// button.
			Screen["battle_tab"]["select"]["button_01"].Active = true;
			Screen["battle_tab"]["select"]["button_03"].Active = true;
			Screen["battle_tab"]["select"]["button_04"].Active = true;
			Screen["battle_tab"]["select"]["button_05"].Active = true;
			Screen["battle_tab"]["auto"].Active = false;
			UISprite arrow = CreateArrow();
			// The arrow starts hidden; each WaitArrow call shows it briefly over one button before
			// that button's guide line.
			arrow.Active = false;
			float ofsX = -20f;
			float ofsY = -30f;
			yield return WaitArrow(arrow, Screen["battle_tab"]["select"]["button_01"], ofsX, ofsY);
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_end_04_tec");
			yield return WaitArrow(arrow, Screen["battle_tab"]["select"]["button_03"], ofsX, ofsY);
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_end_04_item");
			yield return WaitArrow(arrow, Screen["battle_tab"]["select"]["button_04"], ofsX, ofsY);
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_end_04_esc");
			yield return WaitArrow(arrow, Screen["battle_tab"]["select"]["button_05"], ofsX, ofsY);
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_end_04_auto");
			arrow.RemoveSelf();
			yield return ShowMessage(CharacterName.System_guide, "stage01_tutorial_attack", "event102_end_05");
			// The flag is set only after the last guide line, so leaving partway through does not
			// mark the tutorial as done.
			global.battle_tutorial_attack = true;
		}
		yield break;
	}

	protected override IEnumerator StartContinuousEnemy()
	{
		yield break;
	}
}
