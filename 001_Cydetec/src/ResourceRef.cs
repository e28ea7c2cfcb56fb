/*
 * Unity component that keeps serialized lists of Texture and SsAnimation references, both starting
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ResourceRef : MonoBehaviour {
	public List<Texture> textures = new List<Texture>();
	public List<SsAnimation> sprites = new List<SsAnimation>();
}
