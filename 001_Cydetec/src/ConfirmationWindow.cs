/*
 * Asks the player to confirm a shop purchase. CreateWindow stores the item and callback and loads
 * the dialog scene; OnSceneLoaded fills in name, description, icon and money, then shows a
 * quantity picker for stackable items or the members' faces and price for equipment. Yes reports
 * the chosen quantity to Purchased, while No and the back key report 0, so the caller decides what
 * to buy.
 */
using UnityEngine;
using System;
using Cydetec;

class ConfirmationWindow : AbstractWindow
{
	private int Price {get;set;}
	private int Number {get;set;}
	private Item PurchaseItem {get;set;}
	private Action<ConfirmationWindow, ItemData, int> Purchased {get;set;}
	
	public static ConfirmationWindow CreateWindow(Item item, Action<ConfirmationWindow, ItemData, int> purchased)
	{
		var window = new GameObject("ConfirmationWindow").AddComponent<ConfirmationWindow>();
		window.Purchased = purchased;
		window.PurchaseItem = item;
		// Equipment has no picker, so it is confirmed as one piece.
		window.Number = 1;
		window.LoadLevelAsync(UIPath.Scene.menu_shop_confirmation, window.OnSceneLoaded);
		
		return window;
	}
	
	protected override bool OnBackKey()
	{
		this.Purchased(this, this.PurchaseItem.Data, 0);
		return true;
	}
	
	private void OnSceneLoaded(UIPanel panel)
	{
		(panel[UIPath.label] as UILabel).Text = TextResources.GetString("window", "confirmation").Replace("%I", this.PurchaseItem.Data.DisplayName);
		(panel[UIPath.label_title] as UILabel).Text = this.PurchaseItem.Data.DisplayName;
		(panel[UIPath.label_detail] as UILabel).Text = this.PurchaseItem.Data.Description;
		panel[UIPath.symbol][this.PurchaseItem.Data.Icon].Active = true;
		(panel[UIPath.stock_money][UIPath.num] as UINumber).Number = Party.Zenny;
		
		if(this.PurchaseItem.Data.CanStack)
		{
			this.SetItemPanel(panel[UIPath.confirmation_item], panel[UIPath.num_money] as UINumber);
		}
		else
		{
			this.SetEquipPanel(panel[UIPath.confirmation_equip], panel[UIPath.num_money] as UINumber);
		}
		
		panel[UIPath.button_yes].Click += (v) => this.Purchased(this, this.PurchaseItem.Data, this.Number);
		panel[UIPath.button_no].Click += (v) => this.Purchased(this, this.PurchaseItem.Data, 0);
		
		// Input to this window stays off until the pop-in tween ends and shows the background.
		this.UserInteraction = false;
		this.To(delegate(CydetecBehaviour o)
		{
			this.UserInteraction = true;
			panel[UIPath.bg].Active = true;
		},
		Easing.OutBack, "delay", 0.1f, "time", 0.3f, "scaleX", 1, "scaleY", 1);
	}
	
	private void SetEquipPanel(UIView panel, UINumber zenny)
	{
		panel.Active = true;
		
		var members = this.PurchaseItem.Data.Members;
		foreach(var member in members)
		{
			var data = StatusData.Get(member);
			panel[UIPath.chara][data.FaceObj].Active = true;
		}
		
		zenny.Number = this.PurchaseItem.Data.Zenny;
	}
	
	private void SetItemPanel(UIView panel, UINumber zenny)
	{
		panel.Active = true;
		
		var bagNum = ItemBag.Number(this.PurchaseItem.Data);
		// Integer division caps by money and by bag room: 1000 zenny at 300 each allows 3, stack
		// 99 with 97 held allows 2, so max is 2.
		var max = Mathf.Min(Party.Zenny / this.PurchaseItem.Data.Zenny, this.PurchaseItem.Data.StackNumber - bagNum);
		(panel[UIPath.num_itemlimit] as UINumber).Number = max;
		(panel[UIPath.num_ok] as UINumber).Number = 1;
		this.UpdatePurchase(1, panel[UIPath.num_ok] as UINumber, zenny);
		
		panel[UIPath.button_back].Click += (v) => this.UpdatePurchase(Mathf.Max(1, this.Number - 1), panel[UIPath.num_ok] as UINumber, zenny);
		panel[UIPath.button_back].Pressing += delegate(UIView v, Vector2 p, float t)
		{
			// Holding a button repeats the step on every Pressing event once t reaches 1; before
			// that only the click counts.
			if(t < 1f) return;
			this.UpdatePurchase(Mathf.Max(1, this.Number - 1), panel[UIPath.num_ok] as UINumber, zenny);
		};
		
		panel[UIPath.button_next].Click += (v) => this.UpdatePurchase(Mathf.Min(max, this.Number + 1), panel[UIPath.num_ok] as UINumber, zenny);
		panel[UIPath.button_next].Pressing += delegate(UIView v, Vector2 p, float t)
		{
			if(t < 1f) return;
			this.UpdatePurchase(Mathf.Min(max, this.Number + 1), panel[UIPath.num_ok] as UINumber, zenny);
		};
		
		this.ScaleAnimation();
	}
	
	private void UpdatePurchase(int number, UINumber numberDisp, UINumber zennyDisp)
	{
		this.Number = number;
		numberDisp.Number = this.Number;
		// Total price is unit price times quantity, e.g. 300 × 2 shows 600.
		zennyDisp.Number = this.PurchaseItem.Data.Zenny * this.Number;
	}
}
