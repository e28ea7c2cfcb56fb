// Stands in for Unity 4's engine API: Application, SystemInfo, Time, Input, Screen, PlayerPrefs and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
		Vietnamese, Unknown, Hungarian = Hugarian
	}

	public sealed class Application
	{
		internal static bool quitCalled;
		internal static readonly List<string> openedURLs = new List<string>();

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		// The game ships its Android settings.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return Folder("data"); } }
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		static string Folder(string name)
		{
			var path = Path.Combine(StandIn.DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}
		// The language of this machine's user interface culture.
		public static SystemLanguage systemLanguage
		{
			get
			{
				var c = CultureInfo.CurrentUICulture;
				while (!c.IsNeutralCulture && c.Parent != c && !c.Parent.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
				SystemLanguage lang;
				return Enum.TryParse(c.EnglishName, out lang) ? lang : SystemLanguage.Unknown;
			}
		}
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always false here, where Unity answers for the license in use.
		/// </summary>
		public static bool HasProLicense() { return false; }
		/// <summary>
		/// Always false, where Unity reports true while a level is loading.
		/// </summary>
		public static bool isLoadingLevel { get { return false; } }

		/// <summary>
		/// Unlike Unity's player, the process is not closed: OnApplicationQuit is sent, the prefs
		/// are saved and quitCalled is set, and the caller keeps running.
		/// </summary>
		public static void Quit()
		{
			Engine.SendAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
			quitCalled = true;
		}
		/// <summary>
		/// Nothing is opened, unlike Unity: the URL is only logged and kept in openedURLs.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			openedURLs.Add(url);
		}

		// No scene is built into the stand-in, so a level is never found, as one missing from the build settings.
		public static void LoadLevelAdditive(string name) { NotInBuild(name); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			NotInBuild(levelName);
			return new AsyncOperation();
		}
		static void NotInBuild(string name)
		{
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void Restart()
		{
			quitCalled = false;
			openedURLs.Clear();
			targetFrameRate = -1;
		}
	}

	public sealed class SystemInfo
	{
		/// <summary>
		/// The machine name, not a device model as on a phone.
		/// </summary>
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		/// <summary>
		/// Stays the same for one machine and user account, as the MD5 hex of their names.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
		}
	}

	public sealed class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.delta; } }
		/// <summary>
		/// Not smoothed, unlike Unity's: it always equals deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return Engine.delta; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static int frameCount { get { return Engine.frame; } }
		public static float timeScale { get; set; } = 1f;
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;
		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	// Fed by StandIn.Touch and StandIn.Key; each frame takes the next state of every finger.
	public sealed class Input
	{
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly Dictionary<int, Touch> down = new Dictionary<int, Touch>();
		static readonly SortedDictionary<int, Queue<KeyValuePair<Vector2, bool>>> pending = new SortedDictionary<int, Queue<KeyValuePair<Vector2, bool>>>();
		static readonly List<KeyCode> queuedKeys = new List<KeyCode>(), keysDown = new List<KeyCode>();
		static Vector3 mouse;
		static bool mouseHeld, mouseDown, mouseUp;

		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 exists, and it follows finger 0 of the queued touches rather than a real
		/// mouse; every other button gives false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void Queue(int fingerId, Vector2 position, bool isDown)
		{
			Queue<KeyValuePair<Vector2, bool>> q;
			if (!pending.TryGetValue(fingerId, out q)) pending[fingerId] = q = new Queue<KeyValuePair<Vector2, bool>>();
			q.Enqueue(new KeyValuePair<Vector2, bool>(position, isDown));
		}
		internal static void QueueKey(KeyCode key) { queuedKeys.Add(key); }

		internal static void NextFrame()
		{
			touchList.Clear();
			mouseDown = mouseUp = false;
			foreach (var id in down.Keys.Union(pending.Keys).OrderBy(i => i).ToArray())
			{
				Touch last;
				bool was = down.TryGetValue(id, out last);
				Queue<KeyValuePair<Vector2, bool>> q;
				var next = pending.TryGetValue(id, out q) && q.Count > 0 ? q.Dequeue() : new KeyValuePair<Vector2, bool>(last.m_Position, true);
				if (q != null && q.Count == 0) pending.Remove(id);
				if (!was && !next.Value) continue;
				var t = new Touch { m_FingerId = id, m_Position = next.Key };
				t.m_Phase = !was ? TouchPhase.Began : !next.Value ? TouchPhase.Ended : next.Key == last.m_Position ? TouchPhase.Stationary : TouchPhase.Moved;
				if (next.Value) down[id] = t; else down.Remove(id);
				touchList.Add(t);
				if (id != 0) continue;
				mouse = next.Key;
				if (t.m_Phase == TouchPhase.Began) mouseHeld = mouseDown = true;
				if (t.m_Phase == TouchPhase.Ended) { mouseHeld = false; mouseUp = true; }
			}
			keysDown.Clear();
			keysDown.AddRange(queuedKeys);
			queuedKeys.Clear();
		}

		internal static void Reset()
		{
			touchList.Clear();
			down.Clear();
			pending.Clear();
			queuedKeys.Clear();
			keysDown.Clear();
			mouse = Vector3.zero;
			mouseHeld = mouseDown = mouseUp = false;
		}
	}

	public sealed class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;
		/// <summary>
		/// The size is stored as given and fullscreen is ignored.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	// Kept in DataFolder/PlayerPrefs.txt, one "type<TAB>key<TAB>value" line each.
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		static Dictionary<string, object> Prefs
		{
			get
			{
				var file = FileName;
				if (prefs != null && loadedFrom == file) return prefs;
				prefs = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file))
					{
						var p = line.Split('\t');
						if (p.Length < 3) continue;
						var v = Unescape(p[2]);
						prefs[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return prefs;
			}
		}
		static string FileName { get { return Path.Combine(StandIn.DataFolder, "PlayerPrefs.txt"); } }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				var c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
			}
			return sb.ToString();
		}

		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		public static void Save()
		{
			if (prefs == null) return;
			Directory.CreateDirectory(StandIn.DataFolder);
			File.WriteAllLines(FileName, prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t"
				+ Escape(p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}
	}

	// One line each on Console.Out.
	public sealed class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Error: ", exception); }
		static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
	}
}
