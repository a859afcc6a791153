/*
 * Switches the loading screen between portrait and landscape layouts whenever the screen
 * orientation changes. It moves the progress bar, swaps the logo material and scale, and sets the
 * UIRoot height to match the logo.
 */
using UnityEngine;

public class LoadingOrientationControl : MonoBehaviour {
	public UIRoot myUIRoot;
	public Transform loadingProgressBar;
	public Transform logoBar;
	public Material logoPortraitMaterial;
	public Material logoLandscapeMaterial;

	private ScreenOrientation currOrient;

	void OnEnable()
	{
		// Checks the orientation as soon as the object is enabled instead of waiting for the next
		// frame. currOrient is kept across disables, so nothing changes if the orientation is the
		// same.
		Update();
	}

	void Update () {
		if (Screen.orientation != currOrient) {
			currOrient = Screen.orientation;		
			SetOrientation(currOrient);
		}
	}
	
	private void SetOrientation(ScreenOrientation orient) {
		if( orient == ScreenOrientation.Portrait || orient == ScreenOrientation.PortraitUpsideDown ) {
			loadingProgressBar.localPosition = Vector3.zero;
			logoBar.GetComponent<UITexture>().material = logoPortraitMaterial;
			logoBar.localScale = new Vector3(768,1024,0);
			// UIRoot height follows the logo's height, 1024 in portrait and 768 in landscape.
			myUIRoot.manualHeight = 1024;
		}else if( orient == ScreenOrientation.LandscapeLeft || orient == ScreenOrientation.LandscapeRight ) {
			loadingProgressBar.localPosition = new Vector3(0,114.7f,0);
			logoBar.GetComponent<UITexture>().material = logoLandscapeMaterial;
			logoBar.localScale = new Vector3(1024,768,0);
			myUIRoot.manualHeight = 768;
		}
	}
}
