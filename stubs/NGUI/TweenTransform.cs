// Stands in for NGUI's TweenTransform: moves, turns and scales its object from where `from` was to where `to` is.
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform to;

	Vector3 startPosition;
	Quaternion startRotation;
	Vector3 startScale;

	protected override void OnUpdate(float t)
	{
		transform.position = startPosition + (to.position - startPosition) * t;
		transform.rotation = Blend(startRotation, to.rotation, t);
		transform.localScale = startScale + (to.localScale - startScale) * t;
	}

	static Quaternion Blend(Quaternion a, Quaternion b, float t)
	{
		float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -t : t;
		Quaternion q = new Quaternion(a.x * (1f - t) + b.x * s, a.y * (1f - t) + b.y * s, a.z * (1f - t) + b.z * s, a.w * (1f - t) + b.w * s);
		float length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform tween = go.GetComponent<TweenTransform>();
		if (tween == null) tween = go.AddComponent<TweenTransform>();
		tween.to = to;
		// From's pose is copied once here, so its later moves are ignored; NGUI's TweenTransform
		// reads from every frame.
		tween.startPosition = from.position;
		tween.startRotation = from.rotation;
		tween.startScale = from.localScale;
		tween.Play(duration);
		return tween;
	}
}
