// Stands in for Unity 4's engine API: Resources, TextAsset, AssetBundle, WWW and Caching, loading from folders, zips and the network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text { get { return AssetLoader.Decode(data); } }
		public byte[] bytes { get { return data; } }
	}

	public sealed class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return AssetLoader.FromFolder(path, systemTypeInstance); }
		// An editor API: a player always gets null.
		public static Object LoadAssetAtPath(string assetPath, Type type) { return null; }
		/// <summary>
		/// Frees nothing and is done at once, where Unity unloads the assets nothing references;
		/// here every loaded asset stays in AssetLoader's cache.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	// Turns a file (from the Resources folder or an asset bundle) into the object Resources.Load returns.
	internal static class AssetLoader
	{
		static readonly string[] TextExt = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Reset() { cache.Clear(); }

		/// <summary>
		/// Only these extensions map to an asset type, so a file such as a .prefab or .jpg is
		/// skipped and Resources.Load gives null for it, where Unity would load it.
		/// </summary>
		static Type Kind(string ext)
		{
			if (TextExt.Contains(ext)) return typeof(TextAsset);
			switch (ext)
			{
				case ".mat": return typeof(Material);
				case ".png": return typeof(Texture2D);
				case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
				case ".asset": return typeof(ScriptableObject);
			}
			return null;
		}
		static bool Wanted(Type kind, Type type)
		{
			return kind != null && (type == null || type == typeof(object) || type.IsAssignableFrom(kind) || kind.IsAssignableFrom(type));
		}

		internal static Object FromFolder(string path, Type type)
		{
			if (StandIn.ResourcesFolder == null || string.IsNullOrEmpty(path)) return null;
			var parts = path.Replace('\\', '/').Split('/');
			var dir = StandIn.ResourcesFolder;
			for (int i = 0; i < parts.Length - 1 && dir != null; i++) dir = Entry(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
			if (dir == null || !Directory.Exists(dir)) return null;
			var last = parts[parts.Length - 1];
			foreach (var file in Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal))
			{
				var ext = Path.GetExtension(file).ToLowerInvariant();
				if (!Wanted(Kind(ext), type)) continue;
				Object o;
				if (!cache.TryGetValue(file, out o) || o == null)
				{
					var f = file;
					o = Create(Path.GetFileNameWithoutExtension(file), ext, () => File.ReadAllBytes(f));
					if (o != null) cache[file] = o;
				}
				if (o != null && (type == null || type.IsInstanceOfType(o))) return o;
			}
			return null;
		}
		static string Entry(string[] entries, string name)
		{
			return entries.FirstOrDefault(e => Path.GetFileName(e) == name)
				?? entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase));
		}

		internal static Object Create(string name, string ext, Func<byte[]> read)
		{
			var kind = Kind(ext);
			Object o;
			if (kind == typeof(TextAsset)) o = new TextAsset { data = read() };
			else if (kind == typeof(Texture2D))
			{
				var t = new Texture2D(0, 0, TextureFormat.RGBA32, false, false);
				t.LoadImage(read());
				o = t;
			}
			else if (kind == typeof(AudioClip)) o = new AudioClip { seconds = ext == ".wav" ? WavLength(read()) : 0f };
			else if (kind == typeof(Material))
			{
				var m = new Material(Shader.Find("Diffuse"));
				Apply(m, Lines(read()));
				o = m;
			}
			else if (kind == typeof(ScriptableObject))
			{
				// Unlike Unity's serialized asset, the text's first non-blank line names a
				// ScriptableObject type and the lines after it set its members; a name that
				// matches no type gives null with an error.
				var lines = Lines(read());
				var head = lines.FirstOrDefault(l => l.Trim().Length > 0);
				var t = head == null ? null : Engine.FindType(head.Trim().TrimEnd(':').Trim(), typeof(ScriptableObject));
				if (t == null)
				{
					Debug.LogError("The asset '" + name + "' names no known ScriptableObject type");
					return null;
				}
				o = ScriptableObject.CreateInstance(t);
				Apply(o, lines.SkipWhile(l => l != head).Skip(1));
			}
			else return null;
			o.name = name;
			return o;
		}

		/// <summary>
		/// Only .wav files get a length here: the data chunk size divided by the fmt byte rate, so
		/// a 88200-byte data chunk at 44100 bytes a second gives 2 seconds; an .mp3 or .ogg clip
		/// keeps 0 seconds, unlike Unity's, which knows its length.
		/// </summary>
		static float WavLength(byte[] d)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= d.Length;)
			{
				string id = Encoding.ASCII.GetString(d, i, 4);
				int size = BitConverter.ToInt32(d, i + 4);
				if (id == "fmt " && i + 16 <= d.Length) byteRate = BitConverter.ToInt32(d, i + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				i += 8 + size + (size & 1);
			}
			return 0f;
		}

		internal static string Decode(byte[] data)
		{
			using (var r = new StreamReader(new MemoryStream(data), new UTF8Encoding(false), true)) return r.ReadToEnd();
		}
		static string[] Lines(byte[] data) { return Decode(data).Replace("\r", "").Split('\n'); }

		// "  member: value" lines set public fields or properties.
		static void Apply(object target, IEnumerable<string> lines)
		{
			foreach (var line in lines)
			{
				int i = line.IndexOf(':');
				if (i < 0) continue;
				var value = line.Substring(i + 1).Trim();
				if (value.Length > 0) Set(target, line.Substring(0, i).Trim(), value);
			}
		}
		static void Set(object target, string member, string value)
		{
			var t = target.GetType();
			var f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public);
			var p = f == null ? t.GetProperty(member, BindingFlags.Instance | BindingFlags.Public) : null;
			if (f != null) f.SetValue(target, Convert(value, f.FieldType));
			else if (p != null && p.CanWrite) p.SetValue(target, Convert(value, p.PropertyType));
			else Debug.LogWarning("The asset member '" + member + "' is not on " + t.Name);
		}
		static object Convert(string s, Type t)
		{
			if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (t.IsPrimitive) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			if (t == typeof(Shader)) return Shader.Find(s);
			if (typeof(Object).IsAssignableFrom(t)) return s == "null" ? null : Resources.Load(s, t);
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
			{
				var n = Items(s).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).Concat(new[] { 0f, 0f, 0f, 1f }).ToArray();
				if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
				return new Color(n[0], n[1], n[2], Items(s).Count > 3 ? n[3] : 1f);
			}
			if (t.IsArray)
			{
				var items = Items(s);
				var a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], t.GetElementType()), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in Items(s)) list.Add(Convert(item, t.GetGenericArguments()[0]));
				return list;
			}
			// a serializable class: "{member: value, ...}"
			var o = Activator.CreateInstance(t, true);
			Apply(o, Items(s));
			return o;
		}
		// The items of "[a, b]" or "{a, b}", split at the top-level commas.
		static List<string> Items(string s)
		{
			var list = new List<string>();
			if (s.Length >= 2 && (s[0] == '[' || s[0] == '{')) s = s.Substring(1, s.Length - 2);
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i <= s.Length; i++)
			{
				if (i == s.Length || (s[i] == ',' && depth == 0 && !quoted))
				{
					var item = s.Substring(start, i - start).Trim();
					if (item.Length > 0) list.Add(item);
					start = i + 1;
				}
				else if (s[i] == '"') quoted = !quoted;
				else if (!quoted && (s[i] == '[' || s[i] == '{')) depth++;
				else if (!quoted && (s[i] == ']' || s[i] == '}')) depth--;
			}
			return list;
		}
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object loaded;
		public Object asset { get { return loaded; } }
	}

	// A zip of files laid out like a Resources folder.
	public sealed class AssetBundle : Object
	{
		Dictionary<string, List<KeyValuePair<string, byte[]>>> entries = new Dictionary<string, List<KeyValuePair<string, byte[]>>>();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		AssetBundle() { }

		internal static AssetBundle Open(byte[] data, string url)
		{
			try
			{
				var b = new AssetBundle { name = url };
				using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (var e in zip.Entries.Where(x => !x.FullName.EndsWith("/")))
					{
						var path = e.FullName.Replace('\\', '/');
						var ext = Path.GetExtension(path);
						var key = path.Substring(0, path.Length - ext.Length).ToLowerInvariant();
						var ms = new MemoryStream();
						using (var s = e.Open()) s.CopyTo(ms);
						List<KeyValuePair<string, byte[]>> list;
						if (!b.entries.TryGetValue(key, out list)) b.entries[key] = list = new List<KeyValuePair<string, byte[]>>();
						list.Add(new KeyValuePair<string, byte[]>(ext.ToLowerInvariant(), ms.ToArray()));
					}
				return b;
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The AssetBundle '" + url + "' can't be loaded because it was not built with the right version or build target.");
				return null;
			}
		}

		public bool Contains(string name) { return entries != null && entries.ContainsKey(name.ToLowerInvariant()); }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			List<KeyValuePair<string, byte[]>> list;
			if (entries == null || !entries.TryGetValue(name.ToLowerInvariant(), out list)) return null;
			var file = name.Replace('\\', '/');
			file = file.Substring(file.LastIndexOf('/') + 1);
			foreach (var e in list)
			{
				var key = name.ToLowerInvariant() + e.Key;
				Object o;
				if (!loaded.TryGetValue(key, out o) || o == null)
				{
					var bytes = e.Value;
					o = AssetLoader.Create(file, e.Key, () => bytes);
					if (o != null) loaded[key] = o;
				}
				if (o != null && (type == null || type.IsInstanceOfType(o))) return o;
			}
			return null;
		}
		/// <summary>
		/// The asset is loaded before the request is returned, and the request is already done;
		/// Unity's request may finish only in a later frame.
		/// </summary>
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { loaded = Load(name, type), done = true }; }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (var o in loaded.Values) DestroyImmediate(o);
			loaded.Clear();
			entries = null;
			destroyed = true;
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly string address;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		volatile float fraction;
		byte[] data;
		string failure;
		AssetBundle bundle;
		bool bundleOpened;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		WWW(string url, byte[] postData, string cacheFile)
		{
			address = url;
			Task.Run(() => Fetch(postData, cacheFile));
		}

		async Task Fetch(byte[] post, string cacheFile)
		{
			try
			{
				if (cacheFile != null && File.Exists(cacheFile)) data = File.ReadAllBytes(cacheFile);
				else if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) data = File.ReadAllBytes(new Uri(address).LocalPath);
				else
				{
					var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, address);
					if (post != null)
					{
						req.Content = new ByteArrayContent(post);
						req.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					using (var resp = await http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
					{
						long? length = resp.Content.Headers.ContentLength;
						var ms = new MemoryStream();
						using (var s = await resp.Content.ReadAsStreamAsync(cancel.Token))
						{
							var buf = new byte[16384];
							int n;
							while ((n = await s.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0)
							{
								ms.Write(buf, 0, n);
								if (length > 0) fraction = Math.Min(0.99f, (float)ms.Length / length.Value);
							}
						}
						data = ms.ToArray();
						if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
				if (cacheFile != null && failure == null && !File.Exists(cacheFile))
				{
					if (data.Length < 2 || data[0] != 'P' || data[1] != 'K')
						failure = "The AssetBundle '" + address + "' can't be loaded because it was not built with the right version or build target.";
					else
					{
						Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
						File.WriteAllBytes(cacheFile, data);
					}
				}
			}
			catch (Exception e)
			{
				failure = e is OperationCanceledException ? "aborted" : e.Message;
			}
			finally
			{
				done = true;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, null, Caching.FileOf(url, version)); }

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : fraction; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return AssetLoader.Decode(bytes); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (!done || data == null) return null;
				if (!bundleOpened)
				{
					bundleOpened = true;
					bundle = AssetBundle.Open(data, address);
				}
				return bundle;
			}
		}
		public void Dispose()
		{
			cancel.Cancel();
			data = null;
		}
	}

	// The downloaded bundles of WWW.LoadFromCacheOrDownload, kept under DataFolder/bundles by url and version.
	public sealed class Caching
	{
		public static bool enabled { get { return true; } }
		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, int version) { return File.Exists(FileOf(url, version)); }
		/// <summary>
		/// Always returns true and deletes every cached bundle, even one a WWW is reading, where
		/// Unity's returns false while cached files are in use.
		/// </summary>
		public static bool CleanCache()
		{
			var dir = Path.Combine(StandIn.DataFolder, "bundles");
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
			return true;
		}
		internal static string FileOf(string url, int version)
		{
			var hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
			return Path.Combine(StandIn.DataFolder, "bundles", hash, version.ToString(CultureInfo.InvariantCulture));
		}
	}
}
