/*
 * Sets the NGUI root's manual height by orientation: portraitHeight (1024 by default) for either
 * portrait orientation, landscapeHeight (768) for any other value.
 */
using UnityEngine;

public class GUISizeSetup : MonoBehaviour
{
	public UIRoot root;
	public int portraitHeight = 1024;
	public int landscapeHeight = 768;

	public void UpdateSizeGUI(ScreenOrientation orient)
	{
		bool portrait = orient == ScreenOrientation.Portrait || orient == ScreenOrientation.PortraitUpsideDown;
		root.manualHeight = portrait ? portraitHeight : landscapeHeight;
	}
}
