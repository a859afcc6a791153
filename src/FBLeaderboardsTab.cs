/*
 * Shows a leaderboard of the player's Facebook friends plus the current player. OnButtonPress
 * requests the friend list once the user is logged in to Facebook; on success the list is built at
 * once if the tab is active, or deferred through onTabShow until SetActivated(true) runs it. Two
 * flags guard the flow: leaderboardloading blocks a second request while one is pending, and
 * leaderboardListLoaded blocks rebuilding a finished list until logout clears it. Picture-loaded
 * events then update the matching row's avatar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FBLeaderboardsTab : LeaderboardsTab
{
    public Color playerTextColor = Color.yellow;
    public GameObject buttonFB;
    public GameObject myScore;

    /// <summary>
    /// Set only by ShowDraggablePanel and reset by OnFBLogout; while true, ShowDraggablePanel and
    /// OnButtonPress do nothing.
    /// </summary>
    protected bool leaderboardListLoaded = false;
    /// <summary>
    /// True from the request until success builds the list or the fail callback runs.
    /// </summary>
    protected bool leaderboardloading = false;

	protected override void Start ()
	{
        base.Start();
        myScore.SetActiveRecursively(false);
        buttonFB.SetActiveRecursively(true);
        FBIntegration.Instance.FriendPictureLoaded += OnFriendPictureLoaded;
    }

    public void OnButtonPress()
    {
        // Starts a request only when logged in and neither loading nor loaded, so repeated presses
        // or activations are no-ops.
        if (FBIntegration.Instance.IsUserEverConnectedToFB && ProfileManager.Instance.IsUserLoginFB() && !leaderboardListLoaded && !leaderboardloading)
        {
            myScore.SetActiveRecursively(true);
            buttonFB.SetActiveRecursively(false);
            leaderboardloading = true;
            ActivityView.Show();

            // FBIntegration's own offline alert is turned off; this method shows its alert after
            // starting the request when the internet is unreachable.
            FBIntegration.Instance.ShowAlertWhenInternetNotReachable = false;

            FBIntegration.Instance.GetFriendListAfterLogin(
                // onFail
                () =>
                {
                    myScore.SetActiveRecursively(false);
                    buttonFB.SetActiveRecursively(true);
                    leaderboardloading = false;
                    ActivityView.Hide();
                },
                // onSuccess
                () =>
                {
                    ActivityView.Hide();

                    if (isTabActive)
                    {
                        ShowDraggablePanel();
                    }
                    else
                    {
                        // Deferred so the panel is built the next time SetActivated(true) runs.
                        onTabShow = ShowDraggablePanel;
                    }
                }
            );

            if (!FBIntegration.Instance.InternetReachable)
                ShowAlert();
        }
    }

    public override void SetActivated(bool flag)
    {
        base.SetActivated(flag);

		// Avatar visibility follows the tab state, applied 0.1 s later to every current item.
		gameObject.InvokeWithDelay(0.1f, () => 
		{
			foreach (LeaderboardsTabItem item in ItemsList)
			{
				item.Avatar.active = flag;
			}
		});

        if (flag)
        {
            if (buttonFB.active)
            {
                buttonFB.GetComponent<LeaderboardsFBButton>().UpdateButtonText();
            }
            if (onTabShow != null)
            {
                // Cleared before invoking so a deferred action runs only once.
                Action tmp = onTabShow;
                onTabShow = null;
                tmp();
            }
            if (draggpablePanelReposition)
            {
                draggablePanel.GetComponent<UIDraggablePanel>().ResetPosition();
           }

            // Each activation retries the load; after a deferred build has run,
            // leaderboardListLoaded makes this a no-op.
            OnButtonPress();
        }
    }

    public override void ShowDraggablePanel()
    {
        // Prevents duplicate rows when called from both the success callback and a deferred
        // onTabShow.
        if (leaderboardListLoaded)
            return;

        myScore.SetActiveRecursively(true);
        buttonFB.SetActiveRecursively(false);
        leaderboardloading = false;
        leaderboardListLoaded = true;
        // NGUI's drag scale: zero on X and Z leaves only vertical dragging.
        draggablePanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 1f, 0f);

        AddLeaderboardsItems();

        grid.GetComponent<UIGrid>().Reposition();
        draggablePanel.GetComponent<UIDraggablePanel>().ResetPosition();

        // Runs after leaderboardListLoaded is set, so pictures already loaded are applied to the
        // new rows.
        OnFriendPictureLoaded(null, FBIntegration.Instance.CurrentPlayer);

        foreach (FBPlayerStats friend in FBIntegration.Instance.FriendList)
        {
            OnFriendPictureLoaded(null, friend);
        }

        if (Social.localUser.authenticated) ActivityView.HideAll();
    }
	
	protected override void AddLeaderboardsItems()
	{
        // Copies the friends so adding the current player and sorting leave FriendList untouched;
        // a null list counts as empty.
        List<FBPlayerStats> allList = new List<FBPlayerStats>(FBIntegration.Instance.FriendList ?? new List<FBPlayerStats>());
        allList.Add(FBIntegration.Instance.CurrentPlayer);
        // Highest score first: scores 30 and 10 give ranks 1 and 2.
        allList.Sort((a, b) => Math.Sign(b.Score - a.Score));

        for (int i = 0; i < allList.Count; i++)
        {
            AddItem(allList[i].Name, allList[i].Score, i + 1);
        }

        // The sorted position of the current player is used as the index into ItemsList to colour
        // that row.
        int currentPlayerIndex = allList.FindIndex((p) => p.Id == FBIntegration.Instance.CurrentPlayer.Id);
        ItemsList[currentPlayerIndex].SetTextColor(playerTextColor);
        Debug.Log("Leaderboard items added");
	}	

    private void OnFriendPictureLoaded(object sender, FBPlayerStats friend)
    {
        if (!leaderboardListLoaded)
            return;

        // Rows are matched by their label text, so two players with the same name resolve to the
        // first row.
        ItemsList.Find((item) => item.Name.text == friend.Name).UpdateInfo(friend.Picture, isTabActive);
    }

    void OnFBLogout()
    {
        Debug.Log("OnFBLogout");
        myScore.SetActiveRecursively(false);
        buttonFB.SetActiveRecursively(true);
        ClearList();
        // Reset so the next press or activation loads the list again.
        leaderboardListLoaded = false;
    }


    public void OnEnable()
    {
        // Subscribed only while enabled.
        FBIntegration.LoggedOutEvent += OnFBLogout;
    }

    public void OnDisable()
    {
        FBIntegration.LoggedOutEvent -= OnFBLogout;
    }
}
