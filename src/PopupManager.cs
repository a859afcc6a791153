/*
 * Keeps one message window for the scene and hides it at Awake. ShowMessage stores the two button
 * actions, and Close plays a click, hides the window and then runs the stored action.
 */
using UnityEngine;

// The message box: a text with one button, or two when a second button is given; either button closes it, then acts.
public class PopupManager : SingletonMonoBehaviour<PopupManager>
{
	public GameObject messageWindow;
	public UILabel messageLabel;
	public GameObject firstButton;
	public GameObject secondButton;

	private MessageBtnData first;
	private MessageBtnData second;
	private bool isShowed;

	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(firstButton).onClick += OnFirstButton;
		UIEventListener.Get(secondButton).onClick += OnSecondButton;
		messageWindow.SetActiveRecursively(false);
	}

	public void ShowMessage(string text, int maxWidth, MessageBtnData firstBtn, MessageBtnData secondBtn)
	{
		first = firstBtn;
		second = secondBtn;

		messageWindow.SetActiveRecursively(true);
		// With no second action the second button stays hidden, so only the first can close the
		// window.
		secondButton.SetActiveRecursively(second != null);
		// A maxWidth of zero or less keeps the label's current line width.
		if (maxWidth > 0)
		{
			messageLabel.lineWidth = maxWidth;
		}
		messageLabel.text = text;
		isShowed = true;
	}

	public bool IsMessageShowed()
	{
		return isShowed;
	}

	private void OnFirstButton(GameObject go)
	{
		Close(first);
	}

	private void OnSecondButton(GameObject go)
	{
		Close(second);
	}

	private void Close(MessageBtnData button)
	{
		AudioController.Play("ButtonClick");
		isShowed = false;
		messageWindow.SetActiveRecursively(false);
		// The window is hidden before the action runs, so an action that opens a new message
		// leaves that message showing.
		button.Call();
	}
}
