/*
 * One chest the player can buy, holding a random collection detail. A click pays the price, grants
 * the detail to the collections and tells DailyBonus, which raises every chest's price; the chest
 * then shows the detail title. A click the player cannot afford opens the coin shop.
 */
using UnityEngine;

public class DailyBonusChest : MonoBehaviour 
{
	public UILabel priceLabel;
	
	public UISprite collectionIcon;
	public UISprite chestIcon;
	public UISprite coinIcon;
	public UISprite shadow;
	
	public GameObject fx;

	public bool bought = false;
	
	private CollectionDetail detail;
	private int price;
	
	public void SetRandomDetail()
	{
		detail = CollectionDetailSpawner.Instance.GetDetail();
		
		collectionIcon.spriteName = detail.GetIcon();
        collectionIcon.MakePixelPerfect();
        // MakePixelPerfect first sets the icon to its native size, so this enlarges it from that
        // size.
        collectionIcon.transform.localScale *= 1.5f;
		
	}
	
	public void SetPrice(int p)
	{
		// A bought chest keeps its detail title instead of a price.
		if (bought)
		{
			return;
		}
		
		price = p;
		
		if (price == 0)
		{
			coinIcon.gameObject.SetActiveRecursively(false);
			priceLabel.text = "DailyBonusFree".Localized();
		}
		else
		{
			coinIcon.gameObject.SetActiveRecursively(true);
			
			if (CanBuy())
			{
				priceLabel.text = price.ToString();
			}
			else
			{
				priceLabel.text = HUDTools.PaintString(ShopManager.Instance.notEnoughCoinsColor, price.ToString());
			}
		}
	}
	
	public void OnClick()
	{
		if (bought) return;
		if (CanBuy())
		{
			Buy();
			
			fx.SetActiveRecursively(true);
			
			fx.animation.Play("Dalybonus");
			
			SimpleCollectionManager.Instance.ReachedDetail(detail);
			DailyBonus.Instance.OnBonusReceived();
			
			coinIcon.gameObject.SetActiveRecursively(false);
			chestIcon.gameObject.SetActiveRecursively(false);
			// Written after OnBonusReceived, so it replaces the price label that call set on this
			// chest while bought was still false.
			priceLabel.text = detail.GetTitle();
			bought = true;
		}
		else
		{
			BRASALIAScreenManager.Instance.ShowCoinsShopScreen();
		}
	}
	
	public bool CanBuy()
	{
		// A zero price is affordable with any non-negative balance.
		return price <= ProfileManager.Instance.GetCoins();
	}
	
	public void Buy()
	{
		FlurryBinding.logEventWithParameters("Bought Daily Bonus Chest", "Price", price.ToString(), false);
		ProfileManager.Instance.SaveCoins(ProfileManager.Instance.GetCoins() - price, false);
	}
}
