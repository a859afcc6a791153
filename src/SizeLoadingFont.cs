/*
 * Scales a label by screen orientation. Both portrait orientations use portraitScale and every
 * other orientation uses landscapeScale, applied evenly on all axes.
 */
using UnityEngine;

public class SizeLoadingFont : SingletonMonoBehaviour<SizeLoadingFont>
{
	public UILabel label;
	public float portraitScale;
	public float landscapeScale;

	public void UpdateFont()
	{
		bool portrait = Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
		label.transform.localScale = Vector3.one * (portrait ? portraitScale : landscapeScale);
	}
}
