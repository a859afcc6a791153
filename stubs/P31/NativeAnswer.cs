// Stands in for the native side of the plug-ins (stores, sign-in services): an answer reaches the game on a later frame, not within the call.
using System;
using UnityEngine;

internal class NativeAnswer : MonoBehaviour
{
	Action answer;

	internal static void Later(Action answer)
	{
		GameObject go = new GameObject("NativeAnswer");
		DontDestroyOnLoad(go);
		go.AddComponent<NativeAnswer>().answer = answer;
	}

	void Update()
	{
		Destroy(gameObject);
		answer();
	}
}
