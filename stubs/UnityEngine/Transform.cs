// Stand-in for UnityEngine (the Unity engine host): the Transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentRef is null ? localPos : parentRef.TransformPoint(localPos); }
			set { localPos = parentRef is null ? value : parentRef.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentRef is null ? localRot : parentRef.rotation * localRot; }
			set { localRot = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Internal in this stub, while Unity's lossyScale is public; here it multiplies the local
		/// scales up the parent chain and takes no account of rotation.
		/// </summary>
		internal Vector3 lossyScale { get { return parentRef is null ? localScl : Vector3.Scale(parentRef.lossyScale, localScl); } }

		public Transform parent
		{
			get { return parentRef; }
			set
			{
				Transform p = value ? value : null;
				if (ReferenceEquals(p, parentRef)) return;
				for (Transform a = p; a is not null; a = a.parentRef)
					if (ReferenceEquals(a, this)) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (parentRef is not null) parentRef.children.Remove(this);
				parentRef = p;
				if (p is not null) p.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				UnityHost.RefreshTree(go);
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		/// <summary>
		/// Internal here, public in Unity.
		/// </summary>
		internal Transform root { get { return parentRef is null ? this : parentRef.root; } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		/// <summary>
		/// Internal here, while Unity's TransformPoint and InverseTransformPoint are public; both
		/// recurse through every parent.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
			return parentRef is null ? q : parentRef.TransformPoint(q);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = (parentRef is null ? p : parentRef.InverseTransformPoint(p)) - localPos;
			q = Quaternion.Inverse(localRot) * q;
			return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(xAngle, yAngle, zAngle, Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { Rotate(Quaternion.AngleAxis(angle, axis), relativeTo); }
		void Rotate(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
