// Stand-in for the Google Analytics plugin's GoogleAnalyticsV4 component: takes its calls and logs them, keeps nothing else.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    static GoogleAnalyticsV4 instance;

    void Awake() => instance = this;

    public static GoogleAnalyticsV4 getInstance() => instance;

    public void LogScreen(string title) => Console.WriteLine("[GoogleAnalytics] screen " + title);
    public void LogEvent(string category, string action, string label, long value) => Console.WriteLine("[GoogleAnalytics] event " + category + " / " + action + " / " + label + " / " + value);
    public void SetUserIDOverride(string userID) => Console.WriteLine("[GoogleAnalytics] user " + userID);
}
