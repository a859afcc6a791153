/*
 * Plays the object's animation after startTimeOut seconds. After each animationLength seconds it
 * either replays the animation when looping, or destroys the game object, this component, or both,
 * as set. Both waits share one timer, goTime, which every play restarts.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour 
{
	public float startTimeOut;
	public float animationLength;
	
	[SerializeField]
	private bool loopAnimationClip;
	
	[SerializeField]
	private bool destroyGoOnComplete;
	
	public bool destroyComponentOnComplete;
	
	private float goTime;
	
	private bool startTimer;
	
	private bool startAnimation;
	
	void Start ()
	{
		startTimer = true;
		
		StartTimer();
		
		startAnimation = false;
	}
	
	void Update ()
	{
		if (startTimer)
		{
			if (TimeIsOver(startTimeOut))
			{
				startTimer = false;
				
				PlayAnimation();
			}
			
			// Nothing else runs until the start delay has passed.
			return;
		}
		
		if (startAnimation && TimeIsOver(animationLength))
		{
			startAnimation = false;	
			
			if(loopAnimationClip)
			{
				PlayAnimation();
			}
			else
			{
				if (destroyGoOnComplete)
				
					GameObject.Destroy(gameObject);
				
				if (destroyComponentOnComplete)
					
					GameObject.Destroy(this);
			}
		}
	}
	
	void PlayAnimation()
	{
		StartTimer();
		
		startAnimation = true;
		
		// Stopping first makes the clip restart from its beginning.
		animation.Stop();
		
		animation.Play();
	}
	
	bool TimeIsOver(float controlTime)
	{
		// The comparison is strict, so a wait of 0 passes on the first frame after any elapsed
		// time.
		return (Time.time - goTime > controlTime);
	}
	
	void StartTimer()
	{
		goTime = Time.time;
	}
}
