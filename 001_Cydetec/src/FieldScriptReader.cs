/*
 * Saves and restores a FieldScript's state as one length-prefixed block. The block holds an Int32
 * byte count, then the script's own Write data, then one record per instance field of the script's
 * type. Each record holds the field name, the type name and, for int, bool, float, FieldCharacter
 * or List<FieldCharacter>, a value. Characters are stored as their index in the field's
 * LayerPanel. Reading matches records to fields by name, so fields can differ between the saving
 * and the loading script.
 */
using Cydetec;
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class FieldScriptReader {
	//--------------------------------------------------------------
	//プロパティ
	//--------------------------------------------------------------

	/// <summary>
	/// バイナリリーダー
	/// </summary>
	private BinaryReader BaseReader { get; set; }

	//--------------------------------------------------------------
	//パブリックメソッド
	//--------------------------------------------------------------

	public FieldScriptReader(BinaryReader reader) {
		this.BaseReader = reader;
	}

	/// <summary>
	/// スクリプトからデータを読み取る
	/// </summary>
	public void Read(FieldScript script) {
		FieldInfo[] fields = script.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		// A length of zero means an empty block, and the script is left unchanged.
		int length = this.BaseReader.ReadInt32();
		if (length == 0) {
			return;
		}
		byte[] bytes = new byte[length];
		// The whole block is taken from the outer reader before parsing, so the outer stream ends
		// up right after it and is ready for FieldEncount.Read.
		this.BaseReader.Read(bytes, 0, bytes.Length);
		using (MemoryStream ms = new MemoryStream(bytes)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				script.Read(br);
				while (ms.Position < ms.Length) {
					string name = br.ReadString();
					Type type = Type.GetType(br.ReadString());
					object val = null;
					if (type == typeof(int)) {
						val = br.ReadInt32();
					} else if (type == typeof(bool)) {
						val = br.ReadBoolean();
					} else if (type == typeof(float)) {
						val = br.ReadSingle();
					} else if (type == typeof(FieldCharacter)) {
						// A stored index of -1, meaning the character was not in the panel at save
						// time, reads back as null. The indexes hold only because InitField
						// re-adds characters in their saved order before this runs.
						val = script.Field.LayerPanel.GetCharacter(br.ReadInt32());
					} else if (type == typeof(List<FieldCharacter>)) {
						List<FieldCharacter> characters = new List<FieldCharacter>();
						int count = br.ReadInt32();
						for (int i = 0; i < count; i++) {
							characters.Add(script.Field.LayerPanel.GetCharacter(br.ReadInt32()));
						}
						val = characters;
					} else {
						continue;
					}
					// Records naming a field that no longer exists are skipped, as are records of
					// other types, which carry no value; those fields keep their current value.
					FieldInfo info = Array.Find(fields, f => f.Name == name);
					if (info != null) {
						info.SetValue(script, val);
					}
				}
			}
		}
	}
}

public class FieldScriptWriter {
	//--------------------------------------------------------------
	//プロパティ
	//--------------------------------------------------------------

	/// <summary>
	/// バイナリライター
	/// </summary>
	private BinaryWriter BaseWriter { get; set; }

	//--------------------------------------------------------------
	//パブリックメソッド
	//--------------------------------------------------------------

	public FieldScriptWriter(BinaryWriter writer) {
		this.BaseWriter = writer;
	}

	/// <summary>
	/// スクリプトからデータを書き出す
	/// </summary>
	public void Write(FieldScript script) {
		// Every instance field gets a record. Fields of unsupported types get only their name and
		// type, and the reader skips those records.
		FieldInfo[] fields = script.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		// The block is built in a separate stream so that its byte count is known and can be
		// written before it.
		using (MemoryStream ms = new MemoryStream()) {
			using (BinaryWriter bw = new BinaryWriter(ms)) {
				script.Write(bw);
				foreach (FieldInfo field in fields) {
					bw.Write(field.Name);
					bw.Write(field.FieldType.ToString());
					if (field.FieldType == typeof(int)) {
						bw.Write((int)field.GetValue(script));
					} else if (field.FieldType == typeof(bool)) {
						bw.Write((bool)field.GetValue(script));
					} else if (field.FieldType == typeof(float)) {
						bw.Write((float)field.GetValue(script));
					} else if (field.FieldType == typeof(FieldCharacter)) {
						object character =field.GetValue(script);
						// A null field, or a character that is not in the panel, is written as
						// index -1.
						int index = script.Field.LayerPanel.IndexOf(character as FieldCharacter);
						bw.Write(index);
					} else if (field.FieldType == typeof(List<FieldCharacter>)) {
						List<FieldCharacter> characters = field.GetValue(script) as List<FieldCharacter>;
						bw.Write(characters.Count);
						foreach (FieldCharacter character in characters) {
							int index = script.Field.LayerPanel.IndexOf(character);
							bw.Write(index);
						}
					}
				}
				byte[] bytes = ms.ToArray();
				this.BaseWriter.Write(bytes.Length);
				this.BaseWriter.Write(bytes);
			}
		}
	}
}
