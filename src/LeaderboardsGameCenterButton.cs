/*
 * Shows an activity view, then authenticates the local Social user with the tab's press handler as
 * callback.
 */
using UnityEngine;

public class LeaderboardsGameCenterButton : NGLUIButtonSimple
{
    public Top25Tab tab;

    protected override void Send()
    {
    	ActivityView.Show();
        Debug.Log("Send");
		Social.localUser.Authenticate(tab.OnButtonPress);
       	gameObject.collider.enabled = false;
    }
}
