/*
 * Teaches the transformation ability by arming one free transformation item.
 */
using UnityEngine;

public class TransformAbilityTutorial : Tutorial
{
	public override void Begin()
	{
		ArmFreeItem(ItemShopElementType.Transformation);
	}
}
