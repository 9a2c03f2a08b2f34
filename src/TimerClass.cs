/*
 * Holds a timer's name, start time, int tick callback, GameObject and snap flag. The constructor
 * only stores these values and starts no timing itself.
 */
using UnityEngine;
using System;

public class TimerClass {

	public bool isTournamentTimer;

	public string timerName;

	public double startTime;

	int seconds;

	public Action<int> onTick;

	public GameObject gameObject;

	public bool snapOnSeconds;

	public TimerClass (string timerName, double startTime, Action<int> onTick, GameObject go, bool snap)
	{
		this.timerName = timerName;
		this.startTime = startTime;
		this.onTick = onTick;
		gameObject = go;
		snapOnSeconds = snap;
	}
}
