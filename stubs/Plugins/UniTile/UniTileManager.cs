// Stands in for UniTile's UniTileManager: the component a map scene carries beside its layers.
using UnityEngine;

public class UniTileManager : MonoBehaviour
{
}
