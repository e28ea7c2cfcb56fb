/*
 * Finds an asset by path in Unity's Resources folder, in the project's Assets folder (editor only)
 * and in asset bundles downloaded into a static dictionary keyed by URL, trying a
 * language-prefixed path before the plain one at each step. A lazily created component on a
 * persistent GameObject runs the download and async-load coroutines, since the public API is
 * static. The synchronous Load checks Resources, then the editor Assets folder, then the
 * downloaded bundles. LoadAsync checks the editor Assets folder, then the bundles, then Resources.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

namespace Cydetec
{
	/// <summary>
	/// リソースを取得(キャッシュにあるならキャッシュからbundleを取得).
	/// </summary>
	public class CydetecResources : MonoBehaviour
	{
		/// <summary>
		/// Keyed by download URL. Entries are added only by a successful download, which replaces
		/// the bundle held for the same URL, and removed only by the UnloadAssetsBundle methods.
		/// </summary>
		private static Dictionary<string, AssetBundle> bundles;
		/// <summary>
		/// Created on the first read of Instance; its only role is to host the coroutines started
		/// by the static methods.
		/// </summary>
		private static CydetecResources instance;
		
		/// <summary>
		/// Loadメソッドに渡すパスに言語コードをつの先頭に自動設定します.
		/// </summary>
		public static bool EnableLanguageCode { get; set; }
		
		/// <summary>
		/// システム取得の言語コードではなく、ManualLanguageCodeに設定しているコードで決められます.
		/// </summary>
		public static bool UseManualLanguageCode { get; set; }
		
		/// <summary>
		/// 使用するコードを強制設定(gamedata内に保存したコードを設定してください).
		/// </summary>
		public static string ManualLanguageCode { get; set; }
		
		private static CydetecResources Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new GameObject("CydetecResources").AddComponent<CydetecResources>();
					// Keeps the coroutine host alive across scene loads, so a download or async
					// load started in one scene still finishes after a scene change.
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}
		
		static CydetecResources()
		{
			bundles = new Dictionary<string, AssetBundle>();
			// On by default, so every lookup first tries the language-prefixed path built by
			// CreateLanguagePath.
			EnableLanguageCode = true;
		}
		
		/// <summary>
		/// アセットバンドル(AssetBundle)を指定したurlからダウンロード、またはキャッシュから読み込んで取得します.
		/// </summary>
		/// <param name="url">WWWで利用するためのファイルパスやURL等.</param>
		/// <param name="version">取得するファイルのバージョン、この値を変更すると再度取得しなおします.</param>
		/// <param name="onFinish">完了時、エラーがあった場合:ダウンロードしたアセットバンドルがnullの場合はエラーメッセージを返します .</param>
		/// <param name="onProgress">ダウンロードの進捗状況を参照します.</param>
		public static void DownloadAssetBundle(
			string url,
			int version,
			Action<string> onFinish,
			Action<float> onProgress)
		{
			Instance.StartCoroutine(DownloadAssetBundleCoroutine(url, version, onFinish, onProgress));
		}
		
		private static IEnumerator DownloadAssetBundleCoroutine(
			string url,
			int version,
			Action<string> onFinish,
			Action<float> onProgress)
		{
			// LoadFromCacheOrDownload is only started once Unity reports that the cache system is
			// ready, checked once per frame.
			while(!Caching.ready)
			{
				yield return 0;
			}
			// A URL and version pair that is already cached is read from disk. A new version
			// number makes it download again.
			using(var req = WWW.LoadFromCacheOrDownload(url, version))
			{
				// Polls every 0.1 seconds until the request is done or reports an error. A value
				// near 1 may never reach onProgress, because the loop ends as soon as the request
				// finishes.
				while(!req.isDone && string.IsNullOrEmpty(req.error))
				{
					if(onProgress != null)
					{
						onProgress(req.progress);
					}
					yield return new WaitForSeconds(0.1f);
				}
				// On failure onFinish receives the error text. On success it receives null.
				if(!string.IsNullOrEmpty(req.error))
				{
					if(req.assetBundle != null)
					{
						req.assetBundle.Unload(true);
					}
					onFinish(req.error);
				}
				else if(req.assetBundle == null)
				{
					onFinish("AssetBundle is null[" + url + "]");
				}
				else
				{
					// A bundle still held for this URL is unloaded and replaced.
					UnloadAssetsBundle(url);
					// WWWから取得したAssetBundleを辞書にキャッシュ
					bundles.Add(url, req.assetBundle);
					onFinish(null);
				}
			}
			
			// 使わなくなったリソースの解放要求
			System.GC.Collect();
		}

		/// <summary>
		/// CydetecResourcesからResourcesフォルダと保存されているアセットバンドルを探索し取得します.
		/// </summary>
		/// <param name="path">Resourcesフォルダからのパスを指定、拡張子は省略してください.</param>
		/// <returns>ファイル.</returns>
		public static object Load(string path)
		{
			return Load(path, null);
		}
		
		/// <summary>
		/// CydetecResourcesからResourcesフォルダと保存されているアセットバンドルを探索し取得します.
		/// </summary>
		/// <param name="path">Resourcesフォルダからのパスを指定、拡張子は省略してください.</param>
		/// <param name="ext">拡張子(ピリオド有り).</param>
		/// <returns>ファイル.</returns>
		public static object Load(string path, string ext)
		{
			// Each stage returns the first non-null result. If every stage misses, it logs the
			// path and returns null.
			var asset = CreateLanguagePath(path);
			object data = Resources.Load(asset);
			if(data == null)
			{
				data = Resources.Load(path);
			}
			if(data != null)
			{
				return data;
			}
			data = LoadAssets(path, ext);
			if(data != null)
			{
				return data;
			}
			data = LoadDownloads(path);
			if(data != null)
			{
				return data;
			}
			Debug.LogError("file not found[" + path + "]");
			return null;
		}

		/// <summary>
		/// ダウンロード保存されたアセットバンドルのみ探索し取得します.
		/// </summary>
		/// <param name="path">アセットバンドル内の構成と同じようにパスを指定してください.</param>
		/// <returns>ファイル.</returns>
		public static object LoadDownloads(string path)
		{
			// ダウンロードしたアセットバンドルがないなら何もしない
			if(bundles.Count == 0)
			{
				return null;
			}
			var asset = CreateLanguagePath(path);
			object data = null;
			// When several bundles hold the same name, the result depends on the dictionary's
			// enumeration order. Within each bundle the language-prefixed name is tried before the
			// plain one.
			foreach(var bundle in bundles.Values)
			{
				data = bundle.Load(asset);
				if(data == null)
				{
					data = bundle.Load(path);
				}
				if(data != null)
				{
					break;
				}
			}
			return data;
		}

		/// <summary>
		/// 非同期にファイルを読み込み取得します、コルーチンを利用します.
		/// </summary>
		/// <param name="path">path</param>
		/// <param name="completed">読み込み完了時に実行されるコールバックアクション.</param>
		public static void LoadAsync(string path, Action<object> completed)
		{
			LoadAsync(path, string.Empty, completed);
		}
		
		/// <summary>
		/// 非同期にファイルを読み込み取得します、コルーチンを利用します.
		/// </summary>
		/// <param name="path">path</param>
		/// <param name="ext">拡張子(ピリオド有り).</param>
		/// <param name="completed">読み込み完了時に実行されるコールバックアクション.</param>
		public static void LoadAsync(string path, string ext, Action<object> completed)
		{
			// The completion callback can run synchronously before this method returns (editor
			// asset or Resources hit) or later from a coroutine (bundle hit). The Resources
			// fallback can pass null to it.
			var resourceObj = LoadAssets(path, ext);
			if(resourceObj != null)
			{
				completed(resourceObj);
				return;
			}
			// A false result means no downloaded bundle contains either name, so nothing
			// asynchronous was started.
			if(LoadAssetBundleAsync(path, completed) == false)
			{
				var asset = CreateLanguagePath(path);
				resourceObj = Resources.Load(asset);
				if(resourceObj == null)
				{
					resourceObj = Resources.Load(path);
				}
				completed(resourceObj);
			}
		}

		/// <summary>
		/// Unloads the assets bundle.
		/// </summary>
		public static void UnloadAssetsBundle()
		{
			foreach(var bundle in bundles.Values)
			{
				// Unload(false) frees the bundle data but keeps objects already loaded from it
				// alive.
				bundle.Unload(false);
			}
			bundles.Clear();
		}
		
		/// <summary>
		/// Unloads the assets bundle.
		/// </summary>
		/// <param name="url">URL.</param>
		public static void UnloadAssetsBundle(string url)
		{
			if(bundles.ContainsKey(url))
			{
				bundles[url].Unload(false);
				bundles.Remove(url);
			}
		}

		/// <summary>
		/// すべてのアセットバンドルキャッシュをクリアします.
		/// </summary>
		public static void ClearAllAssetsBundleCache()
		{
			// Only clears Unity's on-disk bundle cache. Bundles already held in the dictionary
			// stay loaded.
			Caching.CleanCache();
		}

		/// <summary>
		/// 指定したアセットバンドルのキャッシュが存在するかどうかを取得します.
		/// </summary>
		/// <returns><c>true</c>, if assets bundle cache was existed, <c>false</c> otherwise.</returns>
		/// <param name="url">URL.</param>
		/// <param name="version">Version.</param>
		public static bool ExistAssetsBundleCache(string url, int version)
		{
			return Caching.IsVersionCached(url, version);
		}
		
		/// <summary>
		/// 読み込んだリソースを開放するメソッド(シーンで呼び出してください).
		/// </summary>
		public static void Unload()
		{
			// 使わなくなったリソースの開放
			Resources.UnloadUnusedAssets();
			// 使わなくなったリソースの解放要求
			System.GC.Collect();
		}
		
		private static object LoadAssets(string path, string ext)
		{
			// overwrite for android Debug.
			if(Application.isEditor)
			{
				var asset = CreateLanguagePath(path);
				// For example, path "bgm/title" with ext ".mp3" and language "Ja" tries
				// "Assets/bgm/Ja/title.mp3" first and then "Assets/bgm/title.mp3".
				object data = Resources.LoadAssetAtPath("Assets/" + asset + ext, typeof(object));
				if(data == null)
				{
					data = Resources.LoadAssetAtPath("Assets/" + path + ext, typeof(object));
				}
				return data;
			}
			return null;
		}
		
		private static bool LoadAssetBundleAsync(string path, Action<object> completed)
		{
			var asset = CreateLanguagePath(path);
			foreach(var bundle in bundles.Values)
			{
				// A plain-name match in an earlier bundle is used before a language-prefixed match
				// in a later bundle.
				if(bundle.Contains(asset))
				{
					Instance.StartCoroutine(Instance.LoadAsync(bundle, asset, completed));
					return true;
				}
				else if(bundle.Contains(path))
				{
					Instance.StartCoroutine(Instance.LoadAsync(bundle, path, completed));
					return true;
				}
			}
			return false;
		}
		
		private IEnumerator LoadAsync(AssetBundle bundle, string path, Action<object> completed)
		{
			// The request is checked once per frame, and its asset is passed to the callback when
			// it is done.
			var request = bundle.LoadAsync(path, typeof(object));
			while(!request.isDone)
			{
				yield return 0;
			}
			completed(request.asset);
		}
		
		private static string CreateLanguagePath(string path)
		{
			if(!EnableLanguageCode)
			{
				return path;
			}
			// The automatic code is the first two characters of the SystemLanguage enum name, so
			// Japanese gives "Ja" and English gives "En". A manual code is used unchanged.
			var lang = UseManualLanguageCode ? ManualLanguageCode : Application.systemLanguage.ToString().Substring(0, 2);
			
			var indexFlag = path.IndexOf("/");
			if(indexFlag != -1)
			{
				// パスの最初の階層
				var dir = path.Substring(0, indexFlag) + "/";
				// パスの最初の階層を引いた残りのパス
				var file = path.Substring(indexFlag + 1, path.Length - (indexFlag + 1));
				// The language folder goes after the first folder only. For example,
				// "sound/bgm/title" with "Ja" becomes "sound/Ja/bgm/title", and "title" with no
				// folder becomes "Ja/title".
				return dir + lang + "/" + file;
			}
			// フォルダ構造では無いならifは回さない
			return lang + "/" + path;
		}
	}
}
