/*
 * Provides full-screen white overlays and end-of-battle sprites for battle screens, all driven by
 * view tweens and completion callbacks. FadeOut leaves a named white rectangle on the screen at
 * full alpha. FadeIn reuses that rectangle by name, fades it back to zero and removes it.
 */
using UnityEngine;
using System;
using Cydetec;

public static class BattleEffect
{
	private static readonly string FadeObjectName = "fadeObject";

	/// <summary>
	/// フラッシュエフェクト
	/// </summary>
	public static void FlashEffect (Action finished)
	{
		UIRect rect = UIRect.CreateRectView (VirtualScreen.CenterX, VirtualScreen.CenterY, 300, VirtualScreen.Width, VirtualScreen.Height, Color.white);
		rect.ColorA = 0;
		UIApplication.Add (rect);
		// Nested tweens go 0.1 s up to full white, then 0.1 s back to clear, so the flash lasts
		// about 0.2 s before finished runs.
		rect.To (s => {
			rect.To (s2 => {
				rect.RemoveSelf ();
				finished ();
			}, Easing.Linear, "alpha", 0, "time", 0.1f);
		}, Easing.Linear, "alpha", 1, "time", 0.1f);
	}

	/// <summary>
	/// フェードアウト
	/// </summary>
	public static void FadeOut (UIScreen screen, float time, Action finished)
	{
		UIRect rect = null;
		// Reusing the overlay found by name keeps repeated fades from stacking rectangles.
		if (screen[FadeObjectName] != null) {
			rect = screen [FadeObjectName] as UIRect;
		} else {
			rect = UIRect.CreateRectView (VirtualScreen.CenterX, VirtualScreen.CenterY, 300, VirtualScreen.Width, VirtualScreen.Height, Color.white);
			rect.name = FadeObjectName;
		}
		rect.ColorA = 0;
		screen.Add (rect);
		// The overlay is not removed here, so the screen stays white until FadeIn clears it.
		rect.To (s => {
			if (finished != null) {
				finished ();
			}
		}, Easing.Linear, "alpha", 1, "time", time);
	}

	/// <summary>
	/// フェードイン
	/// </summary>
	public static void FadeIn (UIScreen screen, float time, Action finished)
	{
		UIRect rect = null;
		if (screen[FadeObjectName] != null) {
			rect = screen [FadeObjectName] as UIRect;
		} else {
			rect = UIRect.CreateRectView (VirtualScreen.CenterX, VirtualScreen.CenterY, 300, VirtualScreen.Width, VirtualScreen.Height, Color.white);
			rect.name = FadeObjectName;
		}
		rect.ColorA = 1;
		screen.Add (rect);
		rect.To (s => {
			rect.RemoveSelf ();
			if (finished != null) {
				finished ();
			}
		}, Easing.Linear, "alpha", 0, "time", time);
	}

	/// <summary>
	/// バトル勝敗時の表示
	/// </summary>
	public static void BattleEndSprite (UIPanel panel, bool win, Action finished)
	{
		SoundPlayer.StopBGM ();
		if (win) {
			// 勝続き
			SoundPlayer.PlaySE ("Sounds/jgl/j_fanfare");
			// The one-shot sprite removes itself when done; its finish handler then adds the _loop
			// sprite with play count 0, which stays on the panel, and calls finished.
			CreateSprite (panel, "sprites/battle/battle_system/battle_win", 1, true, (sprite) => {
				CreateSprite (panel, "sprites/battle/battle_system/battle_win_loop", 0, false,	(sprite2) => {
				});
				finished ();
			});
		} else {
			// 負け続き
			SoundPlayer.PlaySE ("Sounds/jgl/j_curse");
			CreateSprite (panel, "sprites/battle/battle_system/battle_lose", 1, true,	(sprite) => {
				CreateSprite (panel, "sprites/battle/battle_system/battle_lose_loop", 0, false,	(sprite2) => {
				});
				finished ();
			});
		}
	}

	public static void CreateSprite (UIPanel panel, string filename, int playCount, bool removeOnFinished, Action<UISprite> finished)
	{
		UISprite sprite = UISprite.CreateSpriteView (filename, 0, 0, 100);
		sprite.PlayCount = playCount;
		sprite.RemoveOnFinished = removeOnFinished;
		// The handler is attached before the sprite is added to the panel.
		sprite.FinishHandler += finished;
		panel.Add (sprite);
	}
}
