/*
 * Unity component that holds a serialized list of Shader assets.
 */
using UnityEngine;
using System.Collections.Generic;
using Anchor = Cydetec.Anchor;

[System.Serializable]
public class CydetecShaders : MonoBehaviour
{
	[SerializeField]
	List<Shader> shaders = new List<Shader> ();
}
