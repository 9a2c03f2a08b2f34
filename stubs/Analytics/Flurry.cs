// Stand-in for the Flurry analytics plugin (Analytics.Flurry, FlurryAndroid, FlurryIOS): takes its calls and logs them, keeps nothing else.
using System;
using System.Collections.Generic;

namespace Analytics
{
    public sealed class Flurry
    {
        public static Flurry Instance { get; } = new Flurry();
        Flurry() { }
        public void LogUserID(string userId) => Console.WriteLine("[Flurry] user " + userId);
        public int LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Console.WriteLine("[Flurry] " + eventName);
            return 0;
        }
    }

    public static class FlurryAndroid
    {
        public static void SetUserId(string userId) => Console.WriteLine("[FlurryAndroid] user " + userId);
    }

    public static class FlurryIOS
    {
        public static void SetUserId(string userId) => Console.WriteLine("[FlurryIOS] user " + userId);
    }
}
