/*
 * Shared coroutine helpers for battle scripts, working through the BattleScreen in Screen, which
 * must be set before any helper is used. Most helpers start a tween, sprite, or message whose
 * completion callback clears a local waitFlag, then poll it with Wait(0) until it is cleared.
 * Character lookups search Screen.Script.CharaList, and messages load their text from
 * TextResources tables. The fixed wait times below set how long scripts pause between steps.
 */
using System;
using System.Collections;
using UnityEngine;
using Cydetec;

public class BattleScriptBase : CydetecScript
{
	/// <summary>
	/// Pause lengths in seconds. AddSkillCondition uses Notice for how long a condition notice
	/// stays up and Message for the pause after it.
	/// </summary>
	protected static readonly float DefaultWaitTime = 0.01f;
	protected static readonly float DefaultWaitTime_Skill = 0.5f;
	protected static readonly float DefaultWaitTime_AI = 0.1f;
	protected static readonly float DefaultWaitTime_Message = 0.5f;
	protected static readonly float DefaultWaitTime_Notice = 1f;
	public static readonly float MessageWaitTime = 0.2f;

	protected GlobalVar global {
		get {
			return Variables.Instance.global;
		}
	}

	protected BattleScreen Screen {
		get;
		set;
	}

	protected int Turn {
		get { return Screen.Data.Turn; }
	}

	protected bool EnemyNoDamage {
		get { return Screen.Data.EnemyNoDamage; }
		set { Screen.Data.EnemyNoDamage = value; }
	}

	protected void ShowNotice (string notice, float time = 0)
	{
		Screen.ShowNotice (notice, time);
	}
	protected void HideNotice ()
	{
		Screen.HideNotice ();
	}

	/// <summary>
	/// Text comes from the "battle/" + filename table, and the coroutine ends only when the
	/// screen's message callback fires.
	/// </summary>
	protected IEnumerator ShowMessageAndName (string chara, string filename, string messageId)
	{
		string message = TextResources.GetString ("battle/" + filename, messageId);
		bool waitFlag = true;
		Screen.ShowMessage (chara, message, () => {
			waitFlag = false;
		});

		while (waitFlag) {
			yield return Wait (0);
		}
	}

	/// <summary>
	/// None shows the message without a name. A living character on the field flashes before it
	/// speaks. Otherwise only the name from StatusData is shown.
	/// </summary>
	protected IEnumerator ShowMessage (StatusName name, string filename, string messageId)
	{
		if (name == StatusName.None) {
			yield return ShowMessageAndName(null, filename, messageId);
		} else if (ExistCharacter (name)) {
			yield return ShowMessage (GetCharacter (name), filename, messageId);
		} else {
			yield return ShowMessageAndName (StatusData.Get(name).Name, filename, messageId);
		}
	}

	protected IEnumerator ShowMessage (CharacterName name, string filename, string messageId)
	{
		// Pauses MessageWaitTime, then looks up the name under the lowercased enum name in the
		// "names" table.
		yield return Wait (MessageWaitTime);
		yield return ShowMessageAndName (TextResources.GetString ("names", name.ToString ().ToLower ()), filename, messageId);
	}

	protected IEnumerator ShowMessage (BattleCharacter chara, string filename, string messageId)
	{
		if (chara == null) {
			yield return ShowMessageAndName (null, filename, messageId);
		} else {
			yield return FlashCharacterAndWait (chara, 2, null);
			yield return ShowMessageAndName (chara.DisplayName, filename, messageId);
		}
	}

	protected void SetStatusPanel ()
	{
		Screen.SetStatusPanel ();
	}

	/// <summary>
	/// Wait(0) is used throughout as a one-step poll inside the waitFlag loops.
	/// </summary>
	protected CydetecWaitForSeconds Wait(float time)
	{
		return new CydetecWaitForSeconds(time);
	}

	/// <summary>
	/// Fire-and-forget: the caller does not wait, and onAction runs later on its own coroutine.
	/// </summary>
	protected void WaitTime (float time, System.Action onAction)
	{
		StartCydetecCoroutine (WaitTimeCoroutine (time, onAction));
	}

