/*
 * Coroutine for the grow menu tutorial that alternates dialogue lines between two speakers while
 * one arrow points at menu elements in turn. Run must be driven as a coroutine so each yield
 * pauses until its wait or dialogue finishes. At the end it removes the arrow, marks the tutorial
 * done in global state and hands input back to the screen.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class tutorial0 : MenuScript 
{
	public IEnumerator Run()
	{
		// タブの開始メニューに戻る矢印のみを押していい
		ActiveScreen["menu_grow"]["tab"]["back"].Active = true;
		
		yield return Wait(1f);
		yield return Dialogue("tutorial0-0", CharacterName.Goku, Face.NormalL);
		UIView panel = ActiveScreen["menu_grow"]["grow_power"];
		UISprite arrow = CreateArrow();
		// The same arrow is reused for every later pointer until it is removed below.
		yield return WaitArrow(arrow, ActiveScreen["menu_grow"]["num_growpoint"]);
		yield return Dialogue("tutorial0-1", CharacterName.Bulma, Face.NormalR);
		yield return WaitArrow(arrow, panel["button_up"]);
		yield return Dialogue("tutorial0-2", CharacterName.Goku, Face.NormalL);
		yield return WaitArrow(arrow, panel["num_cost"], -64, 16);
		yield return Dialogue("tutorial0-3", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue("tutorial0-4", CharacterName.Goku, Face.NormalL);
		yield return Dialogue("tutorial0-5", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue("tutorial0-6", CharacterName.Goku, Face.NormalL);
		yield return Dialogue("tutorial0-7", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue("tutorial0-8", CharacterName.Goku, Face.NormalL);
		yield return WaitArrow(arrow, ActiveScreen["menu_grow"]["tab"]["back"]);
		yield return Dialogue("tutorial0-9", CharacterName.Bulma, Face.NormalR);
		
		// タブの開始メニューに戻る矢印と、開始を押していい
		
		yield return WaitArrow(arrow, ActiveScreen["menu_grow"]["tab"]["enter"]);
		yield return Dialogue("tutorial0-10", CharacterName.Bulma, Face.NormalR);

		arrow.RemoveSelf();
		
		yield return Wait(0.5f);
		
		// The flag is set only after every step has finished, so a run that stops early leaves it
		// unset.
		global.tutorial0 = true;
		ActiveScreen.UserInteraction = true;
	}
}
