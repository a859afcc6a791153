using System;
using UnityEngine;

/// <summary>
/// Raw input source: a tap on a board object raises TapEvent with the touched GameObject.
/// </summary>
public static class TouchManager
{
	public static event EventHandler<TouchManagerEventArgs> TapEvent;

	public static void Tap(GameObject touched)
	{
		if (TapEvent != null)
			TapEvent(null, new TouchManagerEventArgs(touched));
	}
}
