using UnityEngine;

// endColor is the shown ("from") state, startColor the hidden ("to") one; an NGUI TweenColor does the fade.
public class BRASALIATweeningColor : BRASALIATweening
{
	public Color startColor = Color.clear;
	public Color endColor = Color.white;

	public void SetStartColor()
	{
		StartTweening(true);
	}

	public void SetEndColor()
	{
		StartTweening(false);
	}

	protected override void Begin(bool toForward)
	{
		TweenColor.Begin(gameObject, duration, toForward ? startColor : endColor);
	}
}
