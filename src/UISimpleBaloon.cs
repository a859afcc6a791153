/*
 * Shows a text balloon whose background is the text size plus cornerTextOffset on each side. It
 * fades out and destroys itself after lifeTime seconds, or sooner through Close, which also plays
 * a click sound. isClosing makes sure the fade and destroy happen only once, whichever path comes
 * first.
 */
using UnityEngine;
using System.Collections;

public class UISimpleBaloon : MonoBehaviour
{
	public UILabel textLabel;
	public UISlicedSprite background;
	public float lifeTime = 3.0f;
	public Vector2 cornerTextOffset;
	
	private Vector2 textSize;
	private Vector3 textPosition;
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

	public void InitWithText(string initText, int maxWidth)
	{
		textLabel.lineWidth = maxWidth;
		textLabel.text = initText;
		textSize = textLabel.relativeSize * textLabel.cachedTransform.localScale.x;
		backgroundSize = Vector3.one;
		backgroundSize.x = textSize.x + cornerTextOffset.x * 2;
		backgroundSize.y = textSize.y + cornerTextOffset.y * 2;
		background.transform.localScale = backgroundSize;		
		// Centres the widest line horizontally in the background. With the background at 0, width
		// 220 and a widest line of 180, x is -110 + 20 = -90.
		textPosition.x = background.transform.localPosition.x - backgroundSize.x / 2  + (backgroundSize.x - TextTools.MaxStringLength(textLabel)) / 2;
		textPosition.z = -1;
		textLabel.transform.localPosition = textPosition;
		GetComponent<BoxCollider>().size = background.transform.localScale;
	}

	public void Close()
	{
		AudioController.Play("ButtonClick");
		AutoClose();
	}

	public void AutoClose()
	{
		if (!IsClosing)
		{
			isClosing = true;
			textLabel.GetComponent<TweenColor>().Toggle();
			background.GetComponent<TweenColor>().Toggle();
			// Destruction waits for the text tween's duration so the fade can finish.
			Destroy(gameObject, textLabel.GetComponent<TweenColor>().duration);
		}
	}

	/// <summary>
	/// Unity runs Start as a coroutine, so the balloon closes by itself after lifeTime seconds.
	/// </summary>
	protected virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(lifeTime);
		AutoClose();
	}
}
