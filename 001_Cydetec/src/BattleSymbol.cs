/*
 * A panel showing one character's turn-order icon, loaded from the symbol sprite folder by the
 * character's BattleSymbol status value.
 */
using UnityEngine;
using Cydetec;


public class BattleSymbol : UIPanel
{
	private static readonly string SymbolPath = "sprites/battle/battle_system/symbol/";

	public BattleCharacter Character { get; set; }

	private UISprite sprite;

	public static BattleSymbol Create(BattleCharacter chara)
	{
		var obj = new GameObject("BattleSymbol").AddComponent<BattleSymbol>();
		obj.Init(chara);
		return obj;
	}

	private void Init(BattleCharacter chara)
	{
		this.Character = chara;

		sprite = UISprite.CreateSpriteView(SymbolPath + chara.StatusData.BattleSymbol, 0f, 0f, 0f);
		Add(sprite);
	}
}
