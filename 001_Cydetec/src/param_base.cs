using UnityEngine;

/// <summary>
/// Fields sent with every request, filled in at construction.
/// </summary>
public class param_base
{
    /// <summary>
    /// アプリケーションＩＤ
    /// アプリケーションごとに「リソース」を管理するためのＩＤ
    /// </summary>
    public string app_id;

    /// <summary>
    /// アプリケーションを動作させるＯＳ (機種,バージョン)
    /// </summary>
    public string ostype;
    
    public param_base()
    {
        app_id = GameSettings.AppId;
		// For example "model/OS version", taken from the device's SystemInfo.
		ostype = SystemInfo.deviceModel + "/" + SystemInfo.operatingSystem;
    }
}
