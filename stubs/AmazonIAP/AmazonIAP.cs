// Stands in for the Amazon in-app purchase binding: a store that always answers unpaid unless a test sets paid.
using System.Collections.Generic;

public static class AmazonIAP
{
	// The store's catalogue; empty unless a test fills it.
	public static List<AmazonItem> items = new List<AmazonItem>();
	// Whether purchases go through; only tests turn it on.
	public static bool paid;

	public static void initiateItemDataRequest(string[] skus)
	{
		List<string> unavailable = new List<string>();
		foreach (string sku in skus)
		{
			if (!items.Exists(item => item.sku == sku)) unavailable.Add(sku);
		}
		AmazonIAPManager.RaiseItemDataRequestFinished(unavailable, new List<AmazonItem>(items));
	}

	public static void initiatePurchaseRequest(string sku)
	{
		if (!paid)
		{
			AmazonIAPManager.RaisePurchaseFailed("purchase of " + sku + " was not paid");
			return;
		}
		AmazonItem item = items.Find(i => i.sku == sku);
		AmazonIAPManager.RaisePurchaseSuccessful(new AmazonReceipt { sku = sku, type = item != null ? item.type : "CONSUMABLE" });
	}
}
