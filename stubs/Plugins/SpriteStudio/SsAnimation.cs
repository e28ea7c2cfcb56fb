// Stands in for SpriteStudio's SsAnimation: an animation asset (.asset through Resources) with its length, frame rate, bounds and parts.
using System.Collections.Generic;
using UnityEngine;

public class SsAnimation : ScriptableObject
{
	/// <summary>Frames per second.</summary>
	public int FPS = 30;
	/// <summary>Length of one play, in frames.</summary>
	public int FrameCount;
	/// <summary>Bounds in the sprite's own coordinates: the rect (Left, Top, Width, Height).</summary>
	public float Left;
	public float Top;
	public float Width;
	public float Height;
	/// <summary>The parts; the index is the part's number.</summary>
	public List<SsPartRes> Parts = new List<SsPartRes>();

	Dictionary<string, Material> materials = new Dictionary<string, Material>();

	/// <summary>The material shared by every part drawn with this image, made on first use.</summary>
	internal Material GetMaterial(string image)
	{
		Material mat;
		if (!materials.TryGetValue(image, out mat)) {
			mat = new Material(Shader.Find("Unlit/Transparent")) { name = image, mainTexture = Resources.Load(image) as Texture };
			materials[image] = mat;
		}
		return mat;
	}
}

/// <summary>A part as the animation holds it.</summary>
public class SsPartRes
{
	public string Name;
	/// <summary>Texture path; none for a part without image (and so without material).</summary>
	public string Image;
	/// <summary>User-data keys of the part, each at its frame.</summary>
	public List<SsUserDataKeyValue> Keys = new List<SsUserDataKeyValue>();
}
