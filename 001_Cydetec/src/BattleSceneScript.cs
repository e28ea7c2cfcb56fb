/*
 * Runs a turn-based battle as a chain of coroutines. Init places the party and the first enemy
 * wave, CallStartCharacter and CallStartBattle play the opening, and CallStartTurn builds the turn
 * order and hands control to NextCharacter. NextCharacter finishes the previous actor and checks
 * for a win or a loss. When the current wave is cleared it loads the next one, then it takes the
 * next actor from CharaListByOrder, and an empty list starts a new turn. Chosen actions call
 * NextCharacter again from their completion callback, so the loop runs until ExitBattle sets
 * Screen.ExitFlag. Subclasses supply the virtual StartBattle, StartTurn, StartChara, EndChara,
 * EndBattle and EscapeBattle steps.
 */
using UnityEngine;
using Cydetec;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class BattleSceneScript : BattleScriptBase
{
	#region Property

	/// <summary>
	/// The character currently acting. It is null before the first actor of each turn, and
	/// NextCharacter runs end-of-action processing only while it is set.
	/// </summary>
	public BattleCharacter NowChara { get; protected set; }
	/// <summary>
	/// Characters on the field, living or dead. Reserve enemies and swapped-out characters are kept
	/// in CharaListDeactive instead.
	/// </summary>
	public List<BattleCharacter> CharaList { get; protected set; }
	public List<BattleCharacter> PlayerCharaList { get; protected set; }
	/// <summary>
	/// Rebuilt from CharaList on every read, so it holds only living enemies and each access
	/// returns a new list.
	/// </summary>
	public List<BattleCharacter> EnemyCharaList { get { return CharaList.Where(p => p.IsLive() && p.Kind == BattleCharacterKind.Enemy).ToList(); } }
	public List<BattleCharacter> CharaListDeactive { get; protected set; }
	/// <summary>
	/// Characters still to act this turn. NextCharacter takes from the front, and
	/// ChangeCharacterOrder edits only this list.
	/// </summary>
	private List<BattleCharacter> CharaListByOrder { get; set; }
	/// <summary>
	/// Predicted order for the next turn, passed to the symbol manager together with the current
	/// order.
	/// </summary>
	private List<BattleCharacter> NextTurnCharaListByOrder { get; set; }
	/// <summary>
	/// Index of the enemy wave on the field. SetEnemy keeps only the enemy group rows whose
	/// ContinuousId equals this value.
	/// </summary>
	protected int ContinuousId { get; set; }
	private int BaseY { get; set; }
	/// <summary>
	/// The first action and targets recorded for the current actor. NextCharacter clears them after
	/// the actor ends.
	/// </summary>
	private List<BattleCharacter> TargetList { get; set; }
	public BattleActionType ActionType { get; private set; }

	#endregion

	#region CreateInit

	/// <summary>
	/// The component is added by type name, so the as cast yields null unless scriptName names a
	/// BattleSceneScript type.
	/// </summary>
	public static BattleSceneScript Create(string scriptName)
	{
		BattleSceneScript newScript = new GameObject(scriptName).AddComponent(scriptName) as BattleSceneScript;
		return newScript;
	}

	public void Init(BattleScreen screen)
	{
		Screen = screen;
		// CallStartTurn increments Turn before each turn, so the first turn is numbered 1.
		Screen.Data.Turn = 0;

		//キャラ初期設定
		BaseY = (int)VirtualScreen.Height - 234;

		CharaList = new List<BattleCharacter>();
		PlayerCharaList = new List<BattleCharacter>();
		CharaListDeactive = new List<BattleCharacter>();
		CharaListByOrder = new List<BattleCharacter>();
		NextTurnCharaListByOrder = new List<BattleCharacter>();

		CharaList.Clear();

		// Slots are chosen by party size. Each player is placed 200 units right of its slot, and
		// StartCharacterCoroutine later jumps it 200 left onto the slot.
		List<BattlePositionData> positionList = BattlePositionData.Get("Player", Party.ActiveCount);
		for (int i = 0; i < Party.ActiveCount; i++)
		{
			var positionData = positionList[i];
			var c = BattleCharacter.CreateCharacter(Screen, Party.GetActive(i), BattleCharacterKind.Player, positionData.X + 200, BaseY - positionData.Y, positionData.Z);
			CharaList.Add(c);
			PlayerCharaList.Add(c);
			// SortValue breaks speed ties in SortCharacter. Players get 0 upward and enemies start
			// at 5, so with five or fewer active members a tied party member acts before a tied
			// enemy.
			c.SortValue = i;
			Screen.Add(c);
		}

		// Selects wave 0 for the SetEnemy call below.
		ContinuousId = 0;

		SetEnemy();

		ActionType = BattleActionType.None;
		TargetList = null;
	}

	/// <summary>
	/// 敵セットを出現させる。
	/// </summary>
	/// <returns>出現させた場合はtrue、戦闘終了の場合はfalseを返す。</returns>
	private bool SetEnemy()
	{
		// Rows for the encounter's enemy group are narrowed to the current wave. An empty result
		// means there are no waves left, and NextCharacter then ends the battle as a win.
		var encountData = Screen.Data.EncountData;

		var enemyGroupList = EnemyGroupData.Get(encountData.EnemyGroupId);
		enemyGroupList = enemyGroupList.Where(p => p.ContinuousId == ContinuousId).ToList();
		if (enemyGroupList.Count == 0)
		{
			return false;
		}

		//前々回の戦闘キャラクター削除
		foreach (var c in CharaList.ToList())
		{
			if (c.Kind == BattleCharacterKind.Enemy)
			{
				if (!c.IsLive())
				{
					CharaListByOrder.Remove(c);
					NextTurnCharaListByOrder.Remove(c);
					CharaList.Remove(c);
					c.RemoveSelf();
				}
			}
		}

		// The same cleanup for dead enemies held in the reserve list.
		foreach (var c in CharaListDeactive.ToList())
		{
			if (c.Kind == BattleCharacterKind.Enemy)
			{
				if (!c.IsLive())
				{
					CharaListByOrder.Remove(c);
					NextTurnCharaListByOrder.Remove(c);
					CharaListDeactive.Remove(c);
					c.RemoveSelf();
				}
			}
		}



		// Active rows are placed at once. Inactive rows become hidden reserve characters that
		// ChangeCharacter can later swap in.
		var activatedEnemyGroupList = enemyGroupList.Where(p => p.Active).ToList();
		var deactivatedEnemyGroupList = enemyGroupList.Where(p => p.Active == false).ToList();

		// Positions are fetched for the active count only.
		List<BattlePositionData> positionList = BattlePositionData.Get(encountData.Position, activatedEnemyGroupList.Count);

		//基本的敵
		int sortValue = 5;
		// SortValue runs on from 5 through the active and then the reserve enemies. For example,
		// two active enemies and one reserve get 5, 6 and 7, so earlier rows win speed ties.
		for (int i = 0; i < activatedEnemyGroupList.Count; i++)
		{
			var enemyGroup = activatedEnemyGroupList[i];
			var positionData = positionList[i];
			var c = BattleCharacter.CreateCharacter(Screen, enemyGroup.BattleCharacterId, BattleCharacterKind.Enemy, positionData.X, BaseY - positionData.Y, positionData.Z);
			CharaList.Add(c);
			c.SortValue = sortValue;
			sortValue++;
			Screen.Add(c);
		}

		//増援の敵
		foreach (var enemyGroup in deactivatedEnemyGroupList)
		{
			// Every reserve enemy takes the first slot; ChangeCharacter later copies the outgoing
			// character's coordinates onto it.
			var positionData = positionList[0];
			var c = BattleCharacter.CreateCharacter(Screen, enemyGroup.BattleCharacterId, BattleCharacterKind.Enemy, positionData.X, BaseY - positionData.Y, positionData.Z);
			c.Active = false;
			CharaListDeactive.Add(c);
			c.SortValue = sortValue;
			sortValue++;
			Screen.Add(c);
		}
		return true;
	}
	#endregion

	#region CallBattleProcess

	/// <summary>
	/// キャラクター開始時の移動処理呼び出し
	/// </summary>
	/// <param name="finished"></param>
	public void CallStartCharacter(Action finished)
	{
		StartCydetecCoroutine(StartCharacterCoroutine(() =>
		{
			finished();
		}));
	}

	/// <summary>
	/// 戦闘開始呼び出し
	/// </summary>
	public void CallStartBattle()
	{
		// After the subclass StartBattle and the encounter condition roll, the first turn begins.
		StartCydetecCoroutine(StartBattleCoroutine(() =>
		{
			CallStartTurn();
		}));
	}

	/// <summary>
	/// ターン開始呼び出し
	/// </summary>
	public void CallStartTurn()
	{
		Screen.Data.Turn++;

		foreach (var c in CharaList)
		{
			// Each character's StartTurn runs before the order is built.
			c.StartTurn();
		}

		// Both lists come from separate sorts, so taking actors from the current list leaves the
		// preview intact.
		CharaListByOrder = SortCharacter();
		NextTurnCharaListByOrder = SortCharacter();

		Screen.SymbolManager.Set(CharaListByOrder, NextTurnCharaListByOrder);

		// Runs the subclass StartTurn first, then NextCharacter picks the first actor.
		StartCydetecCoroutine(StartTurnCoroutine(() =>
		{
			NextCharacter();
		}));
	}

	/// <summary>
	/// 決定された行動開始呼び出し
	/// </summary>
	public void StartAction(BattleCharacter chara, BattleActionType actionType, List<BattleCharacter> targetList, ItemData item)
	{
		// The action's completion callback moves play on to the next character; this keeps the
		// battle loop going after a chosen action.
		chara.StartAction(actionType, targetList, item, () =>
		{
			NextCharacter();
		});
	}

	/// <summary>
	/// 行動実行待機
	/// </summary>
	public IEnumerator StartActionAndWait(BattleCharacter chara, BattleActionType actionType, BattleCharacter target, ItemData item = null, bool waitFlag = true)
	{
		// waitFlag is a parameter captured by the callback. The loop polls once per Wait(0f) until
		// the action clears it, and passing false returns without waiting.
		chara.StartAction(actionType, target, item, () =>
		{
			waitFlag = false;
		});
		while (waitFlag)
		{
			yield return Wait(0f);
		}
	}

	/// <summary>
	/// 行動実行待機
	/// </summary>
	public IEnumerator StartActionAndWait(BattleCharacter chara, BattleActionType actionType, List<BattleCharacter> targetList, ItemData item, bool waitFlag = true)
	{
		chara.StartAction(actionType, targetList, item, () =>
		{
			waitFlag = false;
		});
		while (waitFlag)
		{
			yield return Wait(0f);
		}
	}

	/// <summary>
	/// 行動実行待機
	/// </summary>
	public IEnumerator StartActionAndWait(BattleCharacter chara, BattleActionType actionType, ItemData item, bool waitFlag = true)
	{
		// Targets are derived from the item by BattleTarget, the same source the target select
		// screen uses.
		var targetList = BattleTarget.GetTargetList(Screen, chara, item);
		chara.StartAction(actionType, targetList, item, () =>
		{
			waitFlag = false;
		});
		while (waitFlag)
		{
			yield return Wait(0f);
		}
	}

	/// <summary>
	/// 戦闘終了呼び出し
	/// </summary>
	public void ExitBattle(bool win)
	{
		// ExitFlag makes any running NextCharacterCoroutine stop at its next check, and disabling
		// interaction blocks input during the ending.
		Screen.ExitFlag = true;
		Screen.UserInteraction = false;

		//戦闘終了処理
		StartCydetecCoroutine(EndBattleCoroutine(win, () =>
		{
			Screen.EndBattle(win);
		}));
	}

	/// <summary>
	/// 戦闘終了（リザルト表示なし）
	/// </summary>
	public void ExitBattleNoResult()
	{
		// Skips EndBattleCoroutine, the subclass EndBattle step and the end sprite.
		Screen.EndBattleNoResult(0.5f);
	}

	#endregion

	#region Function

	/// <summary>
	/// キャラクターの順番をソートする
	/// </summary>
	private List<BattleCharacter> SortCharacter()
	{
		//なおリストはここでのみ再作成する
		var l = CharaList.Where(p => p.StatusData.Hp > 0).ToList();

		// Characters with IgnoreSpeed come first, then higher Speed, then lower SortValue. For
		// example, speeds 15, 12 (SortValue 5) and 12 (SortValue 0) sort as 15, then SortValue 0,
		// then SortValue 5. Only characters with Hp above 0 are included.
		l.Sort((BattleCharacter x, BattleCharacter y) =>
		{
			if (x.IgnoreSpeed && !y.IgnoreSpeed)
			{
				return -1;
			}
			if (!x.IgnoreSpeed && y.IgnoreSpeed)
			{
				return 1;
			}

			if (x.StatusData.Speed == y.StatusData.Speed)
			{
				return x.SortValue - y.SortValue;
			}
			return y.StatusData.Speed - x.StatusData.Speed;
		});

		return l;
	}

	/// <summary>
	/// キャラクターの順番を変更する
	/// </summary>
	protected void ChangeCharacterOrder(BattleCharacter chara, int index)
	{
		//なお変更用リストはCharaListByOrderのみ
		if (CharaListByOrder.Contains(chara))
		{
			// chara is removed first, so index counts positions in the list without it. An index
			// at or past the end appends; for example, index 10 on three entries puts chara last.
			CharaListByOrder.Remove(chara);
		}

		if (index >= CharaListByOrder.Count)
		{
			CharaListByOrder.Add(chara);
		}
		else
		{
			CharaListByOrder.Insert(index, chara);
		}
	}

	/// <summary>
	/// ターゲットマーク削除
	/// </summary>
	public void RemoveTargetCursor()
	{
		// Only characters in CharaList are cleared; reserve characters are not touched.
		foreach (var c in CharaList)
		{
			c.SetSelectedCursor(false);
			c.SetTargetCursor(false);
		}
	}

	/// <summary>
	/// 現在のキャラクターを点滅させる
	/// </summary>
	public void FlashNowCharacter(Action finished)
	{
		StartCydetecCoroutine(FlashCharacterAndWait(NowChara, 2, finished));
	}

	/// <summary>
	/// 次のキャラクターを取得する
	/// </summary>
	public void NextCharacter()
	{
		StartCydetecCoroutine(NextCharacterCoroutine());
	}

	private IEnumerator NextCharacterCoroutine()
	{
		// ExitFlag is checked at the start and after each step that can end the battle, so nothing
		// further runs once ExitBattle has been called.
		if (Screen.ExitFlag)
		{
			yield break;
		}

		// Waits until no character on the field has a pending action before the turn passes on.
		foreach (var chara in CharaList)
		{
			while (chara.ExistAction())
			{
				yield return Wait(0f);
			}
		}

		//直下の行動が終わっていなければ終了処理
		if (NowChara != null)
		{
			// EndAction or the subclass EndChara can end the battle, so ExitFlag is checked again
			// after each.
			NowChara.EndAction(Screen);
			if (Screen.ExitFlag)
			{
				yield break;
			}

			yield return EndChara(NowChara);
			if (Screen.ExitFlag)
			{
				yield break;
			}

			// Resets per-actor state so SetActionAndTarget accepts the next actor's first choice.
			ActionType = BattleActionType.None;
			TargetList = null;
			Screen.Data.Counter = false;

			// Only the preview is re-sorted, which drops characters now at 0 HP; the current
			// turn's remaining order is kept as it is.
			NextTurnCharaListByOrder = SortCharacter();
			Screen.SymbolManager.Set(CharaListByOrder, NextTurnCharaListByOrder);
		}

		//勝利・敗北判定
		var liveList = CharaList.Where(p => p.StatusData.Hp > 0).ToList();
		// Life is judged by Hp above 0 here, not by IsLive. When no enemy has HP left, the next
		// wave is tried, and the battle ends as a win if SetEnemy finds none.
		if (liveList.Where(p => p.Kind == BattleCharacterKind.Enemy).Count() == 0)
		{
			ContinuousId++;
			if (SetEnemy())
			{
				// 継続戦闘
				NextTurnCharaListByOrder = SortCharacter();
				Screen.SymbolManager.Set(CharaListByOrder, NextTurnCharaListByOrder);
				// New enemies are not added to CharaListByOrder, so they first act next turn,
				// after their entry animation.
				yield return StartContinuousEnemy();
			}
			else
			{
				ExitBattle(true);
				yield break;
			}

		}
		else if (liveList.Where(p => p.Kind == BattleCharacterKind.Player).Count() == 0)
		{
			ExitBattle(false);
			yield break;
		}

		//この順番リストが0ならターン終了
		if (CharaListByOrder.Count == 0)
		{
			// Clearing NowChara makes the next NextCharacter run skip end-of-action processing.
			NowChara = null;
			CallStartTurn();
			yield break;
		}

		//次のキャラを取得する
		NowChara = CharaListByOrder[0];
		CharaListByOrder.Remove(NowChara);

		//行動できない場合はスキップ
		if (!NowChara.IsActive())
		{
			// A skipped character gets no InitAction or StartChara. Because NowChara stays set,
			// the following run still calls EndAction and EndChara for it.
			NextCharacter();
			yield break;
		}

		//行動開始
		NowChara.InitAction();
		yield return StartChara(NowChara);

		// Screen.StartTurn runs only after the subclass StartChara step has finished.
		Screen.StartTurn();
	}

	/// <summary>
	/// 行動とターゲットをセット
	/// </summary>
	public void SetActionAndTarget(BattleActionType actionType, List<BattleCharacter> targetList)
	{
		// Only the first call per actor takes effect. Later calls are ignored until NextCharacter
		// resets ActionType to None.
		if (ActionType == BattleActionType.None)
		{
			this.ActionType = actionType;
			this.TargetList = targetList;
		}
	}

	/// <summary>
	/// ターゲットの中に特定状態変化の対象がいるかを取得。（ほっとエネルギー等の回避対象に入っているか）
	/// </summary>
	/// <returns></returns>
	public bool ExistTarget(StatusName name)
	{
		// Returns false when no targets have been recorded for the current actor.
		if (TargetList == null)
		{
			return false;
		}

		foreach (var c in TargetList)
		{
			if (c.StatusName == name)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 戦闘中の入れ替え
	/// </summary>
	public BattleCharacter ChangeCharacter(BattleCharacter outChara, StatusName inCharaName, bool outCharaToDeactive = false)
	{
		// The enum value's name is used as the id and compared against each reserve character's
		// StatusName text.
		return ChangeCharacter(outChara, inCharaName.ToString(), outCharaToDeactive);
	}

	/// <summary>
	/// 戦闘中の入れ替え
	/// </summary>
	public BattleCharacter ChangeCharacter(BattleCharacter outChara, string inCharaId, bool outCharaToDeactive = false)
	{
		//入れ替え後キャラを所定待機位置に移動させる
		BattleCharacter inChara = null;
		// Takes the first reserve character whose StatusName text matches; if none matches,
		// nothing is changed and null is returned.
		foreach (var c in CharaListDeactive)
		{
			if (c.StatusData.StatusName.ToString() == inCharaId)
			{
				inChara = c;
				break;
			}
		}
		if (inChara == null)
		{
			Debug.Log("inChara = null");
			return null;
		}

		//各座標を入れ替え後キャラに参照させて入れ替え時モーション
		inChara.X = outChara.X;
		inChara.Y = outChara.Y;
		inChara.Z = outChara.Z;
		inChara.Active = true;

		//リストの入れ替え
		CharaListDeactive.Remove(inChara);
		// Unless outCharaToDeactive is true, the outgoing character ends up in neither CharaList
		// nor CharaListDeactive.
		CharaList.Remove(outChara);
		CharaList.Add(inChara);
		if (outCharaToDeactive)
		{
			CharaListDeactive.Add(outChara);
		}

		outChara.Active = false;
		inChara.Active = true;

		// The incoming character is not queued for this turn. In the preview it takes the outgoing
		// character's slot; for example, [A, out, B] becomes [A, in, out, B] and then [A, in, B].
		if (CharaListByOrder.Contains(outChara))
		{
			CharaListByOrder.Remove(outChara);
		}
		if (NextTurnCharaListByOrder.Contains(outChara))
		{
			NextTurnCharaListByOrder.Insert(NextTurnCharaListByOrder.IndexOf(outChara), inChara);
			NextTurnCharaListByOrder.Remove(outChara);
		}

		return inChara;
	}

	/// <summary>
	/// 逃走実行
	/// </summary>
	public void EscapeBattle(Action onEnd)
	{
		StartCydetecCoroutine(EscapeBattleCoroutine(onEnd));
	}

	#endregion

	#region CoroutineBattle

	private IEnumerator StartCharacterCoroutine(Action onEnd)
	{
		float delay = 0f;
		// Each player jumps 200 units left onto its slot, with start delays of 0, 0.1, 0.2 and so
		// on.
		foreach (var chara in PlayerCharaList)
		{
			//開始位置へ移動（座標は戦闘開始前に指定しているはず）
			yield return JumpToChara(chara, chara.X - 200, chara.Y, chara.Z, 0.3f, false, delay);
			delay += 0.1f;
		}

		yield return Wait(1.0f);

		onEnd();
	}

	private IEnumerator StartBattleCoroutine(Action onEnd)
	{
		yield return StartBattle();

		yield return StartEncountConditionCheck();

		onEnd();
	}

	private IEnumerator StartTurnCoroutine(Action onEnd)
	{
		yield return StartTurn();

		onEnd();
	}

	private IEnumerator EndBattleCoroutine(bool win, Action onEnd)
	{
		//行動終了待ち
		yield return Wait(1.0f);

		//子クラス終了処理
		yield return EndBattle(win);

		//システム終了処理
		bool waitFlag = true;
		// Waits for the end sprite's callback with the same flag polling used by
		// StartActionAndWait.
		BattleEffect.BattleEndSprite(Screen, win, () =>
		{
			waitFlag = false;
		});
		while (waitFlag)
		{
			yield return Wait(0f);
		}

		//後片付け時間
		yield return Wait(1.0f);

		//親クラス終了処理
		onEnd();
	}

	private IEnumerator EscapeBattleCoroutine(Action onEnd)
	{
		yield return EscapeBattle();
		foreach (var chara in PlayerCharaList)
		{
			//生存している味方は画面外に移動
			if (chara.IsLive() && !chara.ConditionManager.Exist(ConditionId.Sleep))
			{
				chara.SetActionCursor(false);
				ReverseChara(chara);
				yield return MoveChara(chara, VirtualScreen.Width + 100f, chara.Y, 1.0f, false, 0f);
			}
		}

		//行動終了待ち
		yield return Wait(1.0f);

		//親クラス終了処理
		onEnd();
	}

	#endregion

	#region 遭遇時の状態変化判定

	private IEnumerator StartEncountConditionCheck()
	{
		// One random entry is drawn for the encounter's condition id; ConditionId.None means no
		// effect and no notice.
		var data = EncountConditionData.GetRandom(Screen.Data.EncountData.EncountConditionId);

		//何もなし
		if (data.ConditionId == ConditionId.None)
		{
			yield break;
		}

		//状態変化付与
		if ((BattleCharacterKind)data.Target == BattleCharacterKind.Player)
		{
			foreach (var chara in PlayerCharaList)
			{
				chara.AddCondition(Screen, data.ConditionId, data.Turn);
			}
		}
		else
		{
			foreach (var chara in EnemyCharaList)
			{
				chara.AddCondition(Screen, data.ConditionId, data.Turn);
			}
		}

		ShowNotice(data.DisplayName, 2f);
		yield return Wait(1.0f);
	}

	#endregion

	/// <summary>
	/// Ends the battle as a win through the normal end sequence.
	/// </summary>
	public virtual void OnDebugExit()
	{
		ExitBattle(true);
	}

	/// <summary>
	/// 行動処理　各子クラスで定義
	/// </summary>
	protected virtual IEnumerator StartBattle()
	{
		yield break;
	}

	/// <summary>
	/// 行動処理　各子クラスで定義
	/// </summary>
	protected virtual IEnumerator StartTurn()
	{
		yield break;
	}

	/// <summary>
	/// 行動処理　各子クラスで定義
	/// </summary>
	protected virtual IEnumerator StartChara(BattleCharacter chara)
	{
		yield break;
	}

	/// <summary>
	/// 行動処理　各子クラスで定義
	/// </summary>
	protected virtual IEnumerator EndChara(BattleCharacter chara)
	{
		yield break;
	}

	/// <summary>
	/// 行動処理　各子クラスで定義
	/// </summary>
	protected virtual IEnumerator EndBattle(bool win)
	{
		yield break;
	}

	/// <summary>
	/// 逃走時の処理　各子クラスで定義
	/// </summary>
	protected virtual IEnumerator EscapeBattle()
	{
		yield break;
	}

	/// <summary>
	/// 戦闘を継続させる場合の合間演出処理
	/// </summary>
	protected virtual IEnumerator StartContinuousEnemy()
	{
		// Each living enemy is moved to x = -100 and jumps back to its slot. The final wait is 0.5
		// plus 0.1 per enemy, so three enemies wait 0.8 seconds.
		float delay = 0f;
		foreach (var c in EnemyCharaList)
		{
			var x = c.X;
			c.X = -100f;
			yield return JumpToChara(c, x, c.Y, c.Z, 0.5f, false, delay);
			delay += 0.1f;
		}

		yield return Wait(0.5f + 0.1f * EnemyCharaList.Count);
	}
}
