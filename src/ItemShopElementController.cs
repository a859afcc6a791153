/*
 * Shop row for one item. Setup fills in the name, the icon and a cost label that reads free, the
 * owned count or the price, with the price painted in the not-enough-coins colour when coins fall
 * short. The row redraws on enable and on every coin change, and unsubscribes when destroyed. Buy
 * arms the item through ShopManager and closes the window, or shakes the button when the item
 * cannot be checked out.
 */
using System;
using System.Collections;
using UnityEngine;

public class ItemShopElementController : MonoBehaviour, IShopElementController
{
	public UILabel nameLabel;
	public UISprite iconSprite;
	public UILabel costLabel;
	public UIButtonMessage buyButtonMessage;

	public ItemShopElement settings;

	#region IShopElementController implementation
	public GameObject controllerGameObject
	{
		get { return gameObject; }
	}

	private void Start()
	{
		ProfileManager.Instance.CoinsCountChaged += OnCoinsChanged;
	}

	private void OnEnable()
	{
		// Skipped until Setup has supplied settings; Refresh simply reruns Setup with the same
		// settings.
		if (settings != null)
		{
			Refresh();
		}
	}

	public void Setup(ShopElement elementSettings)
	{
		// Setup expects an ItemShopElement; any other kind makes settings null and the lines below
		// fail.
		settings = elementSettings as ItemShopElement;

		nameLabel.text = settings.Name;
		iconSprite.spriteName = settings.icon;

		// A free item wins over owned stock, and owned stock wins over showing the price.
		if (settings.isOneFree())
		{
			costLabel.text = "ShopFree".Localized();
		}
		else if (settings.Count > 0)
		{
			costLabel.text = "x" + settings.Count.ToString();
		}
		else
		{
			// Example: a price of 150 with 100 coins shows "150^" in the warning colour; with 200
			// coins it shows plain.
			costLabel.text = (settings.price > ShopManager.CoinsCount ? HUDTools.PaintString(ShopManager.Instance.notEnoughCoinsColor, settings.price.ToString()) : settings.price.ToString()) + "^";
		}

		buyButtonMessage.target = gameObject;
	}

	protected void OnDestroy()
	{
		ProfileManager.Instance.CoinsCountChaged -= OnCoinsChanged;
	}

	public void OnCoinsChanged(object sender, EventArgs args)
	{
		Refresh();
	}

	public void Refresh()
	{
		Setup(settings);
	}
	#endregion

	// arms the item; the next fitting board touch uses and pays for it
	public void Buy()
	{
		if (settings.IsAvailable() && settings.CanCheckout())
		{
			AudioController.Play("ButtonTap");
			ShopManager.Instance.SetShopButton(settings);
			TabbedWindow.Instance.CloseWindow();
		}
		else
		{
			// On refusal the button gets a half-second rotation shake about z instead of a
			// message.
			var arguments = new Hashtable();
			arguments.Add("amount", new Vector3(0f, 0f, 10f));
			arguments.Add("time", .5f);
			iTween.ShakeRotation(buyButtonMessage.gameObject, arguments);
		}
	}
}
