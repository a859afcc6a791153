/*
 * Shows a notice with an icon and a label when an ability comes from a chest, then flies the icon
 * and board to a target and triggers that target's IReachedFX. ShowFX puts the icon and board back
 * at their first recorded transforms, fills in the text, sizes the background and starts the glow
 * after a delay. Animation events, relayed by OnAnimationCompleteEventListener, then drive the
 * fade in, fade out, movement and completion. isPlaying locks out new notices and is cleared only
 * in OnAnimationComplete. TransformCopier and its Revert extension save and restore position,
 * scale and rotation.
 */
using UnityEngine;

/// <summary>
/// Snapshot of a transform's world position, local scale and world rotation. Revert writes it back,
/// undoing a flight to a target.
/// </summary>
public class TransformCopier
{
	public Vector3 position;
	public Vector3 scale;
	public Quaternion rotation;
	
	public TransformCopier(Transform transform)
	{
		Copy(transform);
	}
	
	public void Copy(Transform transform)
	{
		position = transform.position;
		scale = transform.localScale;
		rotation = transform.rotation;
	}
}

public static class TransformCopierHelper
{
	public static void Revert(this Transform transform, TransformCopier copy)
	{
		transform.position   = copy.position;
		transform.localScale = copy.scale;
		transform.rotation   = copy.rotation;
	}
}


public class AbilityFromChestFXControl : SingletonMonoBehaviour<AbilityFromChestFXControl>
{
    public  GameObject fx;
    public  GameObject Bar;
    public  UILabel uiLabel;
    public  GameObject background;
    public  UISlicedSprite barSprite;
    public  UISprite iconSprite;
    public  UISprite board;
    /// <summary>
    /// Transform the icon and board fly to; when it is null they stay in place and no IReachedFX is
    /// called.
    /// </summary>
    public  Transform currentTarget;
    /// <summary>
    /// REPAIR is the default and is handled apart: it is never forwarded to the ability button, and
    /// its flight is skipped while the HUD or a popup is showing.
    /// </summary>
    public  AbilityType currentAbilityType;
    
    /// <summary>
    /// Taken on the first ShowFX and never replaced, so every later run restores the original
    /// placement.
    /// </summary>
    public  TransformCopier boardCopy;
    public  TransformCopier iconCopy;
	
	/// <summary>
	/// Seconds for the colour fades; fadeOutTime also sets the flight duration.
	/// </summary>
	public  float fadeInTime  = 0.2f;
	public  float fadeOutTime = 0.22f;
	/// <summary>
	/// Wait in seconds before StartFx.
	/// </summary>
	public  float delay       = 0.6f;
	public  bool isPlaying;

    /// <summary>
    /// Tweens created by the fade and movement callbacks, kept so the matching complete callback
    /// can destroy them.
    /// </summary>
    private TweenColor     iconTweenColor;
    private TweenColor     labelTweenColor;
    private TweenColor     barTweenColor;
    private TweenColor     boardTweenColor;
    private TweenTransform iconTweenTransform;
    private TweenTransform boardTweenTransform;

    public void ShowFX(string notificationText, string spriteName, Transform target = null, AbilityType abilityType = AbilityType.REPAIR)
    {
		// While a notice is running, a different ability other than REPAIR goes straight to its
		// button effect; any other request is dropped.
		if (isPlaying) 
		{
			if (abilityType != currentAbilityType && abilityType != AbilityType.REPAIR)
				AbilityBtnController.Instance.ShowFX(abilityType);

			return;
		}
		
		// No notice starts while the level-up or quest-complete animation is playing, so the two
		// don't overlap.
		if(QuestsUpdateFXManager.Instance.isLevelUpFX || QuestsUpdateFXManager.Instance.isQuestCompleteFX) return;
		
		isPlaying = true;
        
        if(boardCopy == null) boardCopy = new TransformCopier(board.transform);
        else
            board.transform.Revert(boardCopy);
        
        
        if(iconCopy == null) iconCopy = new TransformCopier(iconSprite.transform);
        else
            iconSprite.transform.Revert(iconCopy);
        
        currentTarget      = target;    
        currentAbilityType = abilityType;
        
        iconSprite.spriteName = spriteName;
        uiLabel.text          = notificationText;
        
        Vector3 scaler = background.transform.localScale;
		// The background height follows the label: a relative height of 2 with a label scale of 20
		// gives (2 + 0.16) * 20 = 43.2.
		scaler.y = (uiLabel.relativeSize.y + 0.16f) * uiLabel.transform.localScale.y;
		background.transform.localScale = scaler;

		// StartFx runs after delay seconds, 0.6 by default.
		AlarmClockFactory.instance.StartTimer(this.StartFx, delay);
    }
	
