// Stands in for the Etcetera native-dialog binding: the busy indicator is only logged.
using UnityEngine;

public static class EtceteraBinding
{
	public static void showActivityView()
	{
		Debug.Log("activity view shown");
	}
}
