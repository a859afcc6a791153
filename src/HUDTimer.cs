/*
 * Drives the level timer display: a countdown label, a slider, and an animation sampled to match
 * the fraction of level time left. It also shows a short "+N Sec" label when time is added. A
 * positive tick shows the bar and zero or less hides it. The added-time label is sequenced through
 * the colour tween's done callback, with a hold that Update measures in real time. Subscription to
 * the main timer is explicit, through Setup or SubscribeToEvents.
 */
using UnityEngine;

public class HUDTimer : SingletonMonoBehaviour<HUDTimer>
{
	[SerializeField] private UILabel timeLabel;
	[SerializeField] private UISlider timeBar;
	[SerializeField] private Animation timeBarEffect;
	
	[SerializeField] private UILabel addTimeLabel;
	[SerializeField] private BRASALIAAnimator addTimeBarEffect;
	
	[SerializeField] private Transform timeGlow;
	
	[SerializeField] private float showTimeBar = 0.2f;
	[SerializeField] private float limitWarningTime = 15;
	[SerializeField] private Color warningColor = Color.red;
	
	[SerializeField] private float delayShowAddTime = 5.0f;
	[SerializeField] private float limitShowAddTime = 5.0f;

	private bool labelLocked = false;
	
	private bool timerWork = false;
	private bool showFlag = false;
	
	TweenColor tw;
	float addCountTime = 0f;
	float startTimeShow = 0f;

	BRASALIATweeningColor twLabelColor;

	/*	mono	*/
	
	private void Start()
	{
		twLabelColor = addTimeLabel.GetComponent<BRASALIATweeningColor>();
		twLabelColor.SetTweeningDoneDelegate(FadeDone);
		
		if (Game.MainTimer != null)
		{
			// Pushes the current time left at once, so visibility and the label match the timer
			// without waiting for its first tick.
			OnTickChaged(this, Game.MainTimer.GetTimeLeft());
		}
	}
	
	private void Update()
	{
		// The bar follows the unrounded time every frame while the timer runs, so it moves
		// smoothly between integer ticks; for example, 45 s left of a 60 s level gives 0.75.
		if (Game.MainTimer != null && !Game.MainTimer.isPaused && Game.MainTimer.GetNotRoundTimeLeft() > 0f)
		{
			UpdateTimeBar(Game.MainTimer.GetNotRoundTimeLeft() / Game.Instance.CurrentLevel.levelTime);
		}
		
		// Real time is used so the hold before tweening the added-time label back to its start
		// colour is not affected by time scale.
		if(timerWork && (Time.realtimeSinceStartup - startTimeShow > delayShowAddTime))
		{
			timerWork = false;
			startTimeShow = 0;
			
			twLabelColor.duration = showTimeBar;
			twLabelColor.SetStartColor();
		}
	}
	
	public void SubscribeToEvents()
	{
		if(Game.MainTimer != null)
		{
			Game.MainTimer.Tick += OnTickChaged;
			Game.MainTimer.TimeAdded += OnTimeAdded;
		}
	}
	
	public void UnsubscribeFromEvents()
	{
		if(Game.MainTimer != null)
		{
			Game.MainTimer.Tick -= OnTickChaged;
			Game.MainTimer.TimeAdded -= OnTimeAdded;
		}
	}
	
	private void OnTimeAdded(object sender, float addTime)
	{
		UpdateTimeBar(Game.MainTimer.GetNotRoundTimeLeft() / Game.Instance.CurrentLevel.levelTime);
		OnTickChaged(this, Game.MainTimer.GetTimeLeft());
		
		// Smaller additions only refresh the bar and label. Larger ones are stored for FadeDone to
		// print, and the label sequence starts only while the bar is shown.
		if (addTime >= limitShowAddTime)
		{
			addCountTime = addTime;
			
			if (showFlag)
			{
				timerWork = false;
				addTimeBarEffect.PlayAnimation();
				
				twLabelColor.duration = showTimeBar;
				twLabelColor.SetStartColor();
			}
		}
	}
	
