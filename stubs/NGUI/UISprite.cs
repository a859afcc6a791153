// Stands in for NGUI's UISprite: a widget showing a named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	// Every sprite of the stand-in atlas has this size in pixels.
	public static readonly Vector3 spriteSize = new Vector3(64f, 64f, 1f);

	public string spriteName;

	public void MakePixelPerfect()
	{
		transform.localScale = spriteSize;
	}
}
