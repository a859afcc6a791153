/*
 * Carries the GameObject that a tap touched to TapEvent handlers.
 */
using System;
using UnityEngine;

public class TouchManagerEventArgs : EventArgs
{
	public GameObject touched;

	public TouchManagerEventArgs(GameObject touched)
	{
		this.touched = touched;
	}
}
