using UnityEngine;

// Plays the legacy Animation on its object once or looped, forwards or backwards.
public class BRASALIAAnimator : MonoBehaviour
{
	public enum AnimType
	{
		Once,
		Loop
	}

	public enum Direction
	{
		Forward,
		Reverse
	}

	public AnimType animType;
	public Direction direction;

	public void PlayAnimation()
	{
		PlayAnimation(animType, direction, true);
	}

	// fromStart rewinds to the start of the direction; otherwise it goes on from where it stands
	public void PlayAnimation(AnimType type, Direction dir, bool fromStart)
	{
		animation.Play();
		animation.wrapMode = type == AnimType.Loop ? WrapMode.Loop : WrapMode.Default;

		foreach (AnimationState state in animation)
		{
			state.speed = dir == Direction.Forward ? 1f : -1f;
			if (fromStart)
			{
				state.time = dir == Direction.Forward ? 0f : state.length;
			}
		}
	}
}
