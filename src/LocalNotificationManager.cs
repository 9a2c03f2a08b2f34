/*
 * Keeps one instance, which cancels pending notifications on Awake and reschedules four reminders
 * each time login completes. Scheduling clears first, so repeated logins do not stack copies.
 * OnDestroy removes the login subscription that Awake added.
 */
using UnityEngine;
using System;
using Prime31;

public class LocalNotificationManager : MonoBehaviour {

	public static LocalNotificationManager instance = null;

	void Awake() {
		if(instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}

		ClearAllNotifications();
		
		MainScreenManager.OnLoginCompleted += ScheduleLocalNotifications;
	}

	void OnDestroy()
	{
		MainScreenManager.OnLoginCompleted -= ScheduleLocalNotifications;
	}

	public void ScheduleLocalNotifications() 
	{
		ClearAllNotifications();

		// The delays are 8 hours (28800 seconds), then 1, 3 and 7 days, all counted from this
		// login.
		SendLocalNotification(new TimeSpan(0, 8, 0, 0), "Your FREE coins are here, collect them now!");
		SendLocalNotification(new TimeSpan(1, 0, 0, 0, 0), "Claim your daily gifts now, it's ready!");
		SendLocalNotification(new TimeSpan(3, 0, 0, 0, 0), "Your rank was beaten by other players, time for revenge!");
		SendLocalNotification(new TimeSpan(7, 0, 0, 0, 0), "New challenges await you!");
	}

	public void SendLocalNotification(TimeSpan timespan, string message) 
	{
		// The delay goes over as whole seconds.
		var notification = new AndroidNotificationConfiguration((long)timespan.TotalSeconds, "Pasha Backgammon", message, message);

		// Both icons name a drawable by its resource name.
		notification.smallIcon = "zar_icon";
		notification.largeIcon = "zar_icon";

		Prime31.EtceteraAndroid.scheduleNotification(notification);
	}
    
    private void ClearAllNotifications() 
	{
		Prime31.EtceteraAndroid.cancelAllNotifications();
	}
}
