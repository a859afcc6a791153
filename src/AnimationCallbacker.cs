/*
 * Plays clips on the object's legacy Animation and reports when they end, or plays the default
 * clip and destroys the object once it has run.
 */
using UnityEngine;
using System.Collections;

public class AnimationCallbacker : MonoBehaviour
{
	// plays the clip the given number of times, then calls back
	public void PlayAndCallback(string clip, Callback onEnd, int times, QueueMode mode)
	{
		StartCoroutine(Play(clip, onEnd, times, mode));
	}

	IEnumerator Play(string clip, Callback onEnd, int times, QueueMode mode)
	{
		// With CompleteOthers, waits frame by frame until nothing plays.
		while (mode == QueueMode.CompleteOthers && animation.isPlaying)
		{
			yield return null;
		}
		for (int i = 0; i < times; i++)
		{
			animation.Play(clip);
			yield return new WaitForSeconds(animation[clip].length);
		}
		onEnd();
	}

	public void PlayAndDestroy()
	{
		animation.Play();
		Destroy(gameObject, animation.clip.length);
	}
}
