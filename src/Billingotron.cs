/*
 * Wraps the Google Play and Amazon in-app billing plugins behind one singleton, so shop code can
 * request products, buy and restore without knowing which store is active. The currentOperator
 * field picks which plugin events OnEnable subscribes to and which plugin call each static method
 * makes. Plugin callbacks are turned into BillingItem lists or product ids and passed to
 * ProductsReceived, PurchaseSuccessful, RestoreTransactionsFinished or their failure counterparts.
 * Those methods clear the matching busy flag and raise the static events that listeners such as
 * GoldShopElement subscribe to. The static busy flags make a second products request, purchase or
 * restore return at once while one is still pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using P31RestKit;
using System.Text.RegularExpressions;

public class Billingotron : MonoBehaviour 
{
	/// <summary>
	/// Read by every switch in this class. It must be set before OnEnable runs and stay unchanged
	/// while the object is enabled, or OnDisable would unsubscribe from a different plugin than
	/// OnEnable subscribed to.
	/// </summary>
	public BillingOperator currentOperator;
	/// <summary>
	/// Passed to GoogleIAB.init when the Google operator is active.
	/// </summary>
	public string GooglePlayPublicAppString;

	#region public static
	/// <summary>
	/// Set by the first Awake. The static methods dereference it, so calling them before any
	/// Billingotron has awoken throws.
	/// </summary>
	public static Billingotron Instance = null;
	#endregion
	
	#region static vars
	/// <summary>
	/// Null until Init runs, then replaced as a whole by ProductsReceived. CanMakePayments treats
	/// both null and an empty list as not loaded yet.
	/// </summary>
	public static List<BillingItem> products;
	/// <summary>
	/// Each busy flag is set when its kind of request starts and cleared by the matching success or
	/// failure method, so a repeat call in between returns without doing anything.
	/// </summary>
	public static bool requestingProducts = false;
	public static bool processingPurchase = false;
	public static bool restoringPurchases = false;
	/// <summary>
	/// Changed only by Start and the two Google billing-support callbacks, and it gates both Google
	/// product queries and Google payments.
	/// </summary>
	public static bool GoogleIAPSupported = false;
	#endregion

	#region static events
	/// <summary>
	/// These events carry no arguments, so listeners read the static fields, such as products, for
	/// details.
	/// </summary>
	public static event System.Action productsReceived;
	public static event System.Action productsRequestFailed;
	public static event System.Action purchaseSuccessful;
	public static event System.Action purchaseFailed;
	public static event System.Action restoreTransactionsFinished;
	public static event System.Action restoreTransactionsFailed;
	#endregion

	
	#region protectd methos
	/// <summary>
	/// The first instance becomes Instance, and any later duplicate destroys its own GameObject.
	/// </summary>
	protected void Awake ()
	{
		if (Instance != null)
		{
			if (Instance != this)
			{
				Destroy(this.gameObject);
			}
		}
		else
		{
			Instance = this;
		}
		// Keeps the singleton across scene loads, so plugin callbacks still reach the subscribed
		// handlers.
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Unity runs Start after Awake and OnEnable, so Instance is set and plugin handlers are
	/// subscribed before Init can trigger any plugin callback.
	/// </summary>
	protected void Start ()
	{
		if (currentOperator == BillingOperator.Apple)
		{
			Debug.LogError("WRONG OPERATOR SET!");
		}

		Debug.Log("requestingProducts");
		// Cleared before init so that only a fresh billing-supported callback can enable Google
		// billing.
		if (currentOperator == BillingOperator.Google) GoogleIAPSupported = false;
		Init();
		Debug.Log("Inited");
	}
	
	/// <summary>
	/// Subscribes only to the plugin that matches currentOperator. OnDisable removes the same set,
	/// so the two lists must stay in step.
	/// </summary>
	protected void OnEnable ()
	{
		switch (currentOperator)
		{
			case BillingOperator.Google:
				Debug.Log("1488_0");
				//register event listeners
				GoogleIABManager.billingSupportedEvent += OnGoogleBillingSupportedEvent;
				GoogleIABManager.billingNotSupportedEvent += OnGoogleBillingNotSupportedEvent;
				GoogleIABManager.queryInventorySucceededEvent += OnGoogleInventorySucceededEvent;
				GoogleIABManager.queryInventoryFailedEvent += OnGoogleInventoryFailedEvent;
				GoogleIABManager.purchaseSucceededEvent += OnGooglePurchaseSucceededEvent;
				GoogleIABManager.purchaseFailedEvent += OnGooglePurchaseFailedEvent;
				GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
				GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;

				break;
			case BillingOperator.Apple:
				break;
			case BillingOperator.Amazon:
				Debug.Log("1488_2");
				AmazonIAPManager.itemDataRequestFinishedEvent += OnAmazonIAPItemDataRequestFinishedEvent;
				AmazonIAPManager.itemDataRequestFailedEvent += OnAmazonIAPItemDataRequestFailedEvent;
				AmazonIAPManager.purchaseSuccessfulEvent += OnAmazonIAPPurchaseSuccessfulEvent;
				AmazonIAPManager.purchaseFailedEvent += OnAmazonIAPPurchaseFailedEvent;
				AmazonIAPManager.purchaseUpdatesRequestFailedEvent += OnAmazonIAPPurchaseUpdatesRequestFailedEvent;
				AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += OnAmazonIAPPurchaseUpdatesRequestSuccessfulEvent;
				break;
			default:
				Debug.Log("1488_3");
				break;
		}
	}
	
	protected void OnDisable ()
	{
		switch (currentOperator)
		{
			case BillingOperator.Google:
				GoogleIABManager.billingSupportedEvent -= OnGoogleBillingSupportedEvent;
				GoogleIABManager.billingNotSupportedEvent -= OnGoogleBillingNotSupportedEvent;
				GoogleIABManager.queryInventorySucceededEvent -= OnGoogleInventorySucceededEvent;
				GoogleIABManager.queryInventoryFailedEvent -= OnGoogleInventoryFailedEvent;
				GoogleIABManager.purchaseSucceededEvent -= OnGooglePurchaseSucceededEvent;
				GoogleIABManager.purchaseFailedEvent -= OnGooglePurchaseFailedEvent;
				GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumeSucceededEvent;
				GoogleIABManager.consumePurchaseFailedEvent -= OnConsumeFailedEvent;

				break;
			case BillingOperator.Apple:
				break;
			case BillingOperator.Amazon:
				AmazonIAPManager.itemDataRequestFinishedEvent -= OnAmazonIAPItemDataRequestFinishedEvent;
				AmazonIAPManager.itemDataRequestFailedEvent -= OnAmazonIAPItemDataRequestFailedEvent;
				AmazonIAPManager.purchaseSuccessfulEvent -= OnAmazonIAPPurchaseSuccessfulEvent;
				AmazonIAPManager.purchaseFailedEvent -= OnAmazonIAPPurchaseFailedEvent;
				AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= OnAmazonIAPPurchaseUpdatesRequestFailedEvent;
				AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= OnAmazonIAPPurchaseUpdatesRequestSuccessfulEvent;
				break;
		}
	}
	
	/// <summary>
	/// For Google, releases the billing service binding when the object is destroyed.
	/// </summary>
	public void OnDestroy ()
	{
		switch (currentOperator)
		{
			case BillingOperator.Google:
				GoogleIAB.unbindService();
				break;
		}
	}
	
	#endregion

	#region static methods

	/// <summary>
	/// Resets products to an empty list. For Google it only initialises the plugin, and the
	/// billing-supported callback later calls RequestProducts. For Amazon, which needs no init step
	/// here, it requests products straight away.
	/// </summary>
	public static void Init ()
	{
		products = new List<BillingItem>();
		switch (Instance.currentOperator)
		{
			case BillingOperator.Google:
				GoogleIAB.init(Instance.GooglePlayPublicAppString);
				break;
			case BillingOperator.Apple:
				break;
			case BillingOperator.Amazon:
				RequestProducts();
				break;
		}
	}

	/// <summary>
	/// Linear search of the shop's consumable id list. It decides whether a Google purchase is
	/// consumed and whether an owned Google item is restored.
	/// </summary>
	private bool isConsumable(string product)
	{
		var products = ShopManager.Instance.GetConsumablesList();
		foreach (var item in products)
		{
			if (product == item) return true;
		}
		return false;
	}

	/// <summary>
	/// For Google and Amazon, returns true only when the network is reachable and a non-empty
	/// product list is loaded, and Google also needs billing support. If the list is missing, it
	/// starts RequestProducts and returns false. Example: Google supported, online, list empty →
	/// request sent, false; after ProductsReceived delivers 3 items → true.
	/// </summary>
	public static bool CanMakePayments ()
	{
		switch (Instance.currentOperator)
		{
			case BillingOperator.Google:
				Debug.LogWarning("billing : " +GoogleIAPSupported+" "+ (Application.internetReachability != NetworkReachability.NotReachable));
				if (GoogleIAPSupported && Application.internetReachability != NetworkReachability.NotReachable)
				{
					Debug.LogWarning("billing 1");
					if (products == null || products.Count == 0)
					{
						Debug.LogWarning("billing 2");
						RequestProducts();
						return false;
					}
				}
				Debug.LogWarning("billing 3");
				return (GoogleIAPSupported && Application.internetReachability != NetworkReachability.NotReachable && (products != null) && (products.Count > 0));
			case BillingOperator.Apple:
				return false;
			case BillingOperator.Amazon:
				// Amazon has no support flag, so reachability and the product list are the only
				// checks.
				if (Application.internetReachability != NetworkReachability.NotReachable && (products == null || products.Count == 0))
				{
					RequestProducts();
					return false;
				}
				return (Application.internetReachability != NetworkReachability.NotReachable && (products != null) && (products.Count > 0));
			default:
				return false;
		}
	}
	
	/// <summary>
	/// Marks a request as pending and asks the plugin about every shop product id. The offline,
	/// unsupported-Google and unknown-operator paths report through ProductsRequestFailed, which
	/// clears the pending flag.
	/// </summary>
	public static void RequestProducts ()
	{
		if (requestingProducts) return;
		
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			requestingProducts = true;
			var productIdentifiers = ShopManager.Instance.GetProductIdentifiers();
			switch (Instance.currentOperator)
			{
				case BillingOperator.Google:
					if (GoogleIAPSupported)
					{
						Debug.Log("GIAB Requesting products");
						GoogleIAB.queryInventory(productIdentifiers.ToArray());
					}
					else
					{
						Debug.Log("GIAB not requesting. not supported");
						Instance.ProductsRequestFailed("GIAB not supported");
					}
					break;
				case BillingOperator.Apple:
					break;
				case BillingOperator.Amazon:
					AmazonIAP.initiateItemDataRequest(productIdentifiers.ToArray());
					break;
				default:
					Instance.ProductsRequestFailed("Wrong Billing Operator");
					break;
			}
		}
		else
		{
			Instance.ProductsRequestFailed("Network Not Reachable");
		}
	}
	
	#region local events
	
	/// <summary>
	/// Shared by both plugins. It clears the pending flag before raising productsReceived, so a
	/// listener may start a new request.
	/// </summary>
	public void ProductsReceived (List<BillingItem> p)
	{
		products = p;
		requestingProducts = false;
		FlurryBinding.logEvent("ReceivedProducts");
		if (productsReceived != null) productsReceived();
	}
	
	public void ProductsRequestFailed (string error)
	{
		FlurryBinding.logEventWithParameters("ReceivedProductsFail", "Error", error);
		
		requestingProducts = false;
		if (productsRequestFailed != null) productsRequestFailed();
	}

	/// <summary>
	/// Returns without doing anything while a purchase is in flight. If CanMakePayments returns
	/// false, which may happen because it has just started a product request, the purchase fails at
	/// once with no plugin call.
	/// </summary>
	public static void Purchase (string productId )
	{
		if (processingPurchase) return;
		
		if (CanMakePayments())
		{
			processingPurchase = true;
			switch (Instance.currentOperator)
			{
				case BillingOperator.Google:
					GoogleIAB.purchaseProduct(productId);
					break;
				case BillingOperator.Apple:
					break;
				case BillingOperator.Amazon:
					AmazonIAP.initiatePurchaseRequest(productId);
					break;
				default:
					Instance.PurchaseFailed("Wrong Billing Operator");
					break;
			}
		}
		else
		{
			Debug.LogWarning("Can't purchase");
			Instance.PurchaseFailed("Cannot Make Purchases");
		}
	}

	/// <summary>
	/// Clears processingPurchase before raising purchaseSuccessful, so a handler can start another
	/// purchase.
	/// </summary>
	public void PurchaseSuccessful (string productId)
	{
		FlurryBinding.logEventWithParameters("Purchase", "Product", productId);
		processingPurchase = false;
		if (purchaseSuccessful != null) purchaseSuccessful();
	}
	
	public void PurchaseFailed (string error)
	{
		processingPurchase = false;
		FlurryBinding.logEventWithParameters("Purchase Failed", "Error", error);
		if (purchaseFailed != null) purchaseFailed();
	}
	
	/// <summary>
	/// For Google, owned items are restored from the inventory query in
	/// OnGoogleInventorySucceededEvent. For Google, Amazon and unknown operators this method only
	/// reports a failure with a reason, which also clears restoringPurchases.
	/// </summary>
	public static  void RestorePurchases ()
	{
		if (restoringPurchases) return;
		
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			restoringPurchases = true;
			switch (Instance.currentOperator)
			{
				case BillingOperator.Google:
					Instance.RestoreTransactionsFailed("Google Purchases Restore Automatically On Startup");
					break;
				case BillingOperator.Apple:
					break;
				case BillingOperator.Amazon:
					Instance.RestoreTransactionsFailed("Amazon Purchases Restore Automatically On Startup");
					break;
				default:
					Instance.RestoreTransactionsFailed("Wrong Billing Operator");
					break;
			}
		}
		else
		{
			Instance.RestoreTransactionsFailed("Network Not Reachable");
		}
	}
	
	/// <summary>
	/// Marks each id as owned by setting the PlayerPrefs key named after the id to 1, the same key
	/// GoldShopElement checks for coin-drop bonuses. An empty list just raises the event.
	/// </summary>
	public void RestoreTransactionsFinished (List<string> productsToRestore)
	{
		foreach (var product in productsToRestore)
		{
			FlurryBinding.logEventWithParameters("Resotored", "Product", product);
			PlayerPrefs.SetInt(product, 1);
		}
		restoringPurchases = false;
		if (restoreTransactionsFinished != null) restoreTransactionsFinished();
	}
	
	public void RestoreTransactionsFailed (string error)
	{
		restoringPurchases = false;
		FlurryBinding.logEventWithParameters("Resotore Failed", "Error", error);
		if (restoreTransactionsFailed != null) restoreTransactionsFailed();
	}
	#endregion
	
	#region amazon events
	/// <summary>
	/// Unavailable skus are only logged. Example price "$0.99": stripping \p{Sc} characters leaves
	/// "0.99", which parses to 0.99f, and the matched symbol "$" maps to "USD".
	/// </summary>
	private void OnAmazonIAPItemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
	{
		Debug.Log( string.Format( "itemDataRequestFinishedEvent. unavailable skus: {0}, avaiable items: {1}", unavailableSkus.Count, availableItems.Count ) );
		List<BillingItem> products = new List<BillingItem>();
		foreach (var item in availableItems)
		{
			products.Add(new BillingItem(item.sku, float.Parse(Regex.Replace(item.price, @"\p{Sc}", string.Empty)), GetCurrencyCodeFromSymbol(Regex.Match(item.price, @"\p{Sc}").Value)));
		}
		ProductsReceived(products);
	}

	/// <summary>
	/// Looks only at the first character and maps $, €, ¥ and £. Any other symbol, or the empty
	/// match produced when a price has no currency symbol, gives an empty string.
	/// </summary>
	public static string GetCurrencyCodeFromSymbol(string symbol)
	{
		if (symbol.Length > 0)
		{
			var value = (int)symbol[0];
			switch (value)
			{
				case (int)('$'):
					return "USD";
				case (int)('€'):
					return "EUR";
				case (int)('¥'):
					return "JPY";
				case (int)('£'):
					return "GBP";
				default:
					return string.Empty;
			}
		}
		else
		{
			return string.Empty;
		}
	}
	
	private void OnAmazonIAPItemDataRequestFailedEvent()
	{
		Debug.Log("itemDataRequestFailedEvent");
		ProductsRequestFailed("Request Failed");
	}

	private void OnAmazonIAPPurchaseSuccessfulEvent (AmazonReceipt receipt)
	{
		Debug.Log("purchaseSuccessfulEvent: " + receipt);
		PurchaseSuccessful(receipt.sku);
	}
	
	private void OnAmazonIAPPurchaseFailedEvent (string reason)
	{
		Debug.Log("purchaseFailedEvent: " + reason);
		PurchaseFailed("Purchase Failed: "+reason);
	}

	/// <summary>
	/// Only receipts of type ENTITLED count as owned, and revoked skus are only logged.
	/// </summary>
	private void OnAmazonIAPPurchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
	{
		Debug.Log( "purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count );
		List<string> products = new List<string>();
		foreach (var receipt in receipts)
		{
			if (receipt.type == "ENTITLED") products.Add(receipt.sku);
		}
		RestoreTransactionsFinished(products);
	}
	
	private void OnAmazonIAPPurchaseUpdatesRequestFailedEvent()
	{
		Debug.Log( "purchaseUpdatesRequestFailedEvent" );
		RestoreTransactionsFailed("Restore Transactions Failed");
	}
	#endregion
	
	#region google events
	/// <summary>
	/// Enables Google billing and fetches products. The resulting inventory callback also restores
	/// owned items.
	/// </summary>
	private void OnGoogleBillingSupportedEvent()
	{
		GoogleIAPSupported = true;
		Debug.Log("1488Billing Supported");
		Debug.Log("Requesting Products");
		RequestProducts();
	}
	
	/// <summary>
	/// With the flag false, CanMakePayments returns false for Google and RequestProducts reports
	/// failure.
	/// </summary>
	private void OnGoogleBillingNotSupportedEvent( string error )
	{
		GoogleIAPSupported = false;
		Debug.Log("1488Billing Support Error: " + error);
	}
	
	/// <summary>
	/// One inventory query serves two purposes. The sku list becomes the product list, and owned
	/// ids that are not in the consumable list go to RestoreTransactionsFinished, which flags them
	/// in PlayerPrefs.
	/// </summary>
	private void OnGoogleInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> productList )
	{
		Debug.Log("1488total productsReceived: " + productList.Count);

		List<BillingItem> products = new List<BillingItem>();
		foreach (var item in productList)
		{
			Debug.Log(item.productId);
			products.Add(new BillingItem(item.productId, float.Parse(Regex.Replace(item.price, @"\p{Sc}", string.Empty)), GetCurrencyCodeFromSymbol(Regex.Match(item.price, @"\p{Sc}").Value)));
		}

		ProductsReceived(products);

		Debug.Log("also received purchases");
		
		List<string> purchasesList = new List<string>();
		foreach (var item in purchases)
		{
			Debug.Log("Purchases " + item.productId);
			if (!isConsumable(item.productId))
			{
				Debug.Log("Restoring " + item.productId);
				purchasesList.Add(item.productId);
			}
		}
		RestoreTransactionsFinished(purchasesList);
	}
	
	/// <summary>
	/// A failed query fails both the product request and the restore that rides on it.
	/// </summary>
	private void OnGoogleInventoryFailedEvent( string error )
	{
		Debug.Log("1488productListRequestFailed: " + error);
		ProductsRequestFailed("Product Request Failed: " + error);
		RestoreTransactionsFailed("Restore Transactions Failed"+error);
	}

	/// <summary>
	/// Consumables are consumed first and reported as successful only when OnConsumeSucceededEvent
	/// fires, while non-consumables succeed immediately. processingPurchase stays set until one of
	/// those outcomes or a failure callback.
	/// </summary>
	private void OnGooglePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("1488purchaseSucceededEvent: " + purchase.productId);
		
		if (isConsumable(purchase.productId))
		{
			Debug.Log("Consuming"+purchase.productId);
			GoogleIAB.consumeProduct(purchase.productId);
		}
		else
		{
			Debug.Log("NonConsuming"+purchase.productId);
			PurchaseSuccessful(purchase.productId);
		}
	}
	
	private void OnGooglePurchaseFailedEvent( string error )
	{
		Debug.Log("1488purchaseFailedEvent:" + error);
		PurchaseFailed("Purchase Failed: " + error);
	}
	
	private void OnConsumeSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("1488Consumed Successfully"+ purchase.productId);
		PurchaseSuccessful(purchase.productId);
	}
	
	private void OnConsumeFailedEvent( string error )
	{
		Debug.Log("1488consumeFailedEvent:" + error);
		PurchaseFailed("Consume Failed: " + error);
	}
	#endregion
	#endregion
}
