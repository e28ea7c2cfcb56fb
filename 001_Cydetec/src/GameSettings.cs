using UnityEngine;
using Cydetec;

/// <summary>
/// The static constructor loads both settings files on first access to any member; if it throws,
/// every later access throws TypeInitializationException.
/// </summary>
public static class GameSettings {

	/// <summary>
	/// 共通設定の設定ファイル項目を保持するクラス.
	/// </summary>
	public class CommonData {

		/// <summary>
		/// HP最大.
		/// </summary>
		public int hpmax;

		/// <summary>
		/// MP最大.
		/// </summary>
		public int mpmax;

		/// <summary>
		/// 習得値最大.
		/// </summary>
		public int parammax;

		/// <summary>
		/// BGM音量.
		/// </summary>
		public float bgm_volume;

		/// <summary>
		/// SE音量.
		/// </summary>
		public float se_volume;

		/// <summary>
		/// ボイス音量.
		/// </summary>
		public float voice_volume;

		/// <summary>
		/// 通知.
		/// true通知する,false通知しない.
		/// </summary>
		public bool notification;

		/// <summary>
		/// 起床可能時間.
		/// </summary>
		public int sleep_hours;

		/// <summary>
		/// 就寝で回復するポイント.
		/// </summary>
		public int sleep_point;

		/// <summary>
		/// アイテムType最大数.
		/// </summary>
		public int itemmax;

		// ダウンロード用の属性情報
		public string download_attribute;
	}

	/// <summary>
	/// プラットホーム設定の設定ファイル項目を保持するクラス.
	/// </summary>
	public class PlatformData {

		/// <summary>
		/// アプリケーションId.
		/// プラットホームが別ならば書き換える必要がある.
		/// </summary>
		public string app_id;

		/// <summary>
		/// アプリケーションのリビジョン.
		/// </summary>
		public int app_rev;

		/// <summary>
		/// スマップIdのデータ取得用URL本番環境.
		/// </summary>
		public string smap_rel;

		/// <summary>
		/// スマップIdのデータ取得用URLステージング環境.
		/// </summary>
		public string smap_stg;

		/// <summary>
		/// スマップAdd通知用URL本番環境.
		/// </summary>
		public string smapi_addrel;

		/// <summary>
		/// スマップAdd通知用URLステージング環境.
		/// </summary>
		public string smapi_addstg;

		/// <summary>
		/// スマップIcon通知用URL本番環境.
		/// </summary>
		public string smapi_iconrel;

		/// <summary>
		/// スマップIcon通知用URLステージング環境.
		/// </summary>
		public string smapi_iconstg;

		/// <summary>
		/// スマップIdのデータ取得有効フラグ.
		/// </summary>
		public bool smap_enable;

		/// <summary>
		/// ストレージ容量割り当てサイズ.
		/// </summary>
		public int storage_size;

		/// <summary>
		/// ダウンロード容量割り当てサイズ.
		/// </summary>
		public int cache_size;

		/// <summary>
		/// ログ出力するか
		/// </summary>
		public bool log;

		// 課金フラグ. true 課金モード, false 非課金モード.
		public bool purchase;

		// ドメイン情報
		public string domain;

		// ダウンロード
		public string download;

		// ダウンロードリスト
		public string download_list;
	}

	/// <summary>
	/// 共通設定の設定値.
	/// </summary>
	private static CommonData commonData;

	/// <summary>
	/// プラットホーム設定の設定値.
	/// </summary>
	private static PlatformData platformData;

	/// <summary>
	/// GameSettingsの初期化
	/// </summary>
	static GameSettings() {

		// 共通設定ファイルを読み込む
		commonData = XmlUtils.Deserialize<CommonData>("settings", "settings");

		// プラットフォーム設定ファイルを読み込む
		platformData = XmlUtils.Deserialize<PlatformData>("settings_android", "settings");
	}

	/// <summary>
	/// AppId設定読み取りプロパティ.
	/// </summary>
	/// <value>アプリケーションId文字列.</value>
	public static string AppId {
		get {
			return platformData.app_id;
		}
	}

	/// <summary>
	/// アプリケーションのリビジョン読み取りプロパティ.
	/// </summary>
	/// <value>アプリケーションのリビジョン.</value>
	public static int AppRev {
		get {
			return platformData.app_rev;
		}
	}

	/// <summary>
	/// SmapURL設定読み取りプロパティ.
	/// </summary>
	/// <value>サインアップ用API URL文字列.</value>
	public static string SmapUrl {
		get {
			// The choice between staging and production is made on each read, so changing
			// AppInfo.Debug switches the URL at once.
			return AppInfo.Debug ? platformData.smap_stg : platformData.smap_rel;
		}
	}

