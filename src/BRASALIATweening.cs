/*
 * Base for timed transitions driven by Update. StartTweening resets the flags and elapsed time and
 * lets the subclass Begin, then each frame Samples a factor from 0 to 1 until duration has passed.
 * Finish samples 1, marks which end was reached and calls every done delegate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Forward plays towards the "to" state (hidden) and sets toSet; Reverse plays back to the "from" state (shown) and sets fromSet.
public class BRASALIATweening : MonoBehaviour
{
	public delegate void TweeningDoneDelegate(BRASALIATweening tw);

	// seconds; zero or less jumps at once
	public float duration = 0.5f;

	[HideInInspector]
	public bool fromSet;
	[HideInInspector]
	public bool toSet;

	private List<TweeningDoneDelegate> doneDelegates = new List<TweeningDoneDelegate>();
	private bool forward;
	/// <summary>
	/// Negative while idle; Update does nothing then.
	/// </summary>
	private float elapsed = -1f;

	public void AddTweeningDoneDelegate(TweeningDoneDelegate del)
	{
		doneDelegates.Add(del);
	}

	public void SetTweeningDoneDelegate(TweeningDoneDelegate del)
	{
		doneDelegates.Clear();
		doneDelegates.Add(del);
	}

	public void RemoveTweeningDoneDelegate(TweeningDoneDelegate del)
	{
		doneDelegates.Remove(del);
	}

	public IEnumerator WaitAndStartTweening(float delay, AnimationOrTween.Direction dir)
	{
		yield return new WaitForSeconds(delay);
		StartTweening(dir == AnimationOrTween.Direction.Forward);
	}

	protected void StartTweening(bool toForward)
	{
		forward = toForward;
		fromSet = false;
		toSet = false;
		elapsed = 0f;
		Begin(forward);

		// A zero or negative duration finishes in the same call, so Update never divides by it.
		if (duration <= 0f)
		{
			Finish();
		}
	}

	protected virtual void Begin(bool toForward)
	{
	}

	protected virtual void Sample(float factor)
	{
	}

	protected void Update()
	{
		if (elapsed < 0f)
		{
			return;
		}

		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			Finish();
		}
		else
		{
			Sample(elapsed / duration);
		}
	}

	private void Finish()
	{
		Sample(1f);
		elapsed = -1f;
		fromSet = !forward;
		toSet = forward;

		// Iterates a copy so a delegate may add or remove delegates while being called.
		foreach (TweeningDoneDelegate del in doneDelegates.ToArray())
		{
			del(this);
		}
	}
}