	IEnumerator WaitTimeCoroutine (float time, System.Action onAction)
	{
		yield return Wait (time);
		onAction ();
	}

	protected IEnumerator SetSpriteAndWait (BattleCharacter chara, BattleActionType type)
	{
		bool waitFlag = true;
		chara.SetSprite (type, (sprite) => {
			waitFlag = false;
		});
		while (waitFlag) {
			yield return Wait (0);
		}
	}

	protected IEnumerator MoveChara (BattleCharacter chara, float x, float y, float time, bool waitFlag = true, float delay = 0f)
	{
		chara.To ((obj) => {
			waitFlag = false;
		}, Easing.OutExpo, "delay", delay, "x", x, "y", y, "time", time);
		while (waitFlag) {
			yield return Wait (0);
		}
	}

	/// <summary>
	/// X and Z move linearly over time, and either one finishing ends the wait. Y rises with
	/// OutExpo to a peak 100 below the midpoint of start and end Y, then falls to y with InExpo;
	/// each half takes time/2. Starting at Y 300 with y 300, the peak is 200.
	/// </summary>
	protected IEnumerator JumpToChara (BattleCharacter chara, float x, float y, float z, float time, bool waitFlag = true, float delay = 0f)
	{
		const float fitY = 100f;
		float jumpY = chara.Y + (y - chara.Y) / 2f - fitY;

		chara.To ((obj) => {
			waitFlag = false;
		}, Easing.Linear, "delay", delay, "x", x, "time", time);
		chara.To ((obj) => {
			waitFlag = false;
		}, Easing.Linear, "delay", delay, "z", z, "time", time);
		chara.To ((obj) => {
			chara.To (Easing.InExpo, "y", y, "time", time / 2f);
		}, Easing.OutExpo, "delay", delay, "y", jumpY, "time", time / 2f);
		while (waitFlag) {
			yield return Wait (0);
		}
	}

	protected IEnumerator JumpToCenter (BattleCharacter chara, BattleCharacterKind kind = BattleCharacterKind.Player, float time = 0.2f)
	{
		// Player characters go to X 412 and enemies to 122.
		float x = 412;
		if (kind == BattleCharacterKind.Enemy) {
			x = 122;
		}
		const float jumpY = 128f;
		const float normalY = 234f;
		// Y is VirtualScreen.Height minus 362 (234 + 128), and Z is raised by 10.
		float y = VirtualScreen.Height - normalY - jumpY;
		yield return JumpToChara (chara, x, y, chara.Z + 10, time);
	}

	protected void RotateChara (BattleCharacter chara, float rot)
	{
		chara.RotateZ = rot;
	}

	protected IEnumerator ToRotateChara (BattleCharacter chara, float startRot, float endRot, float time, bool waitFlag = true)
	{
		// The start angle is set first, so the rotation always begins from startRot rather than
		// the current angle.
		chara.RotateZ = startRot;
		chara.To ((obj) => {
			waitFlag = false;
		}, Easing.Linear, "rotatez", endRot, "time", time);
		while (waitFlag) {
			yield return Wait (0);
		}
	}

	protected void ReverseChara (BattleCharacter chara)
	{
		// Flips the sign of the scale, so calling it twice restores the original facing.
		chara.ScaleX *= -1;
	}

	/// <summary>
	/// Only living characters count, so the defeated are ignored.
	/// </summary>
	protected bool ExistCharacter (StatusName statusName)
	{
		foreach (BattleCharacter target in Screen.Script.CharaList) {
			if (target.StatusData.StatusName == statusName && target.IsLive ()) {
				return true;
			}
		}
		return false;
	}

	protected bool ExistAndActiveCharacter (StatusName statusName)
	{
		foreach (BattleCharacter target in Screen.Script.CharaList) {
			// Living characters that are Groggy, Bound or Asleep do not count as active.
			if (target.StatusData.StatusName == statusName && target.IsLive ()
				&& !target.ConditionManager.Exist (ConditionId.Groggy)
				&& !target.ConditionManager.Exist (ConditionId.Bind)
				&& !target.ConditionManager.Exist (ConditionId.Sleep)) {
				return true;
			}
		}
		return false;
	}

