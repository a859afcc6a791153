// Stand-in for UnityEngine (the Unity engine host): the host loop that drives frames, lifecycle, scenes and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static string pendingLevel;
		internal static int frame;
		static int defer;
		static double fixedTime;

		public static float FrameTime = 1f / 30f;
		public static Action<string> SceneLoader;
		public static readonly List<Exception> Errors = new List<Exception>();
		static string dataPath;

		public static string DataPath
		{
			get { return dataPath ?? (dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? "./profile"); }
			set { dataPath = value; PlayerPrefs.Unload(); }
		}

		public static GameObject[] Roots
		{
			get { return objects.FindAll(g => g.transform.parentRef is null && !g.prefab).ToArray(); }
		}

		public static void SetScreen(int width, int height, ScreenOrientation orientation)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.orientation = orientation;
		}

		public static void Prefab(GameObject go)
		{
			go.prefab = true;
			go.SetActive(false);
		}

		public static void BuildScene(Action build)
		{
			defer++;
			try { build(); }
			finally { defer--; }
			if (defer > 0) return;
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!c.awoken && !c.destroyed && c.go.activeInHierarchy)
						{
							c.awoken = true;
							Call(c, "Awake", false, null);
						}
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray()) Refresh(c);
		}

		public static void Frame()
		{
			DestroyDue();
			frame++;
			Time.delta = FrameTime;
			Time.now += FrameTime;
			List<Component> running = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c.live) running.Add(c);
			foreach (Component c in running)
			{
				if (c.started || !c.live) continue;
				c.started = true;
				if (c is Animation a) a.AutoPlay();
				else if (Call(c, "Start", false, null) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			// Time.deltaTime keeps the frame step during these FixedUpdate calls, whereas Unity
			// reports the fixed step inside FixedUpdate.
			for (; fixedTime + 0.02 <= Time.now + 1e-6; fixedTime += 0.02)
				foreach (Component c in running)
					if (c.live) Call(c, "FixedUpdate", false, null);
			foreach (Component c in running)
				if (c.live) Call(c, "Update", false, null);
			foreach (Tuple<MonoBehaviour, string, double> i in invokes.ToArray())
			{
				if (i.Item3 > Time.now + 1e-6) continue;
				invokes.Remove(i);
				if (i.Item1) Call(i.Item1, i.Item2, false, null);
			}
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Due) c.Step();
			coroutines.RemoveAll(c => c.done || !c.owner);
			foreach (Component c in running)
				if (c.live && c is Animation a) a.Step(FrameTime);
			foreach (Component c in running)
				if (c.live) Call(c, "LateUpdate", false, null);
			EndOfFrame();
		}

		public static void Run(float seconds)
		{
			double end = Time.now + seconds;
			while (Time.now + 1e-6 < end) Frame();
		}

		static void EndOfFrame()
		{
			DestroyDue();
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Roots)
				if (!go.keep) DestroyNow(go);
			Application.loadedLevelName = level;
			SceneLoader?.Invoke(level);
		}

		// Destroys requested while a scene was built (in Awake) take effect before its first Start, as at the end of a frame.
		static void DestroyDue()
		{
			for (KeyValuePair<Object, double> d; (d = destroys.Find(x => x.Value <= Time.now + 1e-6)).Key is not null;)
			{
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		static void DestroyNow(Object o)
		{
			// A Transform is skipped silently here, whereas Unity refuses to destroy a Transform
			// and logs an error.
			if (!o || o is Transform) return;
			if (o is Component c)
			{
				Refresh(c, true);
				if (c.awoken) Call(c, "OnDestroy", false, null);
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			GameObject g = o as GameObject;
			if (g is null)
			{
				o.destroyed = true;
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(g, tree);
			foreach (GameObject x in tree)
				foreach (Component k in x.components.ToArray()) Refresh(k, true);
			foreach (GameObject x in tree)
				foreach (Component k in x.components.ToArray())
				{
					if (k.awoken) Call(k, "OnDestroy", false, null);
					k.destroyed = true;
				}
			foreach (GameObject x in tree)
			{
				x.destroyed = true;
				objects.Remove(x);
			}
			if (g.transform.parentRef is not null) g.transform.parentRef.children.Remove(g.transform);
			g.transform.parentRef = null;
		}

		static void Collect(GameObject g, List<GameObject> tree)
		{
			tree.Add(g);
			foreach (Transform t in g.transform.children) Collect(t.go, tree);
		}

		public static void Reset()
		{
			// the scene is unloaded as the engine would, so handlers on static events are removed
			foreach (GameObject go in Roots) DestroyNow(go);
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Errors.Clear();
			pendingLevel = null;
			frame = 0;
			defer = 0;
			Time.now = 0;
			fixedTime = 0;
			Application.loadedLevelName = "";
			PlayerPrefs.Unload();
		}

		public static void Quit() { PlayerPrefs.Save(); }

		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Refresh(c);
			foreach (Transform t in g.transform.children.ToArray()) RefreshTree(t.go);
		}

		internal static void Refresh(Component c) { Refresh(c, false); }

		static void Refresh(Component c, bool dying)
		{
			if (defer > 0 || c.destroyed) return;
			if (!dying && !c.awoken && c.go.activeInHierarchy)
			{
				c.awoken = true;
				Call(c, "Awake", false, null);
			}
			bool live = !dying && !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabledFlag);
			if (live == c.live) return;
			c.live = live;
			Call(c, live ? "OnEnable" : "OnDisable", false, null);
			if (!live && c is MonoBehaviour m && (dying || !m.go.activeInHierarchy)) m.StopAllCoroutines();
		}

		static readonly Dictionary<Tuple<Type, string>, List<MethodInfo>> methods = new Dictionary<Tuple<Type, string>, List<MethodInfo>>();

		static List<MethodInfo> Methods(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			if (methods.TryGetValue(key, out List<MethodInfo> found)) return found;
			found = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters
						&& !found.Exists(f => f.GetBaseDefinition() == m.GetBaseDefinition()))
						found.Add(m);
			found = found.OrderBy(m => m.GetParameters().Length).ToList();
			methods[key] = found;
			return found;
		}

		// Calls a method by name on a script; returns its result, or null when it has none.
		internal static object Call(Component target, string name, bool hasArg, Func<Type, object> arg)
		{
			if (!(target is MonoBehaviour)) return null;
			List<MethodInfo> found = Methods(target.GetType(), name);
			if (found.Count == 0) return null;
			MethodInfo m = hasArg ? found.Find(x => x.GetParameters().Length == 1) ?? found[0] : found[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg?.Invoke(ps[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}

		internal static void Send(GameObject go, string name, bool hasArg, Func<Type, object> arg, bool requireReceiver = true)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Methods(c.GetType(), name).Count > 0)
				{
					received = true;
					Call(c, name, hasArg, arg);
				}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.ToString());
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null) return original.ShallowCopy();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			defer++;
			try
			{
				root = CloneTree(src, null, map);
				root.name = src.name + "(Clone)";
				root.activeFlag = src.prefab || src.activeFlag;
				root.transform.localPosition = position ?? src.transform.position;
				root.transform.localRotation = rotation ?? src.transform.rotation;
				foreach (KeyValuePair<object, object> p in map.ToArray())
					if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Component)p.Value, map);
			}
			finally { defer--; }
			RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.name);
			g.tag = s.tag;
			g.activeFlag = s.activeFlag;
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.parentRef = parent;
			if (parent is not null) parent.children.Add(g.transform);
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (Component c in s.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in s.transform.children) CloneTree(t.go, g.transform, map);
			return g;
		}

		/// <summary>
		/// Every instance field is copied except delegates, private unmarked ones included; Unity's
		/// Instantiate copies only serialized fields, so the others start from their defaults
		/// there.
		/// </summary>
		static void CopyFields(Component s, Component d, Dictionary<object, object> map)
		{
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(d, Remap(f.GetValue(s), map));
			d.OnCloned();
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object r)) return r;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) list.Add(Remap(item, map));
				return list;
			}
			// Other reference values, such as dictionaries or classes without [Serializable], end
			// up shared between original and clone here, while Unity does not copy them.
			if (type.IsValueType || v is Object || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly)
				return v;
			// A [Serializable] class of the game's own is copied with the clone, as the engine serializes it.
			object clone = RuntimeHelpers.GetUninitializedObject(type);
			map[v] = clone;
			for (Type t = type; t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(clone, Remap(f.GetValue(v), map));
			return clone;
		}
	}
}
