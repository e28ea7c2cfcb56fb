/*
 * Routes any object to Unity's Debug.Log through one static entry point.
 */
using UnityEngine;

namespace Cydetec
{
    public class CydetecDebug
    {
        public static void Log(object obj)
        {
            Debug.Log(obj);
        }
    }
}
