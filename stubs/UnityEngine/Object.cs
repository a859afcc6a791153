// Stand-in for UnityEngine (the Unity engine host): Object, Component, Behaviour, MonoBehaviour, GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = a, aliveB = b;
			return aliveA || aliveB ? ReferenceEquals(a, b) : true;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Compares references only, so a destroyed object does not equal null here, while Unity's
		/// Equals, like its ==, treats a destroyed object as equal to null.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj) UnityHost.destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return UnityHost.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return UnityHost.Clone(original, position, rotation); }
		public static Object FindObjectOfType(Type type)
		{
			for (int i = 0; i < UnityHost.objects.Count; i++)
			{
				GameObject go = UnityHost.objects[i];
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c) return c;
			}
			return null;
		}
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, live;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Animation animation { get { return go.animation; } }
		public Collider collider { get { return go.collider; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (!ReferenceEquals(go, null)) UnityHost.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			UnityHost.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			if (UnityHost.Call(this, methodName, false, null) is IEnumerator routine) return StartCoroutine(routine);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in UnityHost.coroutines)
				if (c.owner == (object)this) c.done = true;
		}
		/// <summary>
		/// If the script has no method of that name, the call is dropped with no message when it
		/// comes due, whereas Unity logs an error for it.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			UnityHost.invokes.Add(new Tuple<MonoBehaviour, string, double>(this, methodName, Time.now + time));
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, keep, prefab;
		readonly Transform ownTransform;

		/// <summary>
		/// Any string is accepted as a tag here, and FindGameObjectsWithTag gives an empty array
		/// for an unknown one, while Unity throws for a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.go = this;
			components.Add(ownTransform);
			UnityHost.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool activeInHierarchy
		{
			get { return activeFlag && (ReferenceEquals(ownTransform.parentRef, null) || ownTransform.parentRef.go.activeInHierarchy); }
		}
		public bool active { get { return activeFlag; } set { SetActive(value); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		internal void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			UnityHost.RefreshTree(this);
		}
		public void SetActiveRecursively(bool state)
		{
			SetFlagRecursively(state);
			UnityHost.RefreshTree(this);
		}
		void SetFlagRecursively(bool state)
		{
			activeFlag = state;
			foreach (Transform child in ownTransform.children) child.go.SetFlagRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			UnityHost.Refresh(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (c is T t) found.Add(t);
			foreach (Transform child in ownTransform.children) child.go.Collect(found, includeInactive);
		}

		public void SendMessage(string methodName) { UnityHost.Send(this, methodName, false, null); }
		public void SendMessage(string methodName, object value) { UnityHost.Send(this, methodName, true, t => value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { UnityHost.Send(this, methodName, true, t => value, options == SendMessageOptions.RequireReceiver); }

		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			List<GameObject> candidates = new List<GameObject>();
			foreach (GameObject g in UnityHost.objects)
				if (ReferenceEquals(g.ownTransform.parentRef, null) && g.name == parts[0]) candidates.Add(g);
			if (!name.StartsWith("/"))
				foreach (GameObject g in UnityHost.objects)
					if (!ReferenceEquals(g.ownTransform.parentRef, null) && g.name == parts[0]) candidates.Add(g);
			foreach (GameObject g in candidates)
			{
				if (!g.activeInHierarchy) continue;
				Transform t = g.transform;
				for (int i = 1; i < parts.Length && t; i++) t = t.FindChild(parts[i]);
				if (t && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in UnityHost.objects)
				if (g.tag == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		readonly int startFrame;
		internal bool done;
		double waitUntil;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			startFrame = UnityHost.frame;
		}

		internal bool Due { get { return !done && startFrame < UnityHost.frame; } }

		internal void Step()
		{
			if (done) return;
			if (waitFor != null)
			{
				if (!waitFor.done) return;
				waitFor = null;
			}
			if (Time.now + 1e-6 < waitUntil) return;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { UnityHost.Report(e); more = false; }
			if (!more) { done = true; return; }
			object y = routine.Current;
			if (y is WaitForSeconds w) waitUntil = Time.now + w.seconds;
			else if (y is Coroutine c) waitFor = c;
			else if (y is IEnumerator e) waitFor = owner.StartCoroutine(e);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
