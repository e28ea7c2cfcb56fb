/*
 * Memoizes CydetecResources loads in a static dictionary keyed by path alone, so the extension is
 * not part of the key and a later request for the same path with another extension returns the
 * first result. LoadAsync stores nothing until its callback fires, so repeated calls before then
 * each start a load; a null entry counts as not cached.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cydetec
{
	public static class CydetecResourceCache
	{
		static Dictionary<string, System.Object> caches = new Dictionary<string, object>();

		public static void Load(string path)
		{
			Load(path, null);
		}
		public static void Load (string path, string ext)
		{
			if (!caches.ContainsKey(path)) {
				caches[path] = CydetecResources.Load (path, ext);
			}
		}

		public static void LoadAsync (string path)
		{
			LoadAsync (path, null);
		}

		public static void LoadAsync (string path, string ext)
		{
			if (caches.ContainsKey(path))
				return;
			CydetecResources.LoadAsync (path, ext, o => { caches[path] = o; });
		}

		public static void Update (string path, System.Object data)
		{
			caches[path] = data;
		}

		public static void Clear ()
		{
			caches.Clear ();
		}

		public static void Remove (string path)
		{
			caches.Remove (path);
		}

		public static bool IsCached (string path)
		{
			System.Object obj;
			if (caches.TryGetValue (path, out obj)) {
				return obj != null;
			}
			return false;
		}
	}
}
