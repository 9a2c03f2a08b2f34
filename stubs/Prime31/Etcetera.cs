// Stand-in for Prime31's Etcetera plugin local notifications (Prime31.EtceteraAndroid): takes its calls and logs them, keeps nothing else.
using System;

namespace Prime31
{
    public class AndroidNotificationConfiguration
    {
        public string smallIcon;
        public string largeIcon;
        internal readonly long secondsFromNow;
        internal readonly string title;
        public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
        {
            this.secondsFromNow = secondsFromNow;
            this.title = title;
        }
    }

    public static class EtceteraAndroid
    {
        /// <summary>
        /// Nothing is scheduled or shown, subtitle, tickerText and both icons go unused, and every
        /// call returns 0.
        /// </summary>
        public static int scheduleNotification(AndroidNotificationConfiguration config)
        {
            Console.WriteLine("[Etcetera] notification in " + config.secondsFromNow + "s: " + config.title);
            return 0;
        }
        public static void cancelAllNotifications() => Console.WriteLine("[Etcetera] cancel all notifications");
    }
}
