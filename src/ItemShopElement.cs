/*
 * Shop item entry drawn with ShopManager's item prefab and carrying an icon name and a rank, plus
 * an extension method that maps each item shop type to its ability type.
 */
using System;

using UnityEngine;
using P31;


[Serializable]
public class ItemShopElement : ShopElement
{
	
	public string icon;

	public int rank;
	



	#region IShopElement implementation



	public override GameObject elementPrefab
	{
		get { return ShopManager.Instance.itemShopElementPrefab; }
	}

	#endregion
}

public static class ItemShopElementTypeConverter
{
	/// <summary>
	/// Unmapped types log an error and fall back to DYNAMIT instead of throwing.
	/// </summary>
	public static AbilityType ConvertToAbilityType(this ItemShopElementType elementType)
	{
		switch (elementType)
		{
			case ItemShopElementType.RepairField: return AbilityType.REPAIR;
			case ItemShopElementType.Dynamite: return AbilityType.DYNAMIT;
			case ItemShopElementType.Lightning: return AbilityType.LIGHT;
			case ItemShopElementType.Transformation: return AbilityType.TRANSFORM;
			case ItemShopElementType.Gravity: return AbilityType.GRAVITY;
			case ItemShopElementType.TimeFreeze: return AbilityType.TIMEFREEZE;
			default: Debug.LogError("Cannot be converted"); return AbilityType.DYNAMIT;
		}
	}
}
