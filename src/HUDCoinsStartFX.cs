/*
 * Target for flying rewards: reaching it makes the HUD coin counter play its add effect.
 */
using UnityEngine;

public class HUDCoinsStartFX : MonoBehaviour, IReachedFX
{
	#region IReachedFX implementation
	public void ShowFX ()
	{
		HUDCoins.Instance.PlayAddEffect();
	}
	#endregion
}
