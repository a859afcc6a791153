/*
 * Keeps a collection's title, bonus text and buy button matching the collection, rebuilding them
 * at start, after each added detail, after a stats reset and after a purchase. Start adds the
 * handlers and OnDestroy removes them.
 */
using UnityEngine;
using System;

public class SimpleCollectionController : MonoBehaviour
{
	public SimpleCollection collection;
	public UILabel titleLabel;
	public UILabel bonusLabel;
	public GameObject buyButton;

	private void Start()
	{
		collection.DetailAdded += OnDetailAdded;
		// A stats reset reuses the detail handler, since both only need UpdateInfo.
		ProfileManager.Instance.StatsIsReset += OnDetailAdded;
		UpdateInfo();
	}

	private void OnDestroy()
	{
		collection.DetailAdded -= OnDetailAdded;
		ProfileManager.Instance.StatsIsReset -= OnDetailAdded;
	}

	private void OnDetailAdded(object sender, EventArgs e)
	{
		UpdateInfo();
	}

	public void Buy()
	{
		if (!collection.CanBuyCollection())
			return;
		collection.BuyCollection();
		UpdateInfo();
	}

	private void UpdateInfo()
	{
		titleLabel.text = collection.GetTitle().Localized();
		bonusLabel.text = collection.GetBonusInfo() + " " + collection.GetFullBonus();
		buyButton.SetActiveRecursively(collection.CanBuyCollection());
	}
}
