using UnityEngine;

/// <summary>
/// Walks a creep: turns it toward the target cell and moves it there, then sends
/// MoveToTargetCompleted to the creep.
/// </summary>
public class CreepAnimationController : MonoBehaviour
{
	public float moveTime = 0.4f;

	public void RotateToTarget(Pair from, Pair to)
	{
		Vector3 target = new Vector3(to.x, transform.position.y, to.y);
		transform.LookAt(target);
		iTween.MoveTo(gameObject, iTween.Hash(
			"path", new Vector3[] { transform.position, target },
			"time", moveTime,
			"oncomplete", "MoveToTargetCompleted",
			"oncompletetarget", gameObject,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.none));
	}

	public void MoveComplete()
	{
		iTween.Stop(gameObject);
	}
}
