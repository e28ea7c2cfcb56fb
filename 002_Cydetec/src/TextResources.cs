/*
 * Loads key/value string tables from text assets under strings/ and caches one dictionary per file
 * name. Each getter loads its file on first use, Reload re-reads it and Delete drops it. AddText
 * parses line by line: text after ';' is cut, 'key:value' starts an entry, and a line without ':'
 * is added to the previous key's value on a new line. GetFormat expands @file[file, key] tokens
 * through GetString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Cydetec
{
	public static class TextResources
	{
		static readonly string DirName = "strings/";
		static Dictionary<string, Dictionary<string, string>> files = new Dictionary<string, Dictionary<string, string>> ();

		static readonly Regex TextRegex = new Regex("@file[[]([\\w]+)[\\s]*,[\\s]*([\\w]+)[\\s]*[]]");

		public static string GetString(string file, string key) {
			if (!files.ContainsKey (file)) {
				Load (file);
			}
			if (files [file].ContainsKey (key)) {
				return files [file] [key];
			}
			throw new ArgumentException (string.Format ("tag not found : file = [{0}], tag = [{1}]", file, key));
		}

		public static bool Exists(string file, string key) {
			if (!files.ContainsKey (file)) {
				Load (file);
			}
			return files [file].ContainsKey (key);
		}

		public static Dictionary<string, string> GetAllPairs(string file) {
			if (!files.ContainsKey (file)) {
				Load (file);
			}

			// Returns a copy, so callers cannot change the cache.
			return new Dictionary<string, string> (files [file]);
		}

		public static void Reload(string file) {
			Load (file);
		}

		public static void Delete(string file) {
			if (files.ContainsKey (file)) {
				files.Remove (file);
				GC.Collect();
			}
		}

		public static string GetRandom(string file) {
			if (!files.ContainsKey (file)) {
				Load (file);
			}

			// Skips index keys in dictionary order and returns the next value; an empty table, or
			// an index past the last key, gives the empty string.
			var index = Cydetec.Random.GetIntAbs(files [file].Keys.Count);
			foreach (var key in files[file].Keys)
			{
				if(index <= 0)
					return files [file] [key];
				index--;
			}

			return string.Empty;
		}

		public static string GetFormat(string format) {
			if (format == null)
				return string.Empty;
			
			return TextRegex.Replace(format, m => GetString(m.Groups[1].Value, m.Groups[2].Value));
		}

		public static string GetReplaceString(string file, string key, params string[] args) {
			var text = GetString(file, key);
			// args are find/replace pairs applied in order, e.g. ("{n}", "3") turns "x{n}" into
			// "x3"; later pairs see earlier replacements.
			if (args.Length % 2 != 0) {
				throw new ArgumentException ("argument is not paired");
			}
			for (int i = 0; i < args.Length; i+=2) {
				text = text.Replace (args [i], args [i + 1]);
			}
			return text;
		}

		static void Load(string file) {
			var asset = CydetecResources.Load (DirName + file) as TextAsset;
			var items = new Dictionary<string, string> ();
			var lastKey = string.Empty;

			using (var reader = new StringReader(asset.text)) {

				string line;
				while ((line = reader.ReadLine()) != null) {
					lastKey = AddText (line, items, lastKey);
				}
			}
			// Overwrites any cached table, which is how Reload refreshes it.
			files [file] = items;
		}

		static string AddText(string line, Dictionary<string, string> texts, string lastkey) {
			// コメント削除
			var index = line.IndexOf (";");
			if (index != -1) {
				line = line.Substring (0, index);
			}

			//空行なら飛ばす
			if (string.IsNullOrEmpty (line)) {
				// A blank line keeps lastkey, so it does not end a multi-line value.
				return lastkey;
			}


			// Only the first ':' splits the line: "a:b:c" gives key "a" and value "b:c".
			index = line.IndexOf (":");

			string key, text;
			if (index != -1) {
				key = line.Substring (0, index);
				text = line.Substring (index + 1, line.Length - (index + 1));
				texts [key] = text;
				lastkey = key;
			} else {
				// Continuation lines that come before any key are dropped, and an empty value
				// takes the line without a leading newline.
				if (!string.IsNullOrEmpty (lastkey)) {
					text = texts [lastkey];
					texts [lastkey] = string.IsNullOrEmpty (text) ? line : text + "\n" + line;
				}
			}

			return lastkey;
		}
	}
}
