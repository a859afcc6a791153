/*
 * Keeps one static instance per subclass: Awake stores it, and a read before that searches the
 * scene, searching again on each read while none exists.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = (T)FindObjectOfType(typeof(T));
			return instance;
		}
	}

	public static bool DoesInstanceExist()
	{
		return Instance != null;
	}

	protected virtual void Awake()
	{
		instance = (T)this;
	}
}