	protected BattleCharacter GetCharacter (StatusName statusName)
	{
		// Returns the first match, even if that character is dead, or null if there is none.
		foreach (BattleCharacter target in Screen.Script.CharaList) {
			if (target.StatusData.StatusName == statusName) {
				return target;
			}
		}
		return null;
	}

	protected IEnumerator ShowFlash (int count)
	{
		// Flashes run one after another; each waits for its own completion callback.
		for (int i = 0; i < count; i++) {
			bool waitFlag = true;
			BattleEffect.FlashEffect (() => {
				waitFlag = false;
			});
			while (waitFlag) {
				yield return Wait (0f);
			}
		}
	}

	protected void FadeOut (float time = 0.5f, System.Action finished = null)
	{
		BattleEffect.FadeOut (Screen, time, finished);
    }

    protected void FadeIn (float time = 0.5f, System.Action finished = null)
	{
		BattleEffect.FadeIn (Screen, time, finished);
	}

	protected bool UsedSkill (SkillName name)
	{
		return Screen.Data.UseSkillList.Contains (name);
	}

	protected UISprite DrawSprite (UIView target, string spriteName, System.Action<UISprite> onFinish, int playCount = 1)
	{
		float x = target.X;
		float y = target.Y;
		// Sprites are placed 10 units in front of the target in Z and are removed once they have
		// played playCount times.
		float z = target.Z + 10;
		UISprite sprite = UISprite.CreateSpriteView (spriteName, x, y, z);
		Screen.Add (sprite);
		sprite.FinishHandler += onFinish;
		sprite.PlayCount = playCount;
		sprite.RemoveOnFinished = true;
		return sprite;
	}

	protected UISprite DrawSprite (float x, float y, float z, string spriteName, System.Action<UISprite> onFinish, int playCount = 1)
	{
		UISprite sprite = UISprite.CreateSpriteView (spriteName, x, y, z);
		Screen.Add (sprite);
		sprite.FinishHandler += onFinish;
		sprite.PlayCount = playCount;
		sprite.RemoveOnFinished = true;
		return sprite;
	}

	protected IEnumerator DrawSpriteAndWait (BattleCharacter target, string spriteName)
	{
		bool waitFlag = true;
		DrawSprite (target, spriteName, (sprite) => {
			waitFlag = false;
		});
		while (waitFlag) {
			yield return Wait (0);
		}
	}

	protected IEnumerator DrawSpriteAndWait (float x, float y, float z, string spriteName)
	{
		bool waitFlag = true;
		DrawSprite (x, y, z, spriteName, (sprite) => {
			waitFlag = false;
		});
		while (waitFlag) {
			yield return Wait (0);
		}
	}

	protected IEnumerator FlashCharacterAndWait (BattleCharacter target, int count = 3, System.Action finished = null)
	{
		const float time = 0.1f;
		// Each cycle takes 2 × 0.1 s, so the default of 3 cycles lasts 0.6 s before finished runs.
		for (int i = 0; i < count; i++) {
			target.SetWhite (false, time);
			yield return Wait (time);
			target.SetWhite (true, time);
			yield return Wait (time);
		}

		if (finished != null) {
			finished();
		}
	}

	public IEnumerator Vibrate (float interval, float time)
	{
		float temp = interval;
		Vector3 position = Screen.Position;
		// Every interval seconds, the screen jumps to a random offset from its saved position. The
		// countdown uses smoothDeltaTime, and the original position is restored once time runs
		// out.
		while (time >= 0) {
			if (interval <= 0) {
				Screen.Position = position + new Vector3(Cydetec.Random.GetInt(10), Cydetec.Random.GetInt(10), 0);
				interval = temp;
			}
			interval -= Time.smoothDeltaTime;
			time -= Time.smoothDeltaTime;
			yield return 0;
		}
		Screen.Position = position;
	}
	
}
