/*
 * Fills in and shows the in-game level-up notice. Init hides both parts and builds two lines of
 * localized text with {0} replaced by the level and the score factor. FadeIn and FadeOut show and
 * hide levelTw over time seconds. Deactivate hides both parts and calls pControl.DeactivatePanels
 * once that time has passed.
 */
using UnityEngine;

public class LevelUpFXController : MonoBehaviour 
{
	[SerializeField] private PanelControl pControl;
	[SerializeField] private UILabel title;
	[SerializeField] private GameObject background;
	[SerializeField] protected string levelUpTitleID;
	[SerializeField] protected string levelUpInfoID;
	[SerializeField] private GameObject levelTw;
	[SerializeField] private float time = 0f;
	
	public void Init(int level, int scoreFactor)
	{
		levelTw.SetVisible(false);
		background.SetVisible(false);
		// For example, a title of "Level {0}" with level 5 gives "Level 5", then a newline and the
		// info line with the score factor.
		title.text = levelUpTitleID.Localized().Replace("{0}", level.ToString()) + '\n' + levelUpInfoID.Localized().Replace("{0}", scoreFactor.ToString());
	}
	
	public void FadeOut()
	{
		levelTw.SetVisible(false,time);
	}
	
	public void FadeIn()
	{
		pControl.ActivatePanels();
		levelTw.SetVisible(true,time);
	}

	public void Deactivate()
	{
		levelTw.SetVisible(false, time);	
		background.SetVisible(false, time);
		this.gameObject.InvokeWithDelay(time,pControl.DeactivatePanels);
	}
}