	private void OnTickChaged(object sender, int timeLeft)
	{
		if(timeLeft > 0)
		{
			Show();
		}
		else
		{
			Hide();
		}

		timeLabel.text = CreateTimeTitle(timeLeft);
	}
	
	private string CreateTimeTitle(int timeLeft)
	{
		// With limitWarningTime 15, a value of 16 gives a plain "00:16", while 15 is wrapped in
		// warningColor.
		return timeLeft > limitWarningTime ? 
					HUDTools.CreateTimerLabel(timeLeft) : HUDTools.PaintString(warningColor, HUDTools.CreateTimerLabel(timeLeft));
	}
	
	private void UpdateTimeBar(float percent)
	{
		percent = Mathf.Clamp01(percent);
		
		if (!timeBarEffect.isPlaying)
		{
			timeBarEffect.Play();
		}

		timeBar.sliderValue = percent;
		// Each clip is scrubbed to length times (1 - percent), so a full bar samples time 0 and an
		// empty bar samples the clip end.
		foreach (AnimationState state in timeBarEffect)
		{
			state.time = state.length * (1 - percent);
		}

		// Enabling only for Sample and then disabling poses the animation at the chosen time
		// without letting it advance on its own.
		timeBarEffect.enabled = true;
		timeBarEffect.Sample();
		timeBarEffect.enabled = false;
	}
	
	/*	show/hide	*/
	
	private void Show(bool visible)
	{
		// Acts only on an actual change, so repeated ticks with the same sign do not restart the
		// fades or glow.
		if (showFlag != visible)
		{
			showFlag = visible;
			
			twLabelColor.duration = showTimeBar;
			
			timeLabel.gameObject.SetVisible(visible, showTimeBar, true);
			timeBar.gameObject.SetVisible(visible, showTimeBar, true);
			
			if(visible)
			{
				twLabelColor.SetEndColor();
				
				timeBarEffect.gameObject.SetActiveRecursively(true);
				
				timeGlow.animation.Play("GlowAdd");
			}
			else
			{
				twLabelColor.SetStartColor();
				
				timeGlow.animation.Play("GlowEnd");
				// Deactivation of the bar effect waits for the length of the GlowEnd clip.
				gameObject.InvokeWithDelay(timeGlow.animation["GlowEnd"].length, ()=>{
					
					timeBarEffect.gameObject.SetActiveRecursively(false);
					
				});
			}
		}
	}
	
	void FadeDone(BRASALIATweening tw)
	{
		// A tween that finished with fromSet starts the hold that Update ends after
		// delayShowAddTime. Otherwise the pending amount is written, or the label is cleared, and
		// the label is tweened to its end colour.
		if (tw.fromSet)
		{
			startTimeShow = Time.realtimeSinceStartup;
			timerWork = true;
		}
		else
		{
			twLabelColor.duration = showTimeBar;
			
			if (addCountTime > 0)
			{
				// Adding 0.5 before the int cast rounds positive amounts to the nearest second;
				// for example, 7.6 becomes "+8".
				addTimeLabel.text = "+" + ((int)(addCountTime + 0.5f)).ToString() + " " + "Sec".Localized();
				addCountTime = 0;
			}
			else
			{
				addTimeLabel.text = string.Empty;
			}
			
			twLabelColor.SetEndColor();
		}
	}

	/// <summary>
	/// Subscriptions are not deduplicated, so each Setup call needs a matching
	/// UnsubscribeFromEvents. Rerunning Start refetches the tween and pushes the current time.
	/// </summary>
	public void Setup()
	{
		SubscribeToEvents();
		Start();
	}

	public Transform GetGlowTransform()
	{
		return timeGlow;
	}
	
	public bool IsHidden 
	{
		get { return !showFlag; }
	}
	
	public void Show()
	{
		if(showFlag)
		{
			return;
		}
		
		Show(true);
	}
	
	public void Hide()
	{
		if(!showFlag)
		{
			return;
		}
		
		// Hiding also resets the ability button controller's state before the bar fades out.
		SingletonMonoBehaviour<AbilityBtnController>.Instance.ResetButtonState(false);
		Show(false);
	}
}
