/*
 * Whenever no clip is playing, the idle clip plays until the counter runs out, then one random
 * action clip plays and the counter resets to idleCount.
 */
using UnityEngine;

/// <summary>
/// This script should be attached to axis object of knight.
/// Plays idle some times, then plays actions
/// </summary>

public class IdleActionRotator : MonoBehaviour 
{	
	public AnimationClip idleClip;
	public AnimationClip[] actionClips;
	public int idleCount = 3;
	
	/// <summary>
	/// Starts at 3 whatever idleCount is set to, so the first cycle has three idles and later
	/// cycles have idleCount.
	/// </summary>
	private int counter = 3;
	
	void Update () 
	{	
		if (!animation.isPlaying) 
		{	
			if (counter > 0) 
			{	
				animation.Play(idleClip.name);
				counter--;
			}
			else 
			{	
				// Random.Range with integers excludes the upper bound, so any clip in the array
				// can be picked; actionClips must not be empty.
				string clipName = actionClips[Random.Range(0, actionClips.Length)].name;
				animation.Play(clipName);
				counter = idleCount;
			}
		}
	}
}
