/*
 * Disables the collider during the friend-list login; either callback enables it again, and the
 * second also rereads result data.
 */
using UnityEngine;

public class ResultsFBButton : NGLUIButtonSimple
{
	protected override void Send()
	{
		collider.enabled = false;
		FBIntegration.Instance.GetFriendListAfterLogin(() => { collider.enabled = true; }, () =>
		{
			collider.enabled = true;
			ResultGameControl.Instance.ReadResultData();
		});
	}
}
