/*
 * Resets the stored profile statistics through the profile manager.
 */
using UnityEngine;

public class ResetProfileControl : MonoBehaviour 
{
	private void ResetProfile()
	{
		ProfileManager.Instance.ResetStats();
	}
}
