// Stand-in for UnityEngine (the Unity engine host): the legacy Animation component, clips, states and events.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
		internal bool fresh;

		public float length { get { return clip.length; } }

		internal AnimationState CopyFor(Animation a)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.owner = a;
			return s;
		}

		internal void Step(float dt)
		{
			float from = fresh ? time - 1e-5f : time, to = time + dt * speed;
			fresh = false;
			WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
			bool wraps = mode == WrapMode.Loop || mode == WrapMode.PingPong;
			if (to < length || length <= 0f && wraps)
			{
				time = to;
				Fire(from, to);
				return;
			}
			Fire(from, length);
			if (wraps)
			{
				time = length > 0f ? (to - length) % length : 0f;
				Fire(-1f, time);
			}
			else if (mode == WrapMode.ClampForever) time = length;
			else
			{
				enabled = false;
				time = 0f;
			}
		}

		void Fire(float from, float to)
		{
			foreach (AnimationEvent e in clip.events.ToArray())
				if (e.time > from && e.time <= to && owner)
					UnityHost.Send(owner.gameObject, e.functionName, false, null);
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public bool playAutomatically = true;
		AnimationClip defaultClip;
		WrapMode mode;
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value && !states.Exists(x => x.clip == value)) AddClip(value, value.name);
			}
		}

		public WrapMode wrapMode
		{
			get { return mode; }
			set
			{
				mode = value;
				foreach (AnimationState s in states) s.wrapMode = value;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.enabled) return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null) states.Remove(old);
			states.Add(new AnimationState { owner = this, name = newName, clip = clip });
		}

		public bool Play()
		{
			AnimationState s = states.Find(x => x.clip == defaultClip);
			return s != null && Play(s);
		}
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			return Play(s);
		}
		bool Play(AnimationState s)
		{
			if (!gameObject.activeInHierarchy) return false;
			foreach (AnimationState other in states)
				if (other != s) { other.enabled = false; other.time = 0f; }
			if (!s.enabled) s.fresh = true;
			s.enabled = true;
			return true;
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState s = this[animation];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(s);
			else this.queue.Add(s);
			return s;
		}

		public void Stop()
		{
			queue.Clear();
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
		}
		public void Rewind()
		{
			foreach (AnimationState s in states) s.time = 0f;
		}
		/// <summary>
		/// Empty in this stub; Unity's Animation.Sample applies the current state of the animations
		/// to the object at once.
		/// </summary>
		public void Sample() { }

		internal void AutoPlay()
		{
			if (playAutomatically) Play();
		}

		internal void Step(float dt)
		{
			foreach (AnimationState s in states.ToArray())
				if (s.enabled) s.Step(dt);
			if (queue.Count > 0 && !isPlaying)
			{
				AnimationState next = queue[0];
				queue.RemoveAt(0);
				Play(next);
			}
		}

		internal override void OnCloned()
		{
			states = states.ConvertAll(s => s.CopyFor(this));
			queue = new List<AnimationState>();
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}
}
