/*
 * Party menu tutorial coroutine. It points an arrow at a character entry and slides it toward a
 * party slot, then hooks the entry's press and release events to move the arrow until that
 * character is in the active party. Once the character has joined and any screen transition has
 * ended, input is locked again, the closing dialogue plays and the screen returns to its previous
 * level.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class tutorial1 : MenuScript 
{
	public IEnumerator Run()
	{
		yield return Wait(1f);
		yield return Dialogue("tutorial0-0", CharacterName.Kamesennin, Face.NormalR);
		yield return Dialogue("tutorial0-1", CharacterName.Goku, Face.NormalL);
		yield return Dialogue("tutorial0-2", CharacterName.Kamesennin, Face.NormalR, true);
		yield return Wait(1f);
	
		UIView kame = ActiveScreen["menu_party"]["3"];
		UISprite arrow = CreateArrow();
		arrow.Position = kame.Position;
		arrow.Z = 800f;
		
		yield return Wait(2f);
		arrow.Sprite.Pause();
		
		// プレイアブルキャラが亀仙人含めパーティの最大値よりも少ない場合は空いている一番上のパーティに案内する
		UIView target = Party.ActiveCount < 3? ActiveScreen["menu_party"]["partypanel_" + Party.ActiveCount] : ActiveScreen["menu_party"]["partypanel_2"];
		
		
		// This is a one-second linear tween to the chosen slot: one active member picks
		// partypanel_1, while three or more fall back to partypanel_2.
		arrow.To(Cydetec.Easing.Linear, "x", target.X, "y", target.Y, "time", 1);
		
		yield return Wait(1f);		
		arrow.Sprite.Play();
		
		yield return Wait(3f);
 
		arrow.SetPosition(kame.X, kame.Y, 800f);
		
		yield return Wait(0.2f);
		
		// Pressing the entry jumps the arrow straight to the chosen slot.
		kame.Down += delegate(UIView v)
		{
			arrow.SetPosition(target.X, target.Y, 800f);
		};
		
		kame.Up += delegate(UIView v)
		{
			// 亀仙人のパーティ状態を確認する
			if(!Party.ContainsActiveMember(StatusName.Kamesennin))
			{
				// 亀仙人をタッチしたと判断して 亀仙人が入るパーティのところに案内する
				arrow.SetPosition(ActiveScreen["menu_party"]["charapanel_3"].X, ActiveScreen["menu_party"]["charapanel_3"].Y, 800f);
			}
			else
			{
				// 矢印を消す
				arrow.RemoveSelf();
			}
		};
		
		ActiveScreen.UserInteraction = true;
		while(!Party.ContainsActiveMember(StatusName.Kamesennin)) yield return 0;
		while(ActiveScreen.IsTransition) yield return 0;
		// Input is locked only after both waits, so it stays off for the closing dialogue.
		ActiveScreen.UserInteraction = false;
		
		yield return Wait(0.5f);
				
		CloseDialogue();
		yield return Dialogue("tutorial0-3", CharacterName.Kamesennin, Face.NormalR);
		yield return Dialogue("tutorial0-4", CharacterName.Bulma, Face.NormalL);
		yield return Dialogue("tutorial0-5", CharacterName.Kamesennin, Face.NormalR);
		yield return Wait(1f);
		
		ActiveScreen.PrevLevel();
	}
}
