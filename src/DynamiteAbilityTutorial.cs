/*
 * A tutorial that arms a free Dynamite shop item when it begins.
 */
using UnityEngine;

public class DynamiteAbilityTutorial : Tutorial
{
	public override void Begin()
	{
		ArmFreeItem(ItemShopElementType.Dynamite);
	}
}
