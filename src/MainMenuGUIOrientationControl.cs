/*
 * Rearranges the main-menu layout whenever the device orientation changes. Update compares
 * Screen.orientation with the last value it saw and, on a change, calls SetOrientation. That
 * method moves and rotates the bars, re-anchors the share buttons and rescales the credits
 * background, then has the size and font helpers refresh for the new orientation.
 */
using UnityEngine;

public class MainMenuGUIOrientationControl : MonoBehaviour
{
	public GUISizeSetup guiSizeControl;
	public UIAnchor shareButtonsAncher;

	public Transform tabsWindowBar;
	public Transform collectionsBar;
	public Transform leaderboardsBar;
	public Transform optionsBar;
	public Transform creditsBackground;

	/// <summary>
	/// Holds the enum's default value until the first Update, so any other reported orientation
	/// applies a layout on the first frame.
	/// </summary>
	private ScreenOrientation currOrient;

	void Update()
	{
		if (Screen.orientation != currOrient)
		{
			currOrient = Screen.orientation;
			SetOrientation(currOrient);
		}
	}
	
	/// <summary>
	/// Portrait anchors the share buttons at the bottom, unrotated, with the bars at y 135.
	/// Landscape anchors them on the left, rotated 270 degrees about Z, with the bars rotated 90
	/// degrees and lowered to y 115, the tab bar moved down 45, and the credits background widened
	/// from 450 to 550. Any other orientation value skips both branches but still reaches the size
	/// and font refresh.
	/// </summary>
	void SetOrientation(ScreenOrientation orient)
	{
		if (orient == ScreenOrientation.Portrait || orient == ScreenOrientation.PortraitUpsideDown)
		{
			shareButtonsAncher.side = UIAnchor.Side.Bottom;
			shareButtonsAncher.transform.localEulerAngles = Vector3.zero;

			tabsWindowBar.localPosition = Vector3.zero;

			collectionsBar.localPosition = new Vector3(0.0f, 135.0f, 0.0f);
			collectionsBar.localEulerAngles = Vector3.zero;

			leaderboardsBar.localPosition = new Vector3(-185.0f, 135.0f, 0.0f);
			leaderboardsBar.localEulerAngles = Vector3.zero;
			
			optionsBar.localPosition = new Vector3(185.0f, 135.0f, 0.0f);
			optionsBar.localEulerAngles = Vector3.zero;

			creditsBackground.localScale = new Vector3(450.0f, 1200.0f, 0.0f);
		}
		else if (orient == ScreenOrientation.LandscapeLeft || orient == ScreenOrientation.LandscapeRight || orient == ScreenOrientation.Landscape)
		{
			shareButtonsAncher.side = UIAnchor.Side.Left;
			shareButtonsAncher.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 270.0f);

			tabsWindowBar.localPosition = new Vector3(0.0f, -45.0f, 0.0f);

			collectionsBar.localPosition = new Vector3(0.0f, 115.0f, 0.0f);
			collectionsBar.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);

			leaderboardsBar.localPosition = new Vector3(-185.0f, 115.0f, 0.0f);
			leaderboardsBar.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);

			optionsBar.localPosition = new Vector3(185.0f, 115.0f, 0.0f);
			optionsBar.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);

			creditsBackground.localScale = new Vector3(550.0f, 1200.0f, 0.0f);
		}

		guiSizeControl.UpdateSizeGUI(orient);
		SizeLoadingFont.Instance.UpdateFont();
	}
}
