/*
 * Shows the turn order as a row of icons. One BattleSymbol per character is created when first
 * needed and cached in the dictionary. Set lays out the current-turn and next-turn lists left to
 * right and parks all other symbols off-screen.
 */
using UnityEngine;
using Cydetec;
using System;
using System.Collections.Generic;
using System.Linq;

public class BattleSymbolManager : UIPanel
{
	private Dictionary<BattleCharacter, BattleSymbol> symbols = new Dictionary<BattleCharacter, BattleSymbol>();

	public static BattleSymbolManager Create()
	{
		var obj = new GameObject("BattleSymbolManager").AddComponent<BattleSymbolManager>();
		return obj;
	}

	public void Set(List<BattleCharacter> nowList, List<BattleCharacter> nextList)
	{
		var list = nowList.Concat(nextList).ToList();

		//リストにないシンボルを作成
		foreach (var c in list)
		{
			if (!symbols.ContainsKey(c))
			{
				symbols.Add(c, BattleSymbol.Create(c));
				symbols[c].X = VirtualScreen.Width;
				symbols[c].Y = 48f;
				symbols[c].Z = 100f;
				Add(symbols[c]);
			}
		}

		//非表示となるシンボル
		var inactiveSymbol = symbols.Values.ToList();

		//シンボルの移動を開始
		float symbolX = 34f;
		float symbolSpacingX = 50f;
		// A character found in both lists gets one slot, at its first appearance, and inactive
		// characters get none. Slots sit at 34, then 84, then 34 apart after that: 118, 152 and so
		// on.
		foreach (var c in list)
		{
			if (inactiveSymbol.Contains(symbols[c]) && c.IsActive())
			{
				inactiveSymbol.Remove(symbols[c]);
				symbols[c].Active = true;
				symbols[c].To(Easing.OutExpo, "x", symbolX, "time", 0.2f);
				symbolX += symbolSpacingX;
				symbolSpacingX = 34f;
			}
		}

		//間に詰められたシンボルを削除
		foreach (var c in inactiveSymbol)
		{
			// Symbols not laid out are moved to the right edge and hidden.
			c.X = VirtualScreen.Width;
			c.Active = false;
		}
	}
}
