/*
 * Static switch that gates Unity console logging and picks a parameter name.
 */
using Cydetec;
using UnityEngine;

public class PluginDebug
{
    public static bool Enable { get; set; }

    public static void Log(object obj)
    {
        if (Enable)
        {
            Debug.Log(obj);
        }
    }

    public static string DataPath { get { return "data/Plugin/"; } }

    /// <summary>
    /// Turning Enable on also changes which name is returned.
    /// </summary>
    public static string ParamName { get { return Enable ? "Android_MIT" : "Android"; } }
}
