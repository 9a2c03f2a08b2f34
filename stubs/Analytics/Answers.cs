// Stand-in for Fabric Answers (Fabric.Answers): takes its calls and logs them, keeps nothing else.
using System;
using System.Collections.Generic;

namespace Fabric.Answers
{
    public static class Answers
    {
        /// <summary>
        /// The attribute dictionary is dropped here, and nothing is sent to Answers.
        /// </summary>
        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes) => Console.WriteLine("[Answers] " + eventName);
        public static void LogInvite(string method, Dictionary<string, object> customAttributes) => Console.WriteLine("[Answers] invite " + method);
        public static void LogLevelStart(string level, Dictionary<string, object> customAttributes) => Console.WriteLine("[Answers] level start " + level);
        /// <summary>
        /// success is ignored here: true, false and null print the same line.
        /// </summary>
        public static void LogLogin(string method, bool? success, Dictionary<string, object> customAttributes) => Console.WriteLine("[Answers] login " + method);
    }
}
