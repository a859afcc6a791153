/*
 * Target for a flying reward: when the effect reaches it, the ability button plays its effect for
 * this type.
 */
using UnityEngine;

public class AbilityButtonStartFX : MonoBehaviour, IReachedFX 
{
	public AbilityType type;

    #region IReachedFX implementation
    public void ShowFX()
    {
        AbilityBtnController.Instance.ShowFX(type);
    }
    #endregion
}
