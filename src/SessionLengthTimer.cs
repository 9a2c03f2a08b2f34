using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Named stopwatches; stopping one that was never started gives a zero length.
/// </summary>
public class SessionLengthTimer : MonoBehaviour
{
    public static SessionLengthTimer Instance;
    Dictionary<string, float> started = new Dictionary<string, float>();

    void Awake()
    {
        Instance = this;
    }

    public void startStopwatch(string key)
    {
        started[key] = Time.time;
    }

    public TimeSpan stopStopwatch(string key)
    {
        float start;
        if (!started.TryGetValue(key, out start))
            return TimeSpan.Zero;
        started.Remove(key);
        return TimeSpan.FromSeconds(Time.time - start);
    }
}
