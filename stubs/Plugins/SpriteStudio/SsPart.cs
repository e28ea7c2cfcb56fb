// Stands in for SpriteStudio's SsPart: one part of a playing sprite, with its name, material and user-data keys.
using UnityEngine;

public class SsPart
{
	public delegate void UserDataKeyCallback(SsPart part, object value);

	/// <summary>Raised when the animation reaches a frame holding this part's user data (an SsUserDataKeyValue).</summary>
	public UserDataKeyCallback OnUserDataKey;

	public SsPartRes _res;

	Material material;
	Material individual;

	internal SsPart(SsPartRes res, Material material)
	{
		_res = res;
		this.material = material;
	}

	/// <summary>The part's own copy when individualized, else its shared material; null for a part without image.</summary>
	public Material GetMaterial()
	{
		return individual ?? material;
	}

	public void ChangeMaterial(Material mat)
	{
		material = mat;
		if (individual != null) {
			individual = new Material(mat);
		}
	}

	/// <summary>true: the part gets a copy of its material of its own, so changes stay on it; false: back to the shared one.</summary>
	public void IndividualizeMaterial(bool on)
	{
		if (!on) {
			individual = null;
		} else if (individual == null && material != null) {
			individual = new Material(material);
		}
	}

	internal void RaiseKeys(int frame)
	{
		foreach (var key in _res.Keys) {
			if (key.Frame == frame && OnUserDataKey != null) {
				OnUserDataKey(this, key);
			}
		}
	}
}
