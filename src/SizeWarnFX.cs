/*
 * Scales the warning effect to the screen aspect and the camera zoom. For a 640 by 960 screen and
 * orthographic size 5, X = 0.075 * (640 / 960) * (480 / 320) * 5 = 0.375, and Z = 0.075 * 1.5 *
 * 1.3334 * 5 ≈ 0.75. Y stays 1.
 */
using UnityEngine;

public class SizeWarnFX : MonoBehaviour {

	[SerializeField]private		Transform		FX;
	
	private readonly	float 	baseHeight 		= 480f;
	private	readonly	float 	baseWidth 		= 320f;
	private readonly	float	baseXScale 		= .075f;

	public 	void 			UpdateWarnFXSize()
	{
		FX.localScale = new Vector3(baseXScale * Screen.width/Screen.height * baseHeight / baseWidth * Camera.mainCamera.orthographicSize, 1f ,   
		                                baseXScale * baseHeight/baseWidth * 1.3334f * Camera.mainCamera.orthographicSize);
		
	}
}
