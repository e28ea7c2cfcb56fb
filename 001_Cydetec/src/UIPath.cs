/// <summary>
/// Names of the views in the window scenes, and of those scenes, as the scenes name them.
/// </summary>
public static class UIPath
{
	/// <summary>
	/// Each value is spelled exactly like its constant, and views are found by this string the way
	/// panel["slider_bgm"] finds one, so a value changed without the view's name in the scene makes
	/// the lookup miss.
	/// </summary>
	public const string bg = "bg";
	public const string button_back = "button_back";
	public const string button_continue = "button_continue";
	public const string button_next = "button_next";
	public const string button_no = "button_no";
	public const string button_ok = "button_ok";
	public const string button_yes = "button_yes";
	public const string chara = "chara";
	public const string confirmation_equip = "confirmation_equip";
	public const string confirmation_item = "confirmation_item";
	public const string label = "label";
	public const string label0 = "label0";
	public const string label_detail = "label_detail";
	public const string label_place = "label_place";
	public const string label_story = "label_story";
	public const string label_title = "label_title";
	public const string num = "num";
	public const string num_itemlimit = "num_itemlimit";
	public const string num_money = "num_money";
	public const string num_ok = "num_ok";
	public const string stock_money = "stock_money";
	public const string symbol = "symbol";

	/// <summary>
	/// These name whole scenes, like the "setting" scene whose views OptionScreen joins, rather
	/// than views inside one, so they are not keys for a panel's view lookup.
	/// </summary>
	public static class Scene
	{
		public const string dialog = "dialog";
		public const string dialog_chapter = "dialog_chapter";
		public const string dialog_ok = "dialog_ok";
		public const string invention_dialog = "invention_dialog";
		public const string menu_shop_confirmation = "menu_shop_confirmation";
		public const string menu_technic_win = "menu_technic_win";
	}
}
