/*
 * Fits a confirm dialog around its text. The label wraps at maxWidth, the background stretches to
 * fit the scaled text, margins and button height, and the yes and no buttons are pinned inside its
 * bottom right and bottom left corners.
 */
using UnityEngine;

public class UIConfirmDialog : MonoBehaviour
{
	public UILabel textLabel;
	
	public UISprite shadow;
	public UISlicedSprite background;
	
	public UIButtonMessage yesButton;
	public UIButtonMessage noButton;
	public UISlicedSprite biggestButtonBackground;
	
	public Vector2 upperTextOffset;
	public Vector2 bottomButtonsOffset;
	public float textButtonsInterval;
	
	public Vector3 textAndButtonOffset = Vector3.zero;
	
	Vector2 textSize;
	Vector3 textPosition;
	Vector3 backgroundSize;
	
	Vector3 noButtonPosition;
	Vector3 yesButtonPosition;
	
	Object data;
	
	public void InitWithText(string initText, int maxWidth)
	{
		textLabel.lineWidth = maxWidth;
		textLabel.text = initText;
		
		textSize = textLabel.relativeSize * textLabel.cachedTransform.localScale.x;
		
		backgroundSize = Vector3.one;
		backgroundSize.x = textSize.x + 2*upperTextOffset.x;
		// Example: text height 60, upperTextOffset.y 20, interval 10, button height 40 and
		// bottomButtonsOffset.y 30 give a height of 160.
		backgroundSize.y = textSize.y + upperTextOffset.y + textButtonsInterval + biggestButtonBackground.transform.localScale.y + bottomButtonsOffset.y;
		
		background.transform.localScale = backgroundSize;
		
		// bottomButtonsOffset.x is the distance from the side edge to each button's center.
		yesButtonPosition.x = background.transform.localPosition.x + backgroundSize.x/2 - bottomButtonsOffset.x;
		yesButtonPosition.y = background.transform.localPosition.y - backgroundSize.y/2 + bottomButtonsOffset.y;
		yesButton.transform.localPosition = yesButtonPosition + textAndButtonOffset;
		
		noButtonPosition.x = background.transform.localPosition.x - backgroundSize.x/2 + bottomButtonsOffset.x;
		noButtonPosition.y = background.transform.localPosition.y - backgroundSize.y/2 + bottomButtonsOffset.y;
		noButton.transform.localPosition = noButtonPosition + textAndButtonOffset;
		
		// Centers the widest text line horizontally: left edge plus half the space left beside
		// that line.
		textPosition.x = background.transform.localPosition.x - backgroundSize.x/2 + (backgroundSize.x - TextTools.MaxStringLength(textLabel))/2;
		textPosition.y = background.transform.localPosition.y + backgroundSize.y/2 - upperTextOffset.y;
		textPosition.z = -1;
		textLabel.transform.localPosition = textPosition + textAndButtonOffset;
	}
}
