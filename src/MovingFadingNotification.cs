using UnityEngine;

// A board text that rises by moveDistance while it fades out over fadeOutTime, then removes itself.
public class MovingFadingNotification : MonoBehaviour
{
	public UILabel label;
	public float offset = 0.5f;
	public float moveDistance = 1f;
	public float fadeOutTime = 1f;
	// the text is this part of the screen height
	public float screenHeightPart = 0.05f;

	private Vector3 startPosition;
	private float elapsed = -1f;

	public virtual float Offset
	{
		get { return offset; }
	}

	protected void OnEnable()
	{
		Game.onGameEnd += onEndGame;
	}

	protected void OnDisable()
	{
		Game.onGameEnd -= onEndGame;
	}

	public virtual void Show()
	{
		Scale();
		transform.localPosition += Vector3.up * Offset;
		startPosition = transform.localPosition;
		elapsed = 0f;

		Color clear = label.color;
		clear.a = 0f;
		TweenColor.Begin(label.gameObject, fadeOutTime, clear);
		Destroy(gameObject, fadeOutTime);
	}

	public virtual void Scale()
	{
		label.transform.localScale = new Vector3(Screen.height * screenHeightPart, Screen.height * screenHeightPart, 1f);
	}

	protected void Update()
	{
		if (elapsed < 0f)
		{
			return;
		}

		elapsed += Time.deltaTime;
		transform.localPosition = startPosition + Vector3.up * (moveDistance * Mathf.Clamp01(elapsed / fadeOutTime));
	}

	protected virtual void onEndGame()
	{
		elapsed = -1f;
		label.enabled = false;
	}
}
