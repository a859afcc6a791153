/*
 * Delegate signatures for game events and callbacks: matches, pair and index callbacks,
 * orientation changes, and timer ticks and added time.
 */
using UnityEngine;

public delegate void EventMatchHandler(object sender, EventMatchArgs e);
public delegate void PairCallback(Pair target);
public delegate void Callback();
public delegate void IntCallback(int index);

public delegate void OrientationChnageEventHandler(object sender, ScreenOrientation currOrient);

public delegate void TickTimeEventHandler(object sender, int leftTime);
public delegate void AddTimeEventHandler(object sender, float addTime);
