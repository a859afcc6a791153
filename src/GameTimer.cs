using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes countdown timers and drives them every frame from one kept object.
/// </summary>
public class GameTimer : MonoBehaviour
{
	private static GameTimer runner;
	private List<CountdownTimer> timers = new List<CountdownTimer>();

	public static IGameTimerInstance CreateTimer()
	{
		if (runner == null)
		{
			GameObject go = new GameObject("GameTimer");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<GameTimer>();
		}
		CountdownTimer timer = new CountdownTimer();
		runner.timers.Add(timer);
		return timer;
	}

	private void Update()
	{
		timers.RemoveAll(t => t.isStopped);
		foreach (CountdownTimer t in timers.ToArray())
			t.Update(Time.deltaTime);
	}
}
