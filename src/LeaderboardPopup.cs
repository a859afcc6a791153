/*
 * Singleton whose Active reports whether its popup GameObject is active.
 */
using UnityEngine;

public class LeaderboardPopup : SingletonMonoBehaviour<LeaderboardPopup>
{
	public GameObject popup;

	public bool Active
	{
		get { return popup.active; }
	}
}
