/*
 * Lists up to 25 leaderboard scores after an authentication result. The busy indicator is hidden
 * and the button re-enabled either way, but only an authenticated player gets the list rebuilt.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Top25Tab : LeaderboardsTab
{
	public string leaderboardID;
	public GameObject button;

	public void OnButtonPress(bool authenticated)
	{
		ActivityView.Hide();
		button.collider.enabled = true;
		if (!authenticated)
			return;
		ProfileManager.Instance.UserConnectedToGameCenter();
		ShowDraggablePanel();
	}

	public override void ShowDraggablePanel()
	{
		ClearList();
		AddLeaderboardsItems();
	}

	protected override void AddLeaderboardsItems()
	{
		Social.LoadScores(leaderboardID, scores =>
		{
			for (int i = 0; i < scores.Length && i < 25; i++)
				AddItem(scores[i].userID, scores[i].value, scores[i].rank);
			grid.GetComponent<UIGrid>().Reposition();
			draggablePanel.GetComponent<UIDraggablePanel>().ResetPosition();
		});
	}
}
