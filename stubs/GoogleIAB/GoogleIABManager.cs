// Stands in for the Google Play billing binding's event hub: the store's answers, raised on a later frame.
using System;
using System.Collections.Generic;

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	/// <summary>
	/// This stub never raises billingNotSupportedEvent or queryInventoryFailedEvent; the real
	/// binding raises them when billing or the inventory query fails.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported() { NativeAnswer.Later(() => { if (billingSupportedEvent != null) billingSupportedEvent(); }); }
	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { NativeAnswer.Later(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }); }
	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) { NativeAnswer.Later(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }); }
	internal static void RaisePurchaseFailed(string error) { NativeAnswer.Later(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }); }
	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase) { NativeAnswer.Later(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }); }
	internal static void RaiseConsumePurchaseFailed(string error) { NativeAnswer.Later(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }); }
}
