/*
 * Loads resources under the tests/Data root: language-specific text files, keyed text tables, XML
 * rows, materials and files in the data path. Because the language flags and the table cache are
 * static, the constructor also runs Dispose before each test.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	public class ResourceTests : System.IDisposable {
		public ResourceTests() {
			TestSetup.Start("tests/Data");
			Dispose();
		}

		// The language settings and the table cache are static: each test starts from the defaults
		// and leaves them for the next.
		public void Dispose() {
			CydetecResources.EnableLanguageCode = true;
			CydetecResources.UseManualLanguageCode = false;
			TextResources.Delete("greet");
		}

		static string Text(string path) {
			// Loads by resource path and reads the text asset's contents.
			return ((TextAsset)CydetecResources.Load(path)).text;
		}

		[Fact]
		public void LoadPrefersTheLanguageFolder() {
			CydetecResources.UseManualLanguageCode = true;
			CydetecResources.ManualLanguageCode = "Ja";
			Assert.StartsWith("hello:こんにちは", Text("strings/greet"));
			// Without that language's file the plain one is taken.
			Assert.StartsWith("<items>", Text("data/items"));
			object loaded = null;
			CydetecResources.LoadAsync("strings/greet", o => loaded = o);
			// The callback has already run when LoadAsync returns here, so the loaded text can be
			// read at once.
			Assert.StartsWith("hello:こんにちは", ((TextAsset)loaded).text);

			CydetecResources.EnableLanguageCode = false;
			// With language codes off the plain file is read, and its first line is a comment.
			Assert.StartsWith("; greetings", Text("strings/greet"));
			Assert.Null(CydetecResources.Load("strings/missing"));
		}

		[Fact]
		public void TextTablesReadKeysCommentsAndFollowingLines() {
			Assert.Equal("Hello", TextResources.GetString("greet", "hello"));
			// A line without a key continues the value above it, joined with a newline.
			Assert.Equal("roses\nare red", TextResources.GetString("greet", "poem"));
			// %N is replaced by the given name.
			Assert.Equal("Bye, Hana", TextResources.GetReplaceString("greet", "bye", "%N", "Hana"));
			// @file[table, key] is replaced by that table's value, and the rest of the text is
			// kept.
			Assert.Equal("Hello!", TextResources.GetFormat("@file[greet, hello]!"));
			Assert.Contains(TextResources.GetRandom("greet"), new[] { "Hello", "Bye, %N", "roses\nare red" });
			Assert.True(TextResources.Exists("greet", "bye"));
			// A comment line gives no key.
			Assert.False(TextResources.Exists("greet", "greetings"));
			Assert.Throws<System.ArgumentException>(() => TextResources.GetString("greet", "nothing"));

			// A deleted table is read again on its next use.
			CydetecResources.UseManualLanguageCode = true;
			CydetecResources.ManualLanguageCode = "Ja";
			// The table read in the default language is still cached, so switching the language
			// changes nothing until Delete drops it.
			Assert.Equal("Hello", TextResources.GetString("greet", "hello"));
			TextResources.Delete("greet");
			Assert.Equal("こんにちは", TextResources.GetString("greet", "hello"));
		}

		public class Item {
			[XmlAttribute("name")] public string Name;
			[XmlAttribute("price")] public int Price;
		}

		public class Items {
			[XmlElement("item")] public List<Item> List;
		}

		[Fact]
		public void XmlAndMaterialsLoadFromResources() {
			// "items" is the root element name for the Items type, and its item elements fill
			// List.
			Items items = XmlUtils.Deserialize<Items>("data/items", "items");
			Assert.Equal(new[] { "herb", "bomb" }, items.List.ConvertAll(i => i.Name));
			Assert.Equal(25, items.List[1].Price);
			// "images/icon" has its material at "images/materials/icon".
			Material material = ImageResources.GetMaterial("images/icon");
			Assert.Equal("icon", material.name);
			Assert.Equal("Unlit/UnlitAlpha", material.shader.name);
		}

		[Fact]
		public void FilesRoundTripPlainAndObfuscatedAndRejectDamage() {
			byte[] data = { 1, 2, 3, 250 };
			// Write gets a copy, so data stays the expected bytes whatever Write does with its
			// buffer.
			Assert.True(CydetecFile.Write("plain.bin", (byte[])data.Clone(), CydetecFile.Opt.None));
			byte[] read;
			Assert.True(CydetecFile.Read("plain.bin", out read));
			Assert.Equal(data, read);

			Assert.True(CydetecFile.WriteObfuscation("save.bin", "Hana"));
			string text;
			Assert.True(CydetecFile.ReadObfuscation("save.bin", out text));
			Assert.Equal("Hana", text);
			string path = Path.Combine(CydetecFile.GetDataPath(), "save.bin");
			byte[] raw = File.ReadAllBytes(path);
			// The stored bytes, read as UTF-16, do not contain the written text.
			Assert.DoesNotContain("Hana", System.Text.Encoding.Unicode.GetString(raw));

			// A changed byte fails the checksum.
			raw[raw.Length - 5] ^= 1;
			File.WriteAllBytes(path, raw);
			// Flipping one bit five bytes from the end makes the read return false.
			Assert.False(CydetecFile.ReadObfuscation("save.bin", out text));
		}
	}
}
