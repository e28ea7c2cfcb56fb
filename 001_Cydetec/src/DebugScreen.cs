/*
 * Runs a debug reset flow with sound muted. A first prompt can delete the option file, the bonus
 * timer file and the save data. A second prompt can then clear the download cache, after which
 * sound is re-enabled and the chosen download screen starts.
 */
using UnityEngine;
using Cydetec;
public class DebugScreen : UIScreen
{
	public static DebugScreen CreateScreen()
	{
		return new GameObject("DebugScreen").AddComponent<DebugScreen>();
	}
	protected override void InitScreen ()
	{
		SoundPlayer.Enable = false;
		var window = YesNoWindow.CreateWindow("セーブデータを削除しますか？", (w, s) =>
		{
			if (s == YesNoWindow.Selection.Yes)
			{
				CydetecFile.Delete(Option.SaveFile);
				CydetecFile.Delete(BonusPointTimer.SaveFile);
				SaveData.Delete();
			}
			w.RemoveSelf();
			SetDownloadCacheWindow();
		});
		UIApplication.Add(window);
	}
	private void SetDownloadCacheWindow()
	{
		var window = YesNoWindow.CreateWindow("ダウンロードデータを\n削除しますか？", (w, s) =>
		{
			if (s == YesNoWindow.Selection.Yes)
			{
				Caching.CleanCache();
			}
			w.RemoveSelf();
			SoundPlayer.Enable = true;
			NextLevel(DownloadUtil.GetDownloadScreen());
		});
		UIApplication.Add(window);
	}
}
