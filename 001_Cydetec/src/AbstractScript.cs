/*
 * Base class for scripted sequences that gives scripts short access to the per-stage and global
 * variables held by Variables.Instance. It also provides coroutine helpers for waiting, running
 * side coroutines and showing dialogue windows. Init must be called first, since Parallel uses
 * Executor and Dialogue reads its text table from DialogueName. Each dialogue helper looks up a
 * text key, applies pairwise replacements, builds a DialogueWindow and yields until the window
 * reports Finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public abstract class AbstractScript
{
	protected stage01_var stage1 {
		get {
			return Variables.Instance.stage1;
		}
	}
	protected stage02_var stage2 {
		get {
			return Variables.Instance.stage2;
		}
	}
	protected stage03_var stage3 {
		get {
			return Variables.Instance.stage3;
		}
	}
	protected stage04_var stage4 {
		get {
			return Variables.Instance.stage4;
		}
	}
	protected stage05_var stage5 {
		get {
			return Variables.Instance.stage5;
		}
	}
	protected stage06_var stage6 {
		get {
			return Variables.Instance.stage6;
		}
	}
	protected stage07_var stage7 {
		get {
			return Variables.Instance.stage7;
		}
	}
	protected stage08_var stage8 {
		get {
			return Variables.Instance.stage8;
		}
	}
	protected stage09_var stage9 {
		get {
			return Variables.Instance.stage9;
		}
	}
	protected stage10_var stage10 {
		get {
			return Variables.Instance.stage10;
		}
	}
	protected stage11_var stage11 {
		get {
			return Variables.Instance.stage11;
		}
	}
	protected stage12_var stage12 {
		get {
			return Variables.Instance.stage12;
		}
	}
	protected stage13_var stage13 {
		get {
			return Variables.Instance.stage13;
		}
	}
	protected stage14_var stage14 {
		get {
			return Variables.Instance.stage14;
		}
	}
	protected stage15_var stage15 {
		get {
			return Variables.Instance.stage15;
		}
	}
	protected stage16_var stage16 {
		get {
			return Variables.Instance.stage16;
		}
	}
	protected stage17_var stage17 {
		get {
			return Variables.Instance.stage17;
		}
	}
	protected stage18_var stage18 {
		get {
			return Variables.Instance.stage18;
		}
	}
	protected stage19_var stage19 {
		get {
			return Variables.Instance.stage19;
		}
	}
	protected stage20_var stage20 {
		get {
			return Variables.Instance.stage20;
		}
	}
	protected stage21_var stage21 {
		get {
			return Variables.Instance.stage21;
		}
	}
	protected stage22_var stage22 {
		get {
			return Variables.Instance.stage22;
		}
	}
	protected stage23_var stage23 {
		get {
			return Variables.Instance.stage23;
		}
	}
	protected stage24_var stage24 {
		get {
			return Variables.Instance.stage24;
		}
	}
	protected stage25_var stage25 {
		get {
			return Variables.Instance.stage25;
		}
	}
	protected stage26_var stage26 {
		get {
			return Variables.Instance.stage26;
		}
	}
	protected stage27_var stage27 {
		get {
			return Variables.Instance.stage27;
		}
	}
	protected stage28_var stage28 {
		get {
			return Variables.Instance.stage28;
		}
	}
	protected stage29_var stage29 {
		get {
			return Variables.Instance.stage29;
		}
	}
	protected GlobalVar global {
		get {
			return Variables.Instance.global;
		}
	}

	/// <summary>
	/// Holds the window while it is shown, and afterwards only if it was opened with remain;
	/// StartDialogue clears it otherwise.
	/// </summary>
	protected DialogueWindow Window { get; set; }
	public string DialogueName { get; private set; }
	public CydetecScript Executor { get; private set; }

	public void Init (CydetecScript executor, string dialogue)
	{
		this.Executor = executor;
		this.DialogueName = dialogue;
	}

	/// <summary>
	/// Starts the coroutine on the executor without waiting for it, so the calling script continues
	/// at once.
	/// </summary>
	protected void Parallel (IEnumerator coroutine)
	{
		this.Executor.StartCydetecCoroutine (coroutine);
	}

	protected CydetecWaitForSeconds Wait (float time = 0.5f)
	{
		return new CydetecWaitForSeconds (time);
	}

	protected IEnumerator SystemDialogue (string text, bool remain = false, params string[] replaces)
	{
		yield return this.AutoSystemDialogue (text, remain, false, replaces);
	}

	protected IEnumerator AutoSystemDialogue (string text, bool remain, bool autoskip, params string[] replaces)
	{
		// When GameDebug.IsSkip is set, no window is created and the coroutine ends at once.
		if (GameDebug.IsSkip) {
			yield break;
		}
		string message = ReplaceText (TextResources.GetString ("dialogue/system", text), replaces);		
		this.Window = DialogueWindow.CreateDialogueWindow ("win_message", message, null, Face.None);
		yield return StartDialogue (remain, autoskip);
	}

	protected IEnumerator Dialogue (string text, bool remain = false, bool autoskip = false, params string[] replaces)
	{
		// Speaker-less form: forwards with CharacterName.None and Face.None.
		yield return this.Dialogue (text, CharacterName.None, Face.None, remain, autoskip, replaces);
	}

	protected IEnumerator Dialogue (string text, CharacterName name, Face face = Face.None, bool remain = false, bool autoskip = false, params string[] replaces)//セリフの表示方法の指示
	{
		if (GameDebug.IsSkip) {
			yield break;
		}
		CydetecResources.Unload ();
		// Keys are looked up in the table named dialogue/ plus DialogueName, while system messages
		// use dialogue/system.
		text = ReplaceText (TextResources.GetString ("dialogue/" + this.DialogueName, text), replaces);
		string message = text;
		this.Window = DialogueWindow.CreateDialogueWindow ("win_message", message, FieldCharacterData.Get (name), face);
		yield return this.StartDialogue (remain, autoskip);
	}

	protected void CloseDialogue ()
	{
		if (this.Window != null) {
			this.Window.RemoveSelf ();
			this.Window = null;
		}
	}

	private IEnumerator StartDialogue (bool remain, bool auto)
	{
		this.Window.CanRemain = remain;
		this.Window.AutoSkip = auto;
		UIApplication.Add (this.Window);
		bool finished = false;
		this.Window.Finished += (w) => {
			finished = true;
		};
		// Polls once per frame; the local flag is set by the window's Finished event.
		while (!finished) {
			yield return 0;
		}
		// With remain set, Window is kept so a later CloseDialogue call can remove it.
		if (!remain) {
			this.Window = null;
		}
	}

	private string ReplaceText (string text, params string[] replaces)
	{
		// Replacements come in find/replace pairs, and a trailing unpaired item is ignored. For
		// example, text "Hi {n}" with {"{n}", "3", "x"} gives "Hi 3", and an empty array leaves
		// the text unchanged.
		for (int i = 0; i + 1 < replaces.Length; i += 2) {
			text = text.Replace (replaces [i], replaces [i + 1]);
		}
		return text;
	}
}
