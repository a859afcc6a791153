/*
 * A leaderboard button whose label asks the user to connect to Facebook for a coin bonus, or shows
 * the Facebook leaderboard once connected.
 */
using UnityEngine;

public class LeaderboardsFBButton : NGLUIButtonSimple
{
    public FBLeaderboardsTab tab;
    public UILabel label;
    public void UpdateButtonText()
    {
		if(FBIntegration.Instance.IsUserEverConnectedToFB == false)
        {
            label.text = string.Format("ConnectFB".Localized(), FBIntegration.Instance.coinBonusOnConnect);
        }
        else
        {
            label.text = "LeadFacebook".Localized();
        }
    }
    protected override void Send()
    {
 		collider.enabled = false;
		FBIntegration.Instance.GetFriendListAfterLogin(() => {collider.enabled = true;}, tab.OnButtonPress);
		// The collider is re-enabled after three seconds even if the login callback never runs.
		gameObject.InvokeWithDelay(3 ,()=>{collider.enabled = true;});
       
    }

}
