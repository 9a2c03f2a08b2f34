using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Named timers behind GameManager.timer; GameManager ticks them once a second with the seconds
/// elapsed since each was added. A timer whose GameObject is destroyed is dropped.
/// </summary>
public class TimerManager {

	public List<TimerClass> timers = new List<TimerClass>();

	public TimerClass addTimer(string name, Action<int> onTick, GameObject go, bool snap, bool isTournamentTimer)
	{
		TimerClass t = new TimerClass(name, Time.time, onTick, go, snap);
		t.isTournamentTimer = isTournamentTimer;
		timers.Add(t);
		return t;
	}

	public void deleteTimer(string name)
	{
		timers.RemoveAll(t => t.timerName == name);
	}

	public int getTimerElapsed(string name)
	{
		TimerClass t = timers.Find(x => x.timerName == name);
		return t == null ? 0 : elapsed(t);
	}

	int elapsed(TimerClass t)
	{
		return (int)Math.Round(Time.time - t.startTime);
	}

	public void tick()
	{
		timers.RemoveAll(t => t.gameObject == null);
		// A tournament timer is named by the tournament id that keys Vars.tournamentSeconds ("tsecs"),
		// and counts that down; each id once, however many cells show it.
		foreach (string name in timers.FindAll(t => t.isTournamentTimer).ConvertAll(t => t.timerName).Distinct())
		{
			int id = int.Parse(name);
			if (Vars.Instance.tournamentSeconds.ContainsKey(id))
				Vars.Instance.tournamentSeconds[id]--;
		}
		foreach (TimerClass t in timers.ToArray())
		{
			t.onTick(elapsed(t));
		}
	}
}
