/*
 * Describes one gold shop entry: a paid gold pack, a reward for connecting to Facebook, a quest
 * paid with coins, or a one-time coin-drop bonus. Buy branches on the element type. Paid types go
 * through BuyDonate, which subscribes to Billingotron's static purchase events for one attempt and
 * passes the outcome to a callback, and EndAttempt then removes those subscriptions. The sku used
 * for a purchase is the one listed for the active billing operator.
 */
using UnityEngine;
using System;

public enum GoldShopElementType
{
	Donate = 0,
	ConnectToFB = 1,
	Quest = 2,
	CoinDropBonus = 3
}

/// <summary>
/// Pairs a store with its sku, so one element can carry different ids for each store.
/// </summary>
[Serializable]
public class SKUByOperator
{
	public BillingOperator type;
	public string sku;
}

[Serializable]
public class GoldShopElement : ShopElement 
{
	public GoldShopElementType elementType;
	
	public string text;
	public string icon;
	public float cost;
	public int goldCount;
	public int freeGoldCount;
	public string Currency;
	
	/// <summary>
	/// Searched in order by productId, and the first entry whose type matches the active operator
	/// wins.
	/// </summary>
	public SKUByOperator[] productInfo;


	
	public bool consumable;

	/// <summary>
	/// Stored by BuyDonate and invoked by the purchase handlers, and a later BuyDonate on the same
	/// element replaces it.
	/// </summary>
	protected Action<bool> successCallback;


	public override GameObject elementPrefab
	{
		get { return ShopManager.Instance.goldShopElementPrefab; }
	}

	/// <summary>
	/// Returns an empty string when no Billingotron exists or no entry matches the operator.
	/// </summary>
	public string productId
	{
		get
		{
			if (Billingotron.Instance != null)
			{
				foreach (var item in productInfo)
				{
					if (item.type == Billingotron.Instance.currentOperator) return item.sku;
				}
				return string.Empty;
			}
			else
			{
				return string.Empty;
			}
		}
	}
	
	/// <summary>
	/// For quests the localized text's {0} is filled with goldCount, and for the reward types with
	/// freeGoldCount. Donate with 100 gold and 20 free gives "100 Golds + 20 FreeGold", with the
	/// words localized.
	/// </summary>
	public string Name
	{
		get 
		{
			switch (elementType)
			{
				case GoldShopElementType.Quest:
					return text.Localized().Replace("{0}", goldCount.ToString());
				case GoldShopElementType.Donate:
					return goldCount.ToString() + " " + "Golds".Localized() + (freeGoldCount > 0 ? " + " + freeGoldCount.ToString() + " " + "FreeGold".Localized():string.Empty);
				case GoldShopElementType.ConnectToFB:
					return text.Localized().Replace("{0}", freeGoldCount.ToString());
				case GoldShopElementType.CoinDropBonus:
					return text.Localized().Replace("{0}", freeGoldCount.ToString());
				default:
					return string.Empty;
			}
		}
	}

	/// <summary>
	/// A zero cost shows the bonus label. Quests show a coin price painted in the warning colour
	/// when coins are short: cost 50 with 30 coins gives painted "50" followed by "^".
	/// </summary>
	public string CostText
	{
		get
		{
			if (cost == 0)
			{
				return "GoldBonus".Localized();
			}

			if (elementType == GoldShopElementType.Quest)
			{
				return (cost > ShopManager.CoinsCount ? HUDTools.PaintString(ShopManager.Instance.notEnoughCoinsColor, cost.ToString()):cost.ToString()) + "^";
			}
			else
			{
				return cost.ToString() + " " + Currency;
			}
		}
	}

	/// <summary>
	/// Credits both the paid and the free gold.
	/// </summary>
	public void AddMoney()
	{
		 ShopManager.CoinsCount += goldCount + freeGoldCount;
	}

	/// <summary>
	/// A false result makes the row controller shake its buy button. For Donate, true only means
	/// the store purchase has started, not that it has completed.
	/// </summary>
	public bool Buy ()
	{
		switch (elementType)
		{
			case GoldShopElementType.Donate:
				return BuyDonate(delegate(bool success)
				{
					if (success) 
					{
						TabbedWindow.Instance.PlayAddCoinsEffect();
						// Coins are credited 0.25 s after the add-coins effect starts.
						TabbedWindow.Instance.gameObject.InvokeWithDelay(0.25f, AddMoney);
					}
				});
			case GoldShopElementType.ConnectToFB:
				SingletonMonoBehaviour<FBIntegration>.Instance.TryLogin(null, ShopManager.Instance.RefreshGold);
				return true;
			case GoldShopElementType.CoinDropBonus:
				return BuyDonate(delegate(bool success)
				                 {
					if (success) 
					{
	            		// Records the bonus as taken under its sku, which IsAvailable checks.
	            		PlayerPrefs.SetInt(productId, 1); 
	            		ShopManager.Instance.RefreshShopItems();
					}
				});
				
			case GoldShopElementType.Quest:
				// For quests, goldCount holds the quest id and cost holds the coin price.
				var quest = QuestsManager.GetQyestByIdInSet(goldCount);
				if (quest == null || quest.Complete) return false;
				return quest.Buy((int)cost);

			default:
				return true;
		}
	}
	
	/// <summary>
	/// Calls callback(false) and returns false when another purchase is running or payments are not
	/// possible. Otherwise it subscribes to the result events before starting the purchase, so the
	/// outcome reaches this element.
	/// </summary>
	public bool BuyDonate (Action<bool> callback)
	{
		successCallback = callback;
		if (Billingotron.processingPurchase)
		{
			successCallback(false);
			return false;
		}
		if (Billingotron.CanMakePayments())
		{
			Billingotron.purchaseSuccessful += OnPurchaseSuccessful;
			Billingotron.purchaseFailed += OnPurchaseFailed;
			Billingotron.Purchase(productId);
			return true;
		}
		else
		{
			TooltipsControl.ViewTooltip("Make sure your internet connection is available.",400,new MessageBtnData());
			successCallback(false);
			return false;
		}
	}

	public override bool IsAvailable ()
	{
		switch (elementType)
		{
			case GoldShopElementType.ConnectToFB:
				return !SingletonMonoBehaviour<FBIntegration>.Instance.IsUserEverConnectedToFB;
			case GoldShopElementType.CoinDropBonus:
				return PlayerPrefs.GetInt(productId) == 0;
			case GoldShopElementType.Quest:
				return !QuestsManager.GetQyestByIdInSet(goldCount).Complete;
			default:
				return base.IsAvailable();
		}
	}

	private void OnPurchaseFailed ()
	{
		TooltipsControl.ViewTooltip("PopBuyFail".Localized(),400,new MessageBtnData());
		EndAttempt();
		if (successCallback != null) successCallback(false);
	}
	
	public void OnPurchaseSuccessful ()
	{
		TooltipsControl.ViewTooltip("PopBuyCompleteD".Localized(),400,new MessageBtnData());
		EndAttempt();
		if (successCallback != null) successCallback(true);
	}

	/// <summary>
	/// Must run after each outcome, or this element would also react to later purchases made by
	/// other elements.
	/// </summary>
	public void EndAttempt ()
	{
		Billingotron.purchaseSuccessful -= OnPurchaseSuccessful;
		Billingotron.purchaseFailed -= OnPurchaseFailed;
	}
}
