/*
 * Binds a GoldShopElement to its row widgets. Setup writes the name and either the price or an
 * unavailable label, then shows the buy button group or a done/bought label. Buy forwards the
 * click to the element and refreshes or shakes the button depending on the result. Quest prices
 * are repainted whenever the coin count changes, because their colour depends on the player's
 * coins.
 */
using System;
using System.Collections;
using UnityEngine;

public class GoldShopElementController : MonoBehaviour, IShopElementController
{
	public UILabel nameLabel;
	public UISprite iconSprite;
	public UILabel costLabel;
	public UILabel boughtLabel;
	public GameObject buyButtonGroup;
	public UIButtonMessage buyButtonMessage;

	#region IShopElementController implementation
	public GameObject controllerGameObject 
	{
		get { return gameObject; }
	}

	protected GoldShopElement settings;

	private void Start ()
	{
		ProfileManager.Instance.CoinsCountChaged += OnCoinsChanged;
	}

	public void Setup(ShopElement elementSettings) 
	{

		settings = elementSettings as GoldShopElement;

		nameLabel.text = settings.Name;



		// Paid rows show an unavailable label when payments are not possible, while quest and
		// Facebook rows don't use the store. This check may itself start a product request.
		if (!Billingotron.CanMakePayments() && (settings.elementType != GoldShopElementType.Quest && settings.elementType != GoldShopElementType.ConnectToFB))
		{
			costLabel.text = "AbiliyLimit".Localized();
		}
		else
		{
			costLabel.text = settings.CostText;
		}
		iconSprite.spriteName = settings.icon;
		
		if (elementSettings.IsAvailable() )
		{
			
			buyButtonGroup.SetActiveRecursively(true);
			boughtLabel.gameObject.active = false;
		}
		else
		{
			buyButtonGroup.SetActiveRecursively(false);

			switch (settings.elementType)
			{
				case GoldShopElementType.ConnectToFB:
				case GoldShopElementType.Quest:
					boughtLabel.text = "ObjDone".Localized();
					break;
				default:
					boughtLabel.text = "ShopBought".Localized();
					break;
			}
			
			boughtLabel.gameObject.active = true;
		}
		buyButtonMessage.target = gameObject;

	}

	/// <summary>
	/// Unsubscribes so the profile event no longer calls into a destroyed row.
	/// </summary>
	protected void OnDestroy ()
	{
		ProfileManager.Instance.CoinsCountChaged -= OnCoinsChanged;
	}

	public void OnCoinsChanged(object sender, EventArgs args)
	{
		if (settings != null && settings.elementType == GoldShopElementType.Quest)
		{
			costLabel.text = settings.CostText;
		}
	}

	public void Refresh()
	{
		Setup(settings);
	}
	#endregion

	/// <summary>
	/// Non-quest rows are rebuilt after a true result so availability and labels update. A false
	/// result shakes the button 10 degrees about z for half a second.
	/// </summary>
	public void Buy()
	{
		if (settings.Buy())
		{
			if (settings.elementType != GoldShopElementType.Quest)
			{
				Refresh();

			}
		}
		else
		{



			var arguments = new Hashtable();
			arguments.Add( "amount", new Vector3( 0f, 0f, 10f ) );
			arguments.Add( "time", .5f );
			iTween.ShakeRotation( buyButtonMessage.gameObject, arguments );
		}
	}
}
