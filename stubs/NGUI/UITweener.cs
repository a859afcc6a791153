// Stands in for NGUI's UITweener: the base of the tweens, playing a 0..1 factor over duration frame by frame.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	// Sent callWhenFinished by name when the tween ends.
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	float direction = 1f;

	protected void Update()
	{
		factor = Mathf.Clamp01(factor + direction * (duration > 0f ? Time.deltaTime / duration : 1f));
		Sample(factor);
		if (factor == (direction > 0f ? 1f : 0f))
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
		}
	}

	// Plays the other way from where the tween is now.
	public void Toggle()
	{
		direction = -direction;
		enabled = true;
	}

	// Starts over from the beginning; a duration of 0 or less jumps to the end at once.
	protected void Play(float time)
	{
		duration = time;
		direction = 1f;
		factor = 0f;
		if (time > 0f)
		{
			enabled = true;
			return;
		}
		factor = 1f;
		Sample(1f);
		enabled = false;
	}

	public void Sample(float t)
	{
		double p = t;
		switch (method)
		{
			case Method.EaseIn: p = 1.0 - Math.Cos(p * Math.PI / 2.0); break;
			case Method.EaseOut: p = Math.Sin(p * Math.PI / 2.0); break;
			case Method.EaseInOut: p = (1.0 - Math.Cos(p * Math.PI)) / 2.0; break;
		}
		OnUpdate((float)p);
	}

	protected abstract void OnUpdate(float t);
}
