/*
 * ShowTabs sets up the tab buttons. It slides a closed window in, or runs an open one through the
 * same out-and-back slide a button uses. nextTabName links a hide to the next show: when it is
 * set, OnMoveDone swaps the tab; otherwise it treats the hide as a close. isOpen keeps ShowTabs
 * and CloseWindow from opening or closing twice.
 */
using System;
using UnityEngine;

// The sliding window that shows the tabs of TabsContainer; its BRASALIATweeningPosition moves it in and out.
// A tab button slides the window out, swaps the tab and slides it back; WindowMoveEnd follows every finished move.
public class TabbedWindow : SingletonMonoBehaviour<TabbedWindow>
{
	public NGLUIGroupBox tabButtons;
	public GameObject closeButton;
	public Animation addCoinsEffect;

	[HideInInspector]
	public string activeTabName;

	public event EventHandler WindowClosed;
	public event EventHandler WindowMoveEnd;

	private BRASALIATweeningPosition tw;
	/// <summary>
	/// Tab names in button order; OnTabButton looks a name up by the pressed button's position.
	/// </summary>
	private string[] shownTabs = new string[0];
	private string nextTabName;
	private bool isOpen;

	protected override void Awake()
	{
		base.Awake();
		tw = GetComponent<BRASALIATweeningPosition>();
		tw.AddTweeningDoneDelegate(OnMoveDone);
		tabButtons.ButtonTrigger += OnTabButton;
	}

	public void ShowTabs(int activeIndex, params string[] tabNames)
	{
		shownTabs = tabNames;

		int i = 0;
		foreach (NGLUICheckBoxElement element in tabButtons.GroupElements)
		{
			// Buttons past the number of names are hidden, e.g. three names and five buttons hide
			// the last two.
			element.gameObject.SetActiveRecursively(i++ < tabNames.Length);
		}
		tabButtons.SetChecked(activeIndex);

		if (isOpen)
		{
			ChangeTab(tabNames[activeIndex]);
		}
		else
		{
			isOpen = true;
			SetActiveTab(tabNames[activeIndex]);
			tw.SetShowPos();
		}
	}

	public void BlockCloseBtn(bool block)
	{
		closeButton.collider.enabled = !block;
	}

	public void CloseWindow()
	{
		if (isOpen)
		{
			isOpen = false;
			// Dropping a pending tab makes OnMoveDone treat this hide as a close rather than a tab
			// swap.
			nextTabName = null;
			tw.SetHidePos();
		}
	}

	public void CloseWindowAndShowPrevScreenBtn()
	{
		AudioController.Play("ButtonTap");
		CloseWindow();
		BRASALIAScreenManager.Instance.ShowPrevScreen();
	}

	public void PlayAddCoinsEffect()
	{
		addCoinsEffect.Play();
	}

	private void OnTabButton(object sender, EventArgs e)
	{
		AudioController.Play("ButtonTap");
		ChangeTab(shownTabs[tabButtons.IndexOf((NGLUICheckBoxElement)sender)]);
	}

	private void ChangeTab(string tabName)
	{
		nextTabName = tabName;
		tw.SetHidePos();
	}

	private void SetActiveTab(string tabName)
	{
		foreach (Tab tab in TabsContainer.Instance.Tabs)
		{
			tab.SetActivated(tab.name == tabName);
		}
		activeTabName = tabName;
	}

	private void OnMoveDone(BRASALIATweening tween)
	{
		if (tween.toSet)
		{
			if (nextTabName != null)
			{
				SetActiveTab(nextTabName);
				nextTabName = null;
				tw.SetShowPos();
				return;
			}

			if (WindowClosed != null)
			{
				WindowClosed(this, EventArgs.Empty);
			}
			// After a close the last tab is deactivated, so its children stay hidden until it is
			// shown again.
			TabsContainer.Instance.GetTab(activeTabName).SetActivated(false);
		}

		if (WindowMoveEnd != null)
		{
			WindowMoveEnd(this, EventArgs.Empty);
		}
	}
}
