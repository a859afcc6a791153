/*
 * Builds a tooltip from a localized text and a sprite inside a sliced background, then fades it
 * out and destroys it. InitWithTextAndImage sizes the background to fit the image and the text,
 * puts the image at the left edge and the text in the space that remains, and places the continue
 * label near the bottom-right corner. The collider is then given the background's size. Close can
 * optionally send an unpause message, fades the parts through their TweenColor components, and
 * runs only once because of isClosing.
 */
using UnityEngine;

public class UIImageTooltip : MonoBehaviour
{
	public UISlicedSprite background;
	public UILabel textLabel;
	public UISprite image;
	public UILabel continueLabel;
	public TweenColor shadow;
	public string continueTextKey;
	public Vector2 offset;
	public Vector2 offsetBig;
	public Vector3 continueOffset;
	[HideInInspector]
	public bool needPause = false;
	private Vector2 textSize;
	private Vector3 textPosition;
	private Vector3 continueTextSize;
	private Vector3 continuePosition;
	private Vector3 imagePosition;
	private Vector3 backgroundSize;
	private bool isClosing = false;
	private Object data;

	public bool IsClosing
	{
		get
		{
			return isClosing;
		}
	}

	public void InitWithTextAndImage(string initTextKey, string initImageKey, int maxWidth, bool needPause)
	{
		image.spriteName = initImageKey;
		image.MakePixelPerfect();
		image.spriteName = initImageKey;
		image.MakePixelPerfect();
	
		textLabel.lineWidth = maxWidth;
		textLabel.text = LocalizationManager.GetText(initTextKey);
		continueLabel.text = LocalizationManager.GetText(continueTextKey);
		// Sizes are scaled by the label's x scale to turn relative size into local units.
		textSize = textLabel.relativeSize * textLabel.cachedTransform.localScale.x;
		continueTextSize = continueLabel.relativeSize * continueLabel.cachedTransform.localScale.x;
		backgroundSize = Vector3.one;
		// Width is text plus image plus three gaps, one on each side and one between. For example,
		// text 200, image 64 and offset.x 10 give 294.
		backgroundSize.x = textSize.x + image.transform.localScale.x + offset.x * 3;
		// If the image is taller than the text, the height follows the image plus offset.y on each
		// side. Otherwise it follows the text plus offsetBig.y on each side.
		if (textSize.y + offset.x < image.transform.localScale.y)
		{
			backgroundSize.y = image.transform.localScale.y + offset.y * 2;
		}
		else
		{
			backgroundSize.y = textSize.y + offsetBig.y * 2;
		}
				
		background.transform.localScale = backgroundSize;
		
		// Puts the image's left edge offset.x in from the background's left edge. With a
		// background at 0 and width 294, this is -147 + 32 + 10 = -105.
		imagePosition.x = background.transform.localPosition.x - backgroundSize.x / 2 + image.transform.localScale.x / 2 + offset.x;
		imagePosition.y = background.transform.localPosition.y;
		image.transform.localPosition = imagePosition;
		
		// Skips the image's width, then centres the widest text line, measured by
		// TextTools.MaxStringLength, in the width that is left.
		textPosition.x = background.transform.localPosition.x 
						- backgroundSize.x / 2 
						+ image.transform.localScale.x
						+ ((backgroundSize.x - image.transform.localScale.x - offset.x - TextTools.MaxStringLength(textLabel)) / 2) 
						+ offset.x;
		textPosition.y = background.transform.localPosition.y;
		// A z of -1 draws the text in front of the background.
		textPosition.z = -1;
		textLabel.transform.localPosition = textPosition;
		
		continuePosition.x = background.transform.localPosition.x + backgroundSize.x / 2
							- continueOffset.x;
		// Places the continue label continueOffset in from the bottom-right corner, raised by half
		// its own height.
		continuePosition.y = background.transform.localPosition.y - backgroundSize.y / 2 + continueOffset.y + continueTextSize.y / 2;
		continueLabel.transform.localPosition = continuePosition;
		GetComponent<BoxCollider>().size = background.transform.localScale;
	}
	
	public void InitWithTextAndImage(string dataKey, int maxWidth, bool needPause)
	{
		InitWithTextAndImage(dataKey, dataKey, maxWidth, needPause);
	}

	public void Close()
	{
		if (!IsClosing)
		{
			if (needPause)
			{
				SingletonMonoBehaviour<TooltipsWrapper>.Instance.messagesTarget.SendMessage(SingletonMonoBehaviour<TooltipsWrapper>.Instance.unpauseMethodName);
			}
			AudioController.Play("ButtonClick");
			isClosing = true;
			textLabel.GetComponent<TweenColor>().Toggle();
			background.GetComponent<TweenColor>().Toggle();
			image.GetComponent<TweenColor>().Toggle();
			shadow.Toggle();
			// Destruction waits for the text tween's duration so the fades can finish.
			Destroy(gameObject, textLabel.GetComponent<TweenColor>().duration);
		}
	}
}
