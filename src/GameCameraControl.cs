/*
 * Switches the orthographic camera's size to portraitSize for either portrait orientation and to
 * landscapeSize for any other orientation value.
 */
using UnityEngine;

public class GameCameraControl : MonoBehaviour
{
	public Camera gameCamera;
	public float portraitSize;
	public float landscapeSize;

	public void UpdateSize(ScreenOrientation orient)
	{
		bool portrait = orient == ScreenOrientation.Portrait || orient == ScreenOrientation.PortraitUpsideDown;
		gameCamera.orthographicSize = portrait ? portraitSize : landscapeSize;
	}
}
