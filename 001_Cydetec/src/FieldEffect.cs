/*
 * Screen effects for the field scene, built on UIRect and UIPanel tweens and run as coroutines.
 * FadeOut pushes a tinted overlay onto the FadeRects stack under the field camera and FadeIn pops
 * the last one and removes it, so fades nest; Flash and Shenron are composed from these. Write
 * saves the colour of each overlay still on the stack, and Read recreates them at once. The
 * constructor finds the scene's FieldScreen, which every instance effect uses through Field.
 */
using UnityEngine;
using Cydetec;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class FieldEffect
{
	private FieldScreen Field { get; set; }
	private List<UIRect> FadeRects { get; set; }

	public FieldEffect()
	{
		Field = GameObject.FindObjectOfType (typeof(FieldScreen)) as FieldScreen;
		FadeRects = new List<UIRect> ();
	}

	/// <summary>
	/// エンカウントの時のエフェクトを発生させます。
	/// </summary>
	public static void EncountEffect(string jingle, string bgm, System.Action finished)
	{
		SoundPlayer.PlayBGM (jingle, 1, bgm, 0);
		var rect = UIRect.CreateRectView (VirtualScreen.CenterX, VirtualScreen.CenterY, 900, VirtualScreen.Width, VirtualScreen.Height, Color.white);
		UIApplication.Add (rect);
		rect.ColorA = 0;
		// Fades in over 0.15 s, then the 0.2 s and 0.4 s delays time a fade out and a final fade
		// in, whose completion calls finished and removes the rect.
		rect.To (Easing.Linear, "alpha", 1, "time", 0.15f);
		rect.To (Easing.Linear, "alpha", 0, "time", 0.15f, "delay", 0.2f);
		rect.To (o => {
			finished();
			rect.RemoveSelf();
		}, Easing.Linear, "alpha", 1, "time", 0.15f, "delay", 0.4f);
	}

	/// <summary>
	/// 画面をフェードアウトさせます。
	/// </summary>
	/// <param name="r">赤</param>
	/// <param name="g">緑</param>
	/// <param name="b">青</param>
	/// <param name="a">透明度</param>
	/// <param name="time">フェードにかかる時間</param>
	public IEnumerator FadeOut(float r = 0, float g = 0, float b = 0, float a = 1, float time = 0.5f)
	{
		// Starts fully transparent in the requested colour and tweens its alpha to a.
		var rect = UIRect.CreateRectView (0, 0, 0, VirtualScreen.Width, VirtualScreen.Height, new Color (r, g, b, 0));
		rect.SetCameraWithChildren (Field.FieldCamera, Field.LayerPanel.Layer);
		rect.To (Easing.Linear, "alpha", a, "time", time);
		FadeRects.Add (rect);
		rect.SetParent (Field.FieldCamera);
		// Each newer overlay sits one unit further from the camera's Z, e.g. with camera Z 0 the
		// first is at -401 and the second at -402.
		rect.Z = Field.FieldCamera.Z - (400f + FadeRects.Count);
		while (rect.IsTransition) {
			// The tween is advanced by hand each frame until it ends.
			rect.RunTransition ();
			yield return 0;
		}
	}

	/// <summary>
	/// 画面をフェードインさせます。
	/// </summary>
	/// <param name="wait">待機する時間</param>
	/// <param name="time">フェードにかかる時間</param>
	public IEnumerator FadeIn(float wait = 0.5f, float time = 0.5f)
	{
		// Does nothing when no overlay is on the stack.
		if (FadeRects.Count > 0) {
			var rect = FadeRects.RemoveLast ();
			rect.To (Easing.Linear, "delay", wait, "time", time, "alpha", 0);
			while (rect.IsTransition) {
				rect.RunTransition ();
				yield return 0;
			}
			rect.RemoveSelf ();
			rect = null;
		}
	}

	public IEnumerator Flash(float r, float g, float b, float time, int num = 1)
	{
		for (int i = 0; i < num; i++) {
			yield return FadeOut(r, g, b, 1, time);
			yield return new CydetecWaitForSeconds(0.05f);
			// A wait of 0 removes the overlay just added straight after the pause.
			yield return FadeIn(0, time);
		}
	}

	/// <summary>
	/// 地震を起こします。
	/// </summary>
	/// <param name="interval">間隔</param>
	/// <param name="time">時間</param>
	public IEnumerator Vibrate(float interval, float time)
	{
		float temp = interval;
		var pos = Field.FieldCamera.Position;
		while (time >= 0) {
			if (interval <= 0) {
				// Each time the interval runs out, the camera jumps to the saved position plus
				// random offsets from GetInt(10); the saved position is restored once time runs
				// out.
				Field.FieldCamera.Position = pos + new Vector3(Cydetec.Random.GetInt(10), Cydetec.Random.GetInt(10), 0);
				interval = temp;
			}
			interval -= Time.smoothDeltaTime;
			time -= Time.smoothDeltaTime;
			yield return 0;
		}
		Field.FieldCamera.Position = pos;
	}

	/// <summary>
	/// カットインを表示します。
	/// </summary>
	/// <param name="name">シーン名</param>
	public IEnumerator Cutin(string name, float wait, float z = 300)
	{
		var cut = UIPanel.CreatePanelFromScene (name, p => {
			p.SetCameraWithChildren(Field.FieldCamera, Field.LayerPanel.Layer);
			p.SetParent(Field.FieldCamera);
			p.Position = new Vector3(-VirtualScreen.CenterX, VirtualScreen.CenterY, Field.FieldCamera.Z - z);
		});

		yield return 0;
		yield return new CydetecWaitForSeconds (wait);
		// Destroys the cut-in and yields a frame before unloading resources.
		cut.Destroy ();
		cut = null;
		yield return 0;
		CydetecResources.Unload ();
	}

	/// <summary>
	/// アイキャッチを表示します。
	/// </summary>
	/// <param name="wait">次のシーンに遷移するまでにかかる時間</param>
	public IEnumerator Eyecatch(float wait = 4.1f)
	{
		var stageData = Variables.ActiveStageData;
		var scene = UIPanel.CreatePanelFromScene (
			"start_chapter" + stageData.Chapter,
			p => p[stageData.Index].Active = true
		);
		UIApplication.Add (scene);
		yield return new CydetecWaitForSeconds (wait);
		SoundPlayer.PlayBGM (SoundPlayer.LastBGM);
		scene.RemoveSelf ();
		scene = null;
		yield return 0;
		CydetecResources.Unload ();
	}

	/// <summary>
	/// 神龍が召喚する演出を行います。
	/// </summary>
	/// <param name="shenron">神龍オブジェクト</param>
	public IEnumerator Shenron(FieldCharacter shenron)
	{
		SoundPlayer.PlaySE ("Sounds/se/s_lightning");
		yield return Flash (1, 1, 1, 0.2f, 2);
		yield return new CydetecWaitForSeconds (0.5f);
		SoundPlayer.PlaySE ("Sounds/se/s_lightning");
		yield return Flash (1, 1, 1, 0.1f, 2);
		shenron.SetSpecialAnimation ("shenron_1");
		shenron.Z = 800;
		// Leaves a 0.4-alpha black overlay on the stack; a later FadeIn removes it.
		yield return FadeOut (0, 0, 0, 0.4f, 0);
	}

	/// <summary>
	/// シリアライズします。
	/// </summary>
	/// <param name="bw">bw.</param>
	public void Write(BinaryWriter bw)
	{
		bw.Write (FadeRects.Count);
		foreach (var r in FadeRects) {
			bw.Write (r.ColorR);
			bw.Write (r.ColorG);
			bw.Write (r.ColorB);
			bw.Write (r.ColorA);
		}
	}

	/// <summary>
	/// デシリアライズします。
	/// </summary>
	/// <param name="br">br.</param>
	public void Read(BinaryReader br)
	{
		var count = br.ReadInt32 ();
		for (int i = 0; i < count; i++) {
			// A time of 0 and a single MoveNext create and register each overlay without running
			// the coroutine further.
			FadeOut (br.ReadSingle (), br.ReadSingle (), br.ReadSingle (), br.ReadSingle (), 0).MoveNext ();
		}
	}
}
