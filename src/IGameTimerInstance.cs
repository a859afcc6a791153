/*
 * Countdown game timer that can be paused by a lock object and extended. It reports whole and
 * fractional time left and raises events on tick, added time and expiry.
 */
using System;
using UnityEngine;

public interface IGameTimerInstance
{
    bool isEnabled { get; }
    bool isPaused { get; }

    void StartTimer(float time);
    void StopTimer();
    void PauseTimer(bool flag, object lockObj);

    void AddTime(float seconds);

    int GetTimeLeft();
    float GetNotRoundTimeLeft();

    event EventHandler TimeOver;
    event TickTimeEventHandler Tick;
    event AddTimeEventHandler TimeAdded;
}
