/*
 * Adds GameObject helpers. One runs a callback after a delay through a coroutine on a
 * DelayedInvoker component. The other finds a descendant by name.
 */
using UnityEngine;
using System.Collections;

public static class StaticGameObjectExtension
{
	public static void InvokeWithDelay(this GameObject go, float seconds, Callback action)
	{
		// The object keeps one DelayedInvoker for all its delays; deactivating or destroying the
		// object stops its pending callbacks.
		DelayedInvoker invoker = go.GetComponent<DelayedInvoker>();
		if (invoker == null)
		{
			invoker = go.AddComponent<DelayedInvoker>();
		}
		invoker.StartCoroutine(DelayedInvoker.Run(seconds, action));
	}

	// depth-first search of the object's descendants by name
	public static GameObject GetProxyTarget(this GameObject go, string name)
	{
		foreach (Transform child in go.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
			GameObject found = child.gameObject.GetProxyTarget(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public class DelayedInvoker : MonoBehaviour
	{
		public static IEnumerator Run(float seconds, Callback action)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}
	}
}
