/*
 * Counts time down only as far as callers feed deltas into Update, clamping at zero. lastTick
 * holds the last whole second announced, so Tick events catch up on every second crossed in one
 * large delta before TimeOver fires once and disables the timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A countdown: Tick fires once per whole second passed, TimeOver at zero. Pauses are keyed by lock
/// objects, so it runs again only when every lock is released.
/// </summary>
public class CountdownTimer : IGameTimerInstance
{
	private float timeLeft;
	private int lastTick;
	private bool enabled;
	private List<object> locks = new List<object>();

	public event EventHandler TimeOver;
	public event TickTimeEventHandler Tick;
	public event AddTimeEventHandler TimeAdded;

	public bool isEnabled { get { return enabled; } }
	public bool isPaused { get { return locks.Count > 0; } }
	public bool isStopped { get; private set; }

	public void StartTimer(float time)
	{
		timeLeft = time;
		lastTick = (int)Math.Ceiling(time);
		enabled = true;
		isStopped = false;
	}

	public void StopTimer()
	{
		enabled = false;
		isStopped = true;
	}

	public void PauseTimer(bool flag, object lockObj)
	{
		// A lock is added once however often it is paused with it; a resume with an unknown lock
		// does nothing.
		if (flag && !locks.Contains(lockObj))
			locks.Add(lockObj);
		else if (!flag)
			locks.Remove(lockObj);
	}

	public void AddTime(float seconds)
	{
		timeLeft += seconds;
		// Resetting lastTick means added seconds are not announced as ticks; with 3.2 left, adding
		// 5 gives 8.2 and the next Tick reports 8.
		lastTick = (int)Math.Ceiling(timeLeft);
		if (TimeAdded != null)
			TimeAdded(this, seconds);
	}

	public int GetTimeLeft()
	{
		return (int)Math.Ceiling(timeLeft);
	}

	public float GetNotRoundTimeLeft()
	{
		return timeLeft;
	}

	public void Update(float deltaTime)
	{
		if (!enabled || isPaused)
			return;
		timeLeft = Mathf.Max(0f, timeLeft - deltaTime);
		while (lastTick > (int)Math.Ceiling(timeLeft))
		{
			lastTick--;
			if (Tick != null)
				Tick(this, lastTick);
		}
		if (timeLeft <= 0f)
		{
			enabled = false;
			if (TimeOver != null)
				TimeOver(this, EventArgs.Empty);
		}
	}
}