	/// <summary>
	/// SmpiURL設定読み取りプロパティ.
	/// </summary>
	/// <value>スマップAdd通知用API URL文字列.</value>
	public static string BannerUrl {
		get {
			// Despite the name, this returns the Add notification URL, chosen by AppInfo.Debug
			// like SmapUrl.
			return AppInfo.Debug ? platformData.smapi_addstg : platformData.smapi_addrel;
		}
	}

	/// <summary>
	/// 広告通知設定読み取りプロパティ.
	/// </summary>
	/// <value>スマップIcon通知用API URL文字列.</value>
	public static string IconUrl {
		get {
			return AppInfo.Debug ? platformData.smapi_iconstg : platformData.smapi_iconrel;
		}
	}

	/// <summary>
	/// Smap機能を有効にする
	/// </summary>
	public static bool EnableSmap {
		get { return platformData.smap_enable; }
	}

	/// <summary>
	///ストレージ容量割り当てサイズ取得プロパティ.
	/// </summary>
	/// <value>ストレージ容量割り当てサイズ.</value>
	public static long StorageSize {
		get {
			// The setting is in megabytes; casting to long before multiplying prevents int
			// overflow above 2047 MB, so 4096 gives 4294967296 bytes.
			return (long)platformData.storage_size * 1024 * 1024;
		}
	}

	/// <summary>
	///キャッシュ容量割り当てサイズ取得プロパティ.
	/// </summary>
	/// <value>キャッシュ容量割り当てサイズ.</value>
	public static long CacheSize {
		get {
			// Megabytes to bytes, as in StorageSize: 512 gives 536870912.
			return (long)platformData.cache_size * 1024 * 1024;

		}
	}

	public static bool IsLog {
		get { return platformData.log; }
	}


	/// <summary>
	/// HP最大設定値読み取りプロパティ.
	/// </summary>
	/// <value>HP最大設定値.</value>
	public static int HpMax {
		get { return commonData.hpmax; }
	}

	/// <summary>
	/// MP最大設定値読み取りプロパティ.
	/// </summary>
	/// <value>MP最大設定値.</value>
	public static int MpMax {
		get { return commonData.mpmax; }
	}

	/// <summary>
	/// 習得値最大設定値取得プロパティ.
	/// </summary>
	/// <value>習得値最大設定値.</value>
	public static int ParamMax {
		get { return commonData.parammax; }
	}

	/// <summary>
	/// BGM音量設定値取得プロパティ.
	/// </summary>
	/// <value>BGM音量設定値.</value>
	public static float BgmVolume {
		get { return commonData.bgm_volume; }
	}

	/// <summary>
	/// SE音量設定値取得プロパティ.
	/// </summary>
	/// <value>SE音量設定値.</value>
	public static float SeVolume {
		get { return commonData.se_volume; }
	}

	/// <summary>
	/// 通知の有無取得プロパティ.
	/// </summary>
	/// <value>通知の有無.</value>
	public static bool Notification {
		get { return commonData.notification; }
	}

	/// <summary>
	/// 起床の有効時間取得プロパティ.
	/// </summary>
	/// <value>起床の有効時間.</value>
	public static int SleepHours {
		get { return commonData.sleep_hours; }
	}

	/// <summary>
	/// 就寝後の増加ポイント取得プロパティ.
	/// </summary>
	/// <value>就寝後の増加ポイント.</value>
	public static int SleepPoint {
		get { return commonData.sleep_point; }
	}

	/// <summary>
	/// アイテムの同系統格納最大数取得プロパティ.
	/// </summary>
	/// <value>アイテムの格納最大数.</value>
	public static int ItemMax {
		get { return commonData.itemmax; }
	}

	/// <summary>
	/// 課金モードか非課金モードかを取得するプロパティ
	/// </summary>
	/// <value>課金モードか非課金モードか.</value>
	public static bool IsPurchase{
		get{return platformData.purchase;}
	}

	/// <summary>
	/// ダウンロードURLを取得するプロパティ.
	/// </summary>
	/// <value>ダウンロードURL</value>
	public static string DownloadUrl{
		// The URL is plain concatenation with no separator added, so domain or download must carry
		// the slash.
		get{return platformData.domain + platformData.download;}
	}

	/// <summary>
	/// ダウンロードリストのURLを取得するプロパティ.
	/// </summary>
	/// <value>ダウンロードリストのURL</value>
	public static string DownloadList{
		// Built the same way as DownloadUrl, from the same domain with download_list appended.
		get{return platformData.domain + platformData.download_list;}
	}

	/// <summary>
	/// ダウンロード属性情報を取得するプロパティ.
	/// </summary>
	/// <value>ダウンロード属性情報</value>
	public static string DownloadAttr{
		// Read from the common settings file, unlike the download URLs, which come from the
		// platform file.
		get{ return commonData.download_attribute;}
	}
}
