/*
 * Sets every animation state on the object to one playback speed, once at start.
 */
using UnityEngine;

public class AnimationSpeedControl : MonoBehaviour 
{
	public float speed;
	
	void Start () 
	{
		foreach (AnimationState anim in animation)
		{
			anim.speed = speed;	
		}
	}
}
