/*
 * Slides the local position between showPosition and hidePosition; each run starts from where the
 * object currently stands, so a run started mid-slide goes on smoothly.
 */
using UnityEngine;

public class BRASALIATweeningPosition : BRASALIATweening
{
	public Vector3 showPosition;
	public Vector3 hidePosition;

	private Vector3 startPosition;
	private Vector3 targetPosition;

	public void SetShowPos()
	{
		StartTweening(false);
	}

	public void SetHidePos()
	{
		StartTweening(true);
	}

	protected override void Begin(bool toForward)
	{
		startPosition = transform.localPosition;
		targetPosition = toForward ? hidePosition : showPosition;
	}

	protected override void Sample(float factor)
	{
		transform.localPosition = startPosition + (targetPosition - startPosition) * factor;
	}
}
