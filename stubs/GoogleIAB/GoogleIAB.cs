// Stands in for the Google Play billing binding: a store that always answers unpaid unless a test sets paid.
using System.Collections.Generic;

public static class GoogleIAB
{
	// The store's catalogue; empty unless a test fills it.
	public static List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();
	// Whether purchases go through; only tests turn it on.
	public static bool paid;
	// What the account already owns, reported with the inventory; empty unless a test fills it.
	public static List<GooglePurchase> purchases = new List<GooglePurchase>();

	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void unbindService()
	{
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(purchases), new List<GoogleSkuInfo>(products));
	}

	public static void purchaseProduct(string sku)
	{
		if (paid) GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku });
		else GoogleIABManager.RaisePurchaseFailed("purchase of " + sku + " was not paid");
	}

	public static void consumeProduct(string sku)
	{
		if (paid) GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase { productId = sku });
		else GoogleIABManager.RaiseConsumePurchaseFailed("consume of " + sku + " failed: not paid");
	}
}
