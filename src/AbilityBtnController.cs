using UnityEngine;

public class AbilityBtnController : SingletonMonoBehaviour<AbilityBtnController>
{
	// both indexed by AbilityType
	public Transform[] buttons;
	public GameObject[] pressedMarks;
	public GameObject startFX;

	int armed = -1;

	public void ShowFX(AbilityType type)
	{
		GameObject fx = (GameObject)Instantiate(startFX, buttons[(int)type].position, Quaternion.identity);
		fx.transform.parent = buttons[(int)type];
		fx.AddComponent<AnimationCallbacker>().PlayAndDestroy();
	}

	public void ResetButtonState(bool state)
	{
		if (!state && armed >= 0)
		{
			ShopManager.Instance.DeactivateItem();
		}
		armed = -1;
		foreach (GameObject mark in pressedMarks)
		{
			mark.SetActiveRecursively(state);
		}
	}

	public bool IsAbilityAlreadyUsedMaxTimes(AbilityType type)
	{
		return AbilityContainer.Instance.GetAbilityByID(type).IsUsedMaxTimes;
	}

	void Start()
	{
		ResetButtonState(false);
	}

	void Update()
	{
		// the shop disarms the item once the ability is used
		if (armed >= 0 && !TouchProcessor.abilityActivated)
		{
			ResetButtonState(false);
		}
	}

	void Press(AbilityType type)
	{
		bool wasArmed = armed == (int)type;
		ResetButtonState(false);
		if (wasArmed || AbilityContainer.Instance.GetAbilityByID(type).necessaryLevel > QuestsManager.PlayersLevel || IsAbilityAlreadyUsedMaxTimes(type) || !ShopManager.Instance.GetItemByType(ShopManager.AbilityToItemType(type)).CanCheckout())
		{
			return;
		}
		ShopManager.Instance.SetShopButton(ShopManager.AbilityToItemType(type));
		armed = (int)type;
		pressedMarks[armed].SetActiveRecursively(true);
	}

	void DynamiteBtn() { Press(AbilityType.DYNAMIT); }
	void GravityBtn() { Press(AbilityType.GRAVITY); }
	void LightBtn() { Press(AbilityType.LIGHT); }
	void RepairBtn() { Press(AbilityType.REPAIR); }
	void TransformBtn() { Press(AbilityType.TRANSFORM); }
	void TimeFreezeBtn() { Press(AbilityType.TIMEFREEZE); }
}
