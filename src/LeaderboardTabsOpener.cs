using UnityEngine;

// The Leaderboards screen's after-show call: opens the tabbed window on its Facebook and Game Center tabs.
public class LeaderboardTabsOpener : MonoBehaviour
{
	void Open()
	{
		TabbedWindow.Instance.ShowTabs(0, "Leaderboards", "Top25");
	}
}
