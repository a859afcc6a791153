/*
 * Target that adds the stored bonus time to the main game timer when a flying reward reaches it;
 * SetBonus sets that amount.
 */
using UnityEngine;

public class HUDTimeBonusAddFX : MonoBehaviour, IReachedFX 
{
	private float bonusTime;
	
	#region IReachedFX implementation
	public void ShowFX ()
	{
		Game.MainTimer.AddTime(bonusTime);
	}
	#endregion
	
	public void SetBonus(float time)
	{
		bonusTime = time;
	}
}
