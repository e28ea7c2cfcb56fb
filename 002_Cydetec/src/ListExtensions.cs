using System.Collections.Generic;

namespace Cydetec {
	public static class ListExtensions {
		/// <summary>
		/// Removes the first element and returns it.
		/// </summary>
		public static T RemoveFirst<T>(this List<T> list) {
			T item = list[0];
			list.RemoveAt(0);
			return item;
		}

		/// <summary>
		/// Removes the last element and returns it.
		/// </summary>
		public static T RemoveLast<T>(this List<T> list) {
			T item = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			return item;
		}

		/// <summary>
		/// Pairs keys[i] with values[i]; both lists must be of the same length.
		/// </summary>
		public static Dictionary<K, V> ToDictionary<K, V>(List<K> keys, List<V> values) {
			var map = new Dictionary<K, V>();
			for (int i = 0; i < keys.Count; i++) {
				map.Add(keys[i], values[i]);
			}
			return map;
		}
	}
}
