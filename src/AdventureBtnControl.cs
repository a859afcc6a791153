/*
 * Shows and hides a button and its title: the label's color is tweened and a glow animation plays
 * forward on show and in reverse on hide. The pingPong flag records whether the title is shown, so
 * repeated show or hide calls do not restart the effects. While the flag is set, TweenDone
 * alternates the label between showColor and hideColor. ShowButton acts after a delay and only if
 * the Lobby screen is current at that moment, and Locked stops the title from appearing.
 */
using UnityEngine;

public class AdventureBtnControl : SingletonMonoBehaviour<AdventureBtnControl>
{
	public BoxCollider btn;
	public TweenColor label;
	public BRASALIAAnimator glowEffect;
	public Color showColor;
	public Color hideColor;
	public float pingPongTime = 1f;
	
	private bool pingPong;
	private bool locked;
	private float showDelay;
	
	public void HideButton()
	{
		btn.enabled = false;
		HideTitle();
	}
	
	public void HideTitle()
	{
		if(pingPong){
			// Fades to showColor with zero alpha in half of pingPongTime, so hiding takes half as
			// long as showing.
			TweenColor.Begin(label.gameObject, pingPongTime / 2, new Color(showColor.r,showColor.g,showColor.b,0));
			glowEffect.PlayAnimation(BRASALIAAnimator.AnimType.Once, BRASALIAAnimator.Direction.Reverse, false);
		}
		pingPong = false;
	}
	
	private void ShowTitle()
	{
		if(!locked)
		{
			if(!pingPong){
			  TweenColor.Begin(label.gameObject, pingPongTime, showColor);
			  glowEffect.PlayAnimation(BRASALIAAnimator.AnimType.Once, BRASALIAAnimator.Direction.Forward, false);
			}
			pingPong = true;
		}
	}
	
	public void ShowButton()
	{	
		// showDelay starts at 0, so the first successful show is immediate; it is then set to 0.5,
		// so later calls wait half a second.
		gameObject.InvokeWithDelay(showDelay, ()=>{
			if(SingletonMonoBehaviour<BRASALIAScreenManager>.Instance.CurrentScreen == BRASALIAScreenIDEnum.Lobby)
			{
				btn.enabled = true;
				ShowTitle();
				showDelay = 0.5f;
			}
		});
		
	}
	
	public void Locked()
	{
		locked = true;
	}
	
	public void UnLocked()
	{
		locked = false;
	}
	
	private void TweenDone()
	{
		if(pingPong){
			TweenColor.Begin(label.gameObject, pingPongTime, label.to == hideColor ? showColor : hideColor);
		}
	}
}
