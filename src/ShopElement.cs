/*
 * Shop entry whose row is built from a subclass's prefab. It pays for one use from a free mark,
 * then held uses, then coins, and can report whether it can be paid for.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ShopElement
{
	public ItemShopElementType itemType;
	public string nameTemplate;
	public int price;
	// chest drop weight
	public int weight;

	protected bool oneFree;
	// uses held ahead, spent before coins
	protected int count;

	public abstract GameObject elementPrefab { get; }

	public string Name
	{
		get { return nameTemplate.Localized(); }
	}

	public int Count
	{
		get { return count; }
	}

	public virtual bool IsAvailable()
	{
		return true;
	}

	public IShopElementController Instantiate(Transform parent)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(elementPrefab);
		go.transform.parent = parent;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		// The controller is looked up on the prefab's root object and set up with this element.
		IShopElementController controller = (IShopElementController)go.GetComponent(typeof(IShopElementController));
		controller.Setup(this);
		return controller;
	}

	public bool isOneFree()
	{
		return oneFree;
	}

	public void SetOneFree()
	{
		oneFree = true;
	}

	public void SetOneFreeNot()
	{
		oneFree = false;
	}

	public void AddCount(int value)
	{
		count += value;
	}

	/// <summary>
	/// With force the free mark is cleared as well; otherwise only held uses are dropped.
	/// </summary>
	public void Reset(bool force)
	{
		count = 0;
		if (force)
		{
			oneFree = false;
		}
	}

	// pays for one use: the free mark first, then a held use, then coins
	public void Checkout()
	{
		if (oneFree)
		{
			oneFree = false;
			return;
		}

		if (count > 0)
		{
			count--;
			return;
		}

		ProfileManager.Instance.AddAndSaveCoins(-price);
		// Only a coin payment counts as a bought item for quests.
		QuestsManager.LogAction(QuestActionType.StuffBought, (int)itemType);
	}

	public bool CanCheckout()
	{
		// Uses the same order as Checkout; for example with no free mark, no held uses, price 50
		// and 30 coins this gives false.
		return oneFree || count > 0 || price <= ShopManager.CoinsCount;
	}
}