	public void StartFx()
	{
		// Both objects are switched on here and off again in OnAnimationComplete.
		fx.SetActiveRecursively(true);
		Bar.SetActiveRecursively(true);
		fx.animation.Play("GlowAbility");
	}

    public void OnFadeInStart()
    {
        // Label, bar, icon and board fade to white together over fadeInTime.
        labelTweenColor     = TweenColor.Begin(uiLabel.gameObject, fadeInTime, Color.white);
        barTweenColor       = TweenColor.Begin(barSprite.gameObject, fadeInTime, Color.white);
        iconTweenColor      = TweenColor.Begin(iconSprite.gameObject, fadeInTime, Color.white);
        boardTweenColor     = TweenColor.Begin(board.gameObject, fadeInTime, Color.white);
        
        labelTweenColor.method     = UITweener.Method.EaseIn;
        barTweenColor.method       = UITweener.Method.EaseIn;
        iconTweenColor.method      = UITweener.Method.EaseIn;
        boardTweenColor.method     = UITweener.Method.EaseIn;
    }
    
    public void OnFadeInComplete ()
    {
        GameObject.Destroy(barTweenColor);
        GameObject.Destroy(labelTweenColor);
        GameObject.Destroy(iconTweenColor);
        GameObject.Destroy(boardTweenColor);
    }
    
    public void OnFadeOutStart()
    {
        // Fading to clear hides all four parts over fadeOutTime.
        labelTweenColor     = TweenColor.Begin(uiLabel.gameObject, fadeOutTime, Color.clear);
        barTweenColor       = TweenColor.Begin(barSprite.gameObject, fadeOutTime, Color.clear);
        iconTweenColor      = TweenColor.Begin(iconSprite.gameObject, fadeOutTime, Color.clear);
        boardTweenColor     = TweenColor.Begin(board.gameObject, fadeOutTime, Color.clear);
        
        labelTweenColor.method     = UITweener.Method.EaseOut;
        barTweenColor.method       = UITweener.Method.EaseOut;
        iconTweenColor.method      = UITweener.Method.EaseOut;
        boardTweenColor.method     = UITweener.Method.EaseOut;
    }
    
    public void OnFadeOutComplete()
    {
        GameObject.Destroy(barTweenColor);
        GameObject.Destroy(labelTweenColor);
        GameObject.Destroy(iconTweenColor);
        GameObject.Destroy(boardTweenColor);
    }
    
    public void OnAnimationComplete()
    {
        fx.SetActiveRecursively(false);
        Bar.SetActiveRecursively(false);
        isPlaying = false;
    }
	
	public void OnMovementStart()
	{	
		// For REPAIR the flight is skipped while the HUD hierarchy or a popup message is showing;
		// OnMovementComplete makes the same check before any target effect runs.
		if(currentAbilityType == AbilityType.REPAIR)
		{
			if(HUDHierarchy.Instance.isShowing || PopupManager.Instance.IsMessageShowed()) return;
		}
		
		if(currentTarget)
        {           
            // Icon and board tween from their own transforms to the target's over fadeOutTime with
            // ease in-out.
            iconTweenTransform  = TweenTransform.Begin(iconSprite.gameObject, fadeOutTime,  iconSprite.transform, currentTarget);
            boardTweenTransform = TweenTransform.Begin(board.gameObject, fadeOutTime, board.transform, currentTarget);
            
            iconTweenTransform.method = UITweener.Method.EaseInOut;
            boardTweenTransform.method = UITweener.Method.EaseInOut;
        }
	}
	
	public void OnMovementComplete()
	{	
		if(currentAbilityType == AbilityType.REPAIR)
		{
			if(HUDHierarchy.Instance.isShowing || PopupManager.Instance.IsMessageShowed()) return;
		}
		
		if(currentTarget)
        {           
            GameObject.Destroy(iconTweenTransform);
            GameObject.Destroy(boardTweenTransform);
            
            (currentTarget.GetComponent(typeof(IReachedFX)) as IReachedFX).ShowFX();
        }
	}
}
