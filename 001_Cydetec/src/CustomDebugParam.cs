/*
 * Creates a new GameObject named "CustomDebugParam" carrying this memberless component.
 */
using UnityEngine;
using Cydetec;

public class CustomDebugParam : MonoBehaviour
{
    public static CustomDebugParam Create()
    {
        CustomDebugParam cader = new GameObject("CustomDebugParam").AddComponent<CustomDebugParam>();

        return cader;
    }
}
