/*
 * A tutorial that arms a free Gravity shop item when it begins.
 */
using UnityEngine;

public class GravityAbilityTutorial : Tutorial
{
	public override void Begin()
	{
		ArmFreeItem(ItemShopElementType.Gravity);
	}
}
