/*
 * Shows floating hit numbers. Create places a panel and runs a coroutine that spawns count numbers
 * from a digit strip in battle_sys00, one per delay. Each number rises and removes itself, and the
 * panel removes itself at the end.
 */
using Cydetec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleNumberEffect : UIPanel
{
	/// <summary>
	/// Source rectangle of one digit for each number type; the strip taken is ten digits wide.
	/// </summary>
	private static readonly Dictionary<HitNumberType, Rect> HitNumberClipPos = new Dictionary<HitNumberType, Rect> {
		{HitNumberType.Damage, new Rect (624, 232, 32, 24)},
		{HitNumberType.Hp, new Rect (624, 264, 32, 24)},
		{HitNumberType.Mp, new Rect (624, 296, 32, 24)},
		{HitNumberType.Critical, new Rect (544, 768, 40, 36)},
	};

	public static BattleNumberEffect Create (HitNumberType type, int num, float x, float y, float z, int count = 1, float delay = 0.1f, System.Action createFinished = null)
	{
		BattleNumberEffect panel = new GameObject ("BattleNumberEffect").AddComponent<BattleNumberEffect> ();
		panel.SetPosition (x, y, z);
		panel.StartCoroutine (panel.RunCoroutine (type, num, count, delay, createFinished));
		return panel;
	}

	private IEnumerator RunCoroutine (HitNumberType type, int num, int count, float delay, System.Action createFinished)
	{
		Rect imageRect = HitNumberClipPos [type];
		// 表示ブレ
		float diffX = 0;
		float diffY = 0;
		// 追加総ダメージ
		int overNumber = num % count;
		for (int i = 0; i < count; ++i) {
			Image image = Image.CreateImage ("images/battle/battle_sys00", imageRect.x, imageRect.y, imageRect.width * 10, imageRect.height);
			UINumber number = UINumber.CreateNumberView (image, diffX, diffY, i, imageRect.width - 10, 5, Anchor.Center);
			number.Number = num / count;
			if (overNumber > 0) {
				// 総ダメージが割り切れない場合、余りはダメージに上乗せ
				number.Number = number.Number + 1;
				overNumber = overNumber - 1;
			}
			image.Destroy ();
			this.Add (number);
			number.To (view => {
				(view as UIView).RemoveSelf ();
			}, Easing.OutCirc, "y", number.Y - 70, "z", number.Z - 5, "time", 1f);
			// The first number sits at the panel origin; later ones get random offsets from
			// Cydetec.Random.Get(30).
			diffX = Cydetec.Random.Get (30);
			diffY = Cydetec.Random.Get (30);
			yield return new WaitForSeconds (delay);
		}
		if (createFinished != null) {
			createFinished ();
		}
		// Waits long enough for the last rise to end: with count 3 and delay 0.1, that is 3.3 s.
		yield return new WaitForSeconds ((1f + delay) * count);
		this.RemoveSelf ();
	}
}
