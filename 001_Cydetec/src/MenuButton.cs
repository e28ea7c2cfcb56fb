/*
 * Shows a shared panel of menu buttons with only the requested kinds active, and forwards clicks
 * to the assignable Achieve, Help and Option actions. The panel is loaded from the "menu_button"
 * scene on first use and reused afterwards. While Enable is false, Visible does nothing.
 */
using System;
using UnityEngine;
using Cydetec;


public static class MenuButton
{
	/// <summary>メニューボタンの種類</summary>
	public enum Item
	{
		/// <summary>ヘルプ</summary>
		Help,
		/// <summary>メニュー</summary>
		Menu,
		/// <summary>実績</summary>
		Record,
	}
	
	/// <summary>レコードボタンを押した時の動作</summary>
	public static Action Achieve;

    /// <summary>ヘルプボタンを押した時の動作</summary>
    public static Action Help;

    /// <summary>設定ボタンを押した時の動作</summary>
    public static Action Option;

    /// <summary>
    /// Buttons are enabled by default until a caller sets Enable to false.
    /// </summary>
    static MenuButton()
    {
        Enable = true;
    }
	
	/// <summary>メニュー画面ボタンの表示</summary>
	public static void Visible(params Item[] items)
	{
        if (Enable)
        {
            if (Button == null)
            {
                Button = UIPanel.CreatePanelFromScene("menu_button", p =>
                {
                    p.ForEach(v => v.Active = false);
                    // Enum names are lowercased to match child names; for example, Item.Record
                    // activates "record". All other buttons stay hidden.
                    Array.ForEach(items, i => p[i.ToString().ToLower()].Active = true);

                    // The handlers are attached once, when the panel loads. They read the static
                    // actions at click time, so those actions can be reassigned later.
                    p["help"].Click += OnHelp;
                    p["menu"].Click += OnOption;
                    p["record"].Click += OnAchieve;
                });

                UIApplication.Add(Button);
            }
            else
            {
                // On later calls the existing panel is reshown and its buttons are reset to the
                // new selection.
                Button.Active = true;
                Button.ForEach(v => v.Active = false);
                Array.ForEach(items, i => Button[i.ToString().ToLower()].Active = true);
            }
        }
	}
	public static void InVisible()
	{
		if (Button != null)
		{
            Button.Active = false;
        }
	}

    /// <summary>有効化されているかどうか</summary>
    public static bool Enable { get; set; }

	#region イベント

    /// <summary>実績を押した</summary>
    private static void OnAchieve(UIView view)
    {
        if (Achieve != null)
        {
            Achieve();
        }
    }

    /// <summary>ヘルプを押した</summary>
    private static void OnHelp(UIView view)
    {
        if (Help != null)
        {
            Help();
        }
    }

    /// <summary>設定を押した</summary>
    private static void OnOption(UIView view)
    {
        if (Option != null)
        {
            Option();
        }
    }
	#endregion


	#region アクセサ
	
    /// <summary>メニューボタン</summary>
    private static UIPanel Button { get; set; }

	#endregion
}
