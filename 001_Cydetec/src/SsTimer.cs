/*
 * This is a single shared stopwatch. StartTimer stores the real-time clock in a static field, and
 * EndTimer or ElapsedTime report the milliseconds since that call.
 */
using UnityEngine;

public class SsTimer
{
    public static void StartTimer()
    {
        _startTime = Time.realtimeSinceStartup;
    }

    public static void EndTimer(string label)
    {
        float endTime = (Time.realtimeSinceStartup - _startTime) * 1000f;
        Debug.Log(label + ": " + endTime.ToString("F4") + "msec");
    }

    public static float ElapsedTime()
    {
        float endTime = (Time.realtimeSinceStartup - _startTime) * 1000f;
        return endTime;
    }

    /// <summary>
    /// Before any StartTimer call this is zero, so elapsed time is measured from startup.
    /// </summary>
    static float _startTime = 0f;
}
