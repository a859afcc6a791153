/*
 * Runs a callback once after a delay in seconds, through a coroutine on the last-awakened
 * instance.
 */
using UnityEngine;
using System.Collections;

public class AlarmClockFactory : MonoBehaviour
{
	public static AlarmClockFactory instance;

	void Awake()
	{
		instance = this;
	}

	public void StartTimer(Callback action, float seconds)
	{
		StartCoroutine(Alarm(action, seconds));
	}

	IEnumerator Alarm(Callback action, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
