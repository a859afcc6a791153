/*
 * Receives animation events on the chest notice and forwards each one to the
 * AbilityFromChestFXControl singleton. OnAnimationComplete makes two calls in order: it first
 * removes the fade-out tweens, then ends the run and clears isPlaying.
 */
using UnityEngine;

public class OnAnimationCompleteEventListener : MonoBehaviour
{
    public void OnAnimationComplete()
    {
		AbilityFromChestFXControl.Instance.OnFadeOutComplete();
        AbilityFromChestFXControl.Instance.OnAnimationComplete();
    }
    
    public void OnFadeInStart()
    {
        AbilityFromChestFXControl.Instance.OnFadeInStart();
    }
    
    public void OnFadeInComplete()
    {
        AbilityFromChestFXControl.Instance.OnFadeInComplete();
    }
    
    public void OnFadeOutStart()
    {
        AbilityFromChestFXControl.Instance.OnFadeOutStart();
    }
    
    public void OnMovementStart()
    {
        AbilityFromChestFXControl.Instance.OnMovementStart();
    }
    
    public void OnMovementComplete()
    {
        AbilityFromChestFXControl.Instance.OnMovementComplete();
    }
};
