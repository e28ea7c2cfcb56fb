public class param_resource_list : param_base
{
    /// <summary>
    /// アプリケーション内部バージョン
    /// </summary>
	public string app_rev;

    /// <summary>
    /// コンストラクタ
    /// </summary>
	public param_resource_list()
	{
		// The revision is sent as a string.
		app_rev = GameSettings.AppRev.ToString();
	}
}
