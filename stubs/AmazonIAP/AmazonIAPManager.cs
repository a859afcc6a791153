// Stands in for the Amazon in-app purchase binding's event hub: the store's answers, raised on a later frame.
using System;
using System.Collections.Generic;

public static class AmazonIAPManager
{
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	/// <summary>
	/// This stub never raises this event or the purchase-updates events, which the real binding
	/// raises from store answers.
	/// </summary>
	public static event Action itemDataRequestFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;

	internal static void RaiseItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> items) { NativeAnswer.Later(() => { if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(unavailableSkus, items); }); }
	internal static void RaisePurchaseSuccessful(AmazonReceipt receipt) { NativeAnswer.Later(() => { if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(receipt); }); }
	internal static void RaisePurchaseFailed(string reason) { NativeAnswer.Later(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(reason); }); }
}
