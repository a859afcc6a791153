using UnityEngine;

public class DynamiteAbilityTutorial : Tutorial
{
	public override void Begin()
	{
		ArmFreeItem(ItemShopElementType.Dynamite);
	}

	public override void OnAbilityUsed()
	{
		Finish();
	}
}
