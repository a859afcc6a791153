// Stands in for the iTween tweening library: one component per tween, stepping its GameObject frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeInOutExpo }
	public enum LoopType { none, loop }

	enum Kind { Move, Scale, RotateBy, RotateAdd, ShakePosition, ShakeRotation }

	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	bool begun;
	EaseType ease;
	LoopType loop;
	float time;
	float elapsed;
	float length;
	float appliedFraction;
	Vector3[] points;
	Vector3 start;
	Vector3 amount;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// A trailing key without a value is dropped silently here. iTween's Hash instead logs an
		// error for an odd argument count and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void Stop(GameObject go)
	{
		running.RemoveAll(t => !t);
		foreach (iTween tween in running.ToArray())
		{
			if (tween.gameObject != go) continue;
			running.Remove(tween);
			tween.enabled = false;
			Destroy(tween);
		}
	}

	public static void MoveTo(GameObject go, Hashtable args) { Launch(go, Kind.Move, args); }
	public static void ScaleTo(GameObject go, Vector3 scale, float time) { Launch(go, Kind.Scale, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject go, Hashtable args) { Launch(go, Kind.Scale, args); }
	public static void RotateBy(GameObject go, Hashtable args) { Launch(go, Kind.RotateBy, args); }
	public static void RotateAdd(GameObject go, Hashtable args) { Launch(go, Kind.RotateAdd, args); }
	public static void ShakePosition(GameObject go, Vector3 amount, float time) { Launch(go, Kind.ShakePosition, Hash("amount", amount, "time", time)); }
	public static void ShakeRotation(GameObject go, Hashtable args) { Launch(go, Kind.ShakeRotation, args); }

	static void Launch(GameObject go, Kind kind, Hashtable args)
	{
		iTween tween = go.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	void Awake()
	{
		running.Add(this);
	}

	void OnDestroy()
	{
		running.Remove(this);
	}

	// Takes the start values on the first frame, as the tween starts then.
	void Begin()
	{
		begun = true;
		// With no easetype this stub eases linearly, unlike iTween, whose default ease is
		// easeOutExpo.
		ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		switch (kind)
		{
			case Kind.Move:
				List<Vector3> path = new List<Vector3> { transform.position };
				if (args.Contains("path")) path.AddRange((Vector3[])args["path"]);
				else path.Add((Vector3)args["position"]);
				points = path.ToArray();
				for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
				break;
			case Kind.Scale:
				start = transform.localScale;
				amount = (Vector3)args["scale"];
				length = Vector3.Distance(start, amount);
				break;
			case Kind.RotateBy:
			case Kind.RotateAdd:
				// RotateBy counts whole turns, RotateAdd degrees.
				amount = (Vector3)args["amount"] * (kind == Kind.RotateBy ? 360f : 1f);
				length = amount.magnitude;
				break;
			default:
				start = kind == Kind.ShakePosition ? transform.position : transform.localEulerAngles;
				amount = (Vector3)args["amount"];
				break;
		}
		time = args.Contains("speed") ? length / Convert.ToSingle(args["speed"]) : args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	void Update()
	{
		if (!begun) Begin();
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(t);
		if (t < 1f) return;
		if (loop == LoopType.loop)
		{
			elapsed = 0f;
			appliedFraction = 0f;
			return;
		}
		running.Remove(this);
		enabled = false;
		Destroy(this);
		string message = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(message)) return;
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		if (args.Contains("oncompleteparams")) target.SendMessage(message, args["oncompleteparams"]);
		else target.SendMessage(message);
	}

	void Apply(float t)
	{
		float e = Ease(t);
		switch (kind)
		{
			case Kind.Move:
				// The stub follows a path in straight segments between its points, unlike iTween's
				// MoveTo, which curves a path through its points with a spline.
				transform.position = PointAt(e * length);
				break;
			case Kind.Scale:
				transform.localScale = start + (amount - start) * e;
				break;
			case Kind.RotateBy:
			case Kind.RotateAdd:
				Vector3 step = amount * (e - appliedFraction);
				appliedFraction = e;
				transform.Rotate(step.x, step.y, step.z);
				break;
			case Kind.ShakePosition:
				transform.position = start + Jitter(1f - t);
				break;
			case Kind.ShakeRotation:
				transform.localEulerAngles = start + Jitter(1f - t);
				break;
		}
	}

	Vector3 PointAt(float distance)
	{
		for (int i = 1; i < points.Length; i++)
		{
			float segment = Vector3.Distance(points[i - 1], points[i]);
			if (distance <= segment && segment > 0f) return points[i - 1] + (points[i] - points[i - 1]) * (distance / segment);
			distance -= segment;
		}
		return points[points.Length - 1];
	}

	// A random offset within amount, shrinking with left (1 at the start, 0 at the end).
	Vector3 Jitter(float left)
	{
		return new Vector3(amount.x * UnityEngine.Random.Range(-1f, 1f), amount.y * UnityEngine.Random.Range(-1f, 1f), amount.z * UnityEngine.Random.Range(-1f, 1f)) * left;
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeInCubic:
				return t * t * t;
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? (float)Math.Pow(2.0, 20.0 * t - 10.0) / 2f : 1f - (float)Math.Pow(2.0, 10.0 - 20.0 * t) / 2f;
			default:
				return t;
		}
	}
}
