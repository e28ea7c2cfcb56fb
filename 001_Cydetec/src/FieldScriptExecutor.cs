/*
 * Owns a map's FieldScript and runs its EventN coroutines, keeping a list of pending events. A new
 * event that is still pending after it starts cancels all other pending events, so only the latest
 * one keeps running. When the last event ends, the script's Target and CanEvent are reset and
 * Finished is raised. Write and Read pass the script to FieldScriptWriter and FieldScriptReader.
 */
using Cydetec;
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldScriptExecutor : CydetecScript {
	public event Action<FieldScriptExecutor>	Finished;

	/// <summary>
	/// 登録しているシナリオ
	/// </summary>
	public FieldScript Script { get; private set; }

	/// <summary>
	/// 処理中のイベントリスト
	/// </summary>
	private List<EventData> Events { get; set; }

	/// <summary>
	/// 実行中か
	/// </summary>
	public bool Exists {
		get { return this.Events.Count > 0; }
	}

	public bool CanEvent {
		get { return this.Script.CanEvent; }
	}

	/// <summary>
	/// イベント実処理データ
	/// </summary>
	private class EventData {
		public int	index;
		public FieldCharacter target;
		public IEnumerator coroutine;
		public EventData(int index, FieldCharacter target) {
			this.index = index;
			this.target = target;
		}
	}

	//--------------------------------------------------------------
	//パブリックメソッド
	//--------------------------------------------------------------

	public static FieldScriptExecutor CreateExecutor(string name) {
		FieldScriptExecutor executor = (new GameObject("ScriptExecutor")).AddComponent<FieldScriptExecutor>();
		// The name is resolved as a type name, so a map name must match a FieldScript subclass.
		executor.Script = Activator.CreateInstance(Type.GetType(name)) as FieldScript;
		executor.Script.Init(executor, name);
		executor.Events = new List<EventData>();
		return executor;
	}

	/// <summary>
	/// スクリプトを追加して実行する
	/// </summary>
	public void Add(int index, FieldCharacter character = null) {
		EventData eventData = new EventData(index, character);
		this.Events.Add(eventData);
		this.Run(eventData);
	}

	/// <summary>
	/// 処理を全てクリアする
	/// </summary>
	public void Clear() {
		this.Events.Clear();
		this.RemoveAllCoroutine();
	}

	//--------------------------------------------------------------
	//プライベートメソッド
	//--------------------------------------------------------------

	/// <summary>
	/// 実際にスクリプトを実行する
	/// </summary>
	private void Run(EventData data) {
		// CanEvent is saved before the coroutine starts because RunEvent sets it false.
		bool save = this.Script.CanEvent;
		data.coroutine = RunEvent(data);
		StartCydetecCoroutine(data.coroutine);
		// If the event is still in the list, it is running past its start, so all other events are
		// removed and their coroutines stopped. If it is gone, RunEvent has already reached its
		// end, and the saved CanEvent is put back.
		if (this.Events.Contains(data)) {
			this.Events.RemoveAll(d => {
				if (d != data) {
					Remove(d.coroutine);
					return true;
				}
				return false;
			});
		} else {
			this.Script.CanEvent = save;
		}
	}

	/// <summary>
	/// スクリプトを実行する
	/// </summary>
	private IEnumerator RunEvent(EventData data) {
		this.Script.CanEvent = false;
		// The method is looked up by name, so index 2 calls the public method Event2. A missing
		// method logs an error and is treated as finished.
		MethodInfo info = this.Script.GetType().GetMethod("Event" + data.index);
		if (info != null) {
			// Target changes only when a character was passed, such as a clicked one. Events
			// started by stepping on a tile keep the previous target.
			this.Script.Target = (data.target != null) ? data.target : this.Script.Target;
			yield return info.Invoke(this.Script, null) as IEnumerator;
		} else {
			Debug.LogError(this.name + ".cs : Event" + data.index + "のメソッドが定義されていません。");
		}
		this.Events.Remove(data);
		if (this.Events.Count == 0) {
			// Before finishing, polls each frame until the inherited Count drops to 1.
			while (this.Count > 1) {
				yield return 0;
			}
			if (Finished != null) {
				// Target and CanEvent are reset only when Finished has a subscriber.
				this.Script.Target = null;
				this.Script.CanEvent = true;
				Finished(this);
			}
		}
	}

	public void Write(BinaryWriter bw) {
		FieldScriptWriter writer = new FieldScriptWriter(bw);
		writer.Write(this.Script);
	}

	public void Read(BinaryReader br) {
		FieldScriptReader reader = new FieldScriptReader(br);
		reader.Read(this.Script);
	}
}
