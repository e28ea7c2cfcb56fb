/*
 * Runs menu scripts by class name. MenuScriptExecutor creates the MenuScript subclass named by the
 * string, and that name also selects its dialogue text table. It then runs the subclass's public
 * Run coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Cydetec;

public abstract class MenuScript : AbstractScript
{
	public UIScreen ActiveScreen { get; set; }

	protected IEnumerator WaitArrow (UIView arrow, UIView view, float x = 0, float y = 0, float wait = 2)
	{
		// The arrow is placed at the view's world position plus the offset, shown for 1 s, then
		// hidden for 0.2 s.
		arrow.Position = new Vector3 (view.WorldPosition.x + x, view.WorldPosition.y + y, 800);
		arrow.Active = true;
		yield return this.Wait (1f);
		arrow.Active = false;
		yield return this.Wait (0.2f);
	}

	protected UISprite CreateArrow ()
	{
		UISprite arrow = UISprite.CreateSpriteView ("sprites/field_sys/menu_cursor", 0, 0, 0);
		UIApplication.Add (arrow);
		return arrow;
	}
}

public class MenuScriptExecutor : CydetecScript
{
	private MenuScript Script { get; set; }
	public event Action Finished;

	public static MenuScriptExecutor CreateScript (UIScreen screen, string script)
	{
		MenuScriptExecutor executor = new GameObject ("MenuScriptExecutor").AddComponent<MenuScriptExecutor> ();
		executor.Script = Activator.CreateInstance (Type.GetType (script)) as MenuScript;
		executor.Script.Init (executor, script);
		executor.Script.ActiveScreen = screen;
		return executor;
	}

	public void Run ()
	{
		this.StartCydetecCoroutine (this.RunScript ());
	}

	private IEnumerator RunScript ()
	{
		MethodInfo info = Script.GetType ().GetMethod ("Run");
		if (info != null) {
			// Yielding the returned IEnumerator waits for the whole script; without a public Run
			// method, the script ends at once.
			yield return (IEnumerator)info.Invoke (Script, null);
		}
		// The dialogue table is deleted only when Finished has subscribers.
		if (Finished != null) {
			TextResources.Delete ("dialogue/" + Script.DialogueName);
			Finished ();
		}
	}
}
