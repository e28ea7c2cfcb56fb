/*
 * Per-character field settings deserialized from XML and cached in a static list. Get loads a
 * character's file on first request, stamps characterName and afterwards returns the cached
 * instance; Clear empties the cache so the next Get reloads. Animation lookups map directions,
 * "Move" plus a direction, faces or special names to the file names held in Animations and
 * Specials.
 */
using Cydetec;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlType("character")]
public class FieldCharacterData
{
	private static List<FieldCharacterData> data = new List<FieldCharacterData>();

	/// <summary>
	/// フィールドに出現するキャラクターデータを取得します。
	/// </summary>
	/// <param name="name">キャラクター名</param>
	public static FieldCharacterData Get(CharacterName name)
	{
		// None returns null without loading anything.
		if (name == CharacterName.None) return null;
		var result = data.Find (c => c.characterName == name);
		if (result == null) {
			// The resource path ends with the enum name in lower case.
			result = XmlUtils.Deserialize<FieldCharacterData> ("data/field/" + name.ToString().ToLower (), "character");
			result.characterName = name;
			data.Add (result);
		}
		return result;
	}

	/// <summary>
	/// キャッシュデータを削除します。
	/// </summary>
	public static void Clear()
	{
		data.Clear ();
	}

	public CharacterName characterName { get; set; }
	/// <summary>
	/// 表示名を取得します。
	/// </summary>
	public string DisplayName {
		get { return TextResources.GetString ("names", Name); }
	}

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("move_speed")]
	public float MoveSpeed { get; set; }

	[XmlElement("astar_range")]
	public int AstarRange { get; set; }
	[XmlElement("width")]
	public int Width { get; set; }
	[XmlElement("height")]
	public int Height { get; set; }

	[Serializable]
	public class AnimationData
	{
		public string name;
		public string file;

		public AnimationData() {}
		public AnimationData(string name, string file)
		{
			this.name = name;
			this.file = file;
		}
	}
	private AnimationData[] animations;
	[XmlElement("animation")]
	public AnimationData[] Animations {
		// Returns a shallow copy of the array; the AnimationData elements are shared.
		get { return animations.Clone () as AnimationData[]; }
		set { animations = value; }
	}

	private AnimationData[] specials;
	[XmlElement("special")]
	public AnimationData[] Specials {
		get { return specials.Clone () as AnimationData[]; }
		set { specials = value; }
	}

	[XmlElement("face_scene")]
	public string FaceScene { get; set; }

	[XmlElement("shadow")]
	public int Shadow { get; set; }

	[XmlElement("flip")]
	public bool Flip { get; set; }

	public string GetStayAnim(Direction dir)
	{
		// Stay entries are named exactly after the direction; GetMoveAnim adds the "Move" prefix.
		return GetAnimation (dir.ToString());
	}

	/// <summary>
	/// 移動時のアニメーション名を取得します。
	/// </summary>
	/// <param name="dir">方向.</param>
	public string GetMoveAnim(Direction dir)
	{
		return GetAnimation ("Move" + dir.ToString());
	}

	/// <summary>
	/// 特殊なアニメーション名を取得します。
	/// </summary>
	/// <param name="name">アニメーション名</param>
	public string GetSpecialAnim(string name)
	{
		var special = Array.Find (Specials, anim => anim.name == name);
		var result = special != null ? special.file : null;
		// A name with no special entry, or one whose file is null, throws ArgumentException.
		if (result == null) throw new ArgumentException ("指定したアニメーション定義は存在しません。\nCharacterDataシーンで登録してください。");

		return result;
	}

	/// <summary>
	/// 指定したアニメーション名を取得します。
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="name">Name.</param>
	private string GetAnimation(string name)
	{
		// With no matching name, Array.Find returns null, so reading file throws
		// NullReferenceException.
		return Array.Find (Animations, a => a.name == name).file;
	}

	/// <summary>
	/// 影を生成します。
	/// </summary>
	public Image CreateShadow()
	{
		// A Shadow of 0 or less gives no shadow; otherwise the offset steps by 64, e.g. Shadow 1
		// passes 0 and Shadow 3 passes 128.
		if (Shadow > 0) {
			return Image.CreateImage ("images/field/shadow", 0, 0, 0, 0, 64 * (Shadow - 1), 256, 64);
		}
		return null;
	}

	public string GetFaceName(Face face)
	{
		// Faces are looked up in the same Animations list by their enum name.
		return GetAnimation (face.ToString());
	}
}
