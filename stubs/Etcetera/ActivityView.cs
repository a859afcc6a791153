// Stands in for the native busy-indicator binding: showing and hiding are only logged.
using UnityEngine;

public static class ActivityView
{
	public static void Show()
	{
		Debug.Log("activity view shown");
	}

	public static void Hide()
	{
		Debug.Log("activity view hidden");
	}

	public static void HideAll()
	{
		Debug.Log("activity views hidden");
	}
}
