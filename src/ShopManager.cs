/*
 * Runs the in-game shop. On Start it builds one grid row for each gold and item element in the
 * settings container. The billing callbacks then keep the gold prices in step with the store
 * products. Tapping an item arms it through SetShopButton; board touches then arrive in Touched,
 * which picks an ability by item type and calls ItemUsed to charge for the item and disarm it.
 * Chest rewards go through SetRandomAbilityFree, which marks one item free, and the dump methods
 * write those free marks to a hashtable and read them back. Opening the gold window pauses the
 * game timer, and closing it resumes the timer.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton holding the built rows and the one armed item. Most settings properties just forward
/// to shopSettings, so that field must be assigned before any of them is read.
/// </summary>
public class ShopManager : SingletonMonoBehaviour<ShopManager>, IDumpable
{
	public ShopSettingsContainer						shopSettings;

	public UnityEngine.GameObject						goldShopElementPrefab;
	public UnityEngine.GameObject						itemShopElementPrefab;
	public UnityEngine.GameObject						separatorShopElementsPrefab;

	/// <summary>
	/// Set by SetShopButton. Touched and ItemUsed read it without a null check, so they must only
	/// be called while an item is armed.
	/// </summary>
	protected ItemShopElement							activatedShopItem;
	protected AbilityType								activatedAbilityType;
	/// <summary>
	/// SetShopButton and ItemUsed keep this flag equal to TouchProcessor.abilityActivated.
	/// </summary>
	protected bool										isShopItemActive;
	
	/// <summary>
	/// InstantiateElements appends the controllers by index, so they follow the order of
	/// goldElements and itemElemets. SetShopItemInCentre relies on that order to turn a row's
	/// position into a scroll offset.
	/// </summary>
	protected List<IShopElementController>				goldShopElementsControllers = new List<IShopElementController>();
	protected List<IShopElementController>				itemShopElementsControllers = new List<IShopElementController>();
	
	protected UnityEngine.Transform						goldShopElementsContainer;
	protected UnityEngine.Transform						itemShopElementsContainer;
	
	public UnityEngine.Color							notEnoughCoinsColor = UnityEngine.Color.red;
	
	/// <summary>
	/// Set before OpenGoldShop to lock the close button and point a hand at the row of
	/// tutorialItemType. It is cleared when the gold window closes.
	/// </summary>
	[UnityEngine.HideInInspector]
	public bool											isTutorial;
	[UnityEngine.HideInInspector]
	public ItemShopElementType							tutorialItemType;
	[UnityEngine.HideInInspector]
	public Action										OnTutorialDone;
	
	
	/// <summary>
	/// The coin balance lives in ProfileManager. Writing this property saves the value through
	/// SaveCoins, with true as the second argument.
	/// </summary>
	public static int CoinsCount
	{
		get
		{
			return ProfileManager.Instance.GetCoins();
		}
		set
		{
			ProfileManager.Instance.SaveCoins(value, true);
		}
	}
	
	public List<ItemShopElement>						itemElemets							{ get { return shopSettings.itemElemets; } }
	public List<GoldShopElement>						goldElements						{ get { return shopSettings.goldElements; } }
	public string										goldElementLabelTemplate			{ get { return shopSettings.goldElementLabelTemplate; } set { shopSettings.goldElementLabelTemplate = value; } }
	public UIAtlas										spritesAtlas						{ get { return shopSettings.spritesAtlas; } set { shopSettings.spritesAtlas = value; } }
	public float										dropFromChestChance					{ get { return shopSettings.dropFromChestChance; } set { shopSettings.dropFromChestChance = value; } }
	public int											maxRefreshCost						{ get { return shopSettings.maxRefreshCost; } set { shopSettings.maxRefreshCost = value; } }
	
	public bool flag;
	
	// Gold Shop items product Id
	public List<string> GetProductIdentifiers()
	{
		List<string> ids = new List<string>();
		
		foreach (GoldShopElement gse in goldElements)
		{
			if (gse.productId != string.Empty)
			{
				ids.Add(gse.productId);
			}
		}
		
		return ids;
	}
	
	/// <summary>
	/// Uses the same filter as GetProductIdentifiers plus the consumable flag, so the result is
	/// always a subset of those ids.
	/// </summary>
	public List<string> GetConsumablesList()
	{
		List<string> list = new List<string>();
		
		foreach (GoldShopElement gse in goldElements)
		{
			if (gse.productId != string.Empty && gse.consumable)
			{
				list.Add(gse.productId);
			}
		}
		
		return list;
	}
	
	// subscribe to Billingotron callbacks at enable
	public void OnEnable()
	{
		Billingotron.productsReceived += OnProductsReceived;
		Billingotron.productsRequestFailed += OnProductsRequestFailed;
		Billingotron.restoreTransactionsFinished += OnRestoreTransactionsFinished;
		Billingotron.restoreTransactionsFailed += OnRestoreTransactionsFailed;
	}
	
	// unsubscribe to Billingotron callbacks at disable
	public void OnDisable()
	{
		Billingotron.productsReceived -= OnProductsReceived;
		Billingotron.productsRequestFailed -= OnProductsRequestFailed;
		Billingotron.restoreTransactionsFinished -= OnRestoreTransactionsFinished;
		Billingotron.restoreTransactionsFailed -= OnRestoreTransactionsFailed;
	}
	
	/// <summary>
	/// Shows the native activity indicator before the restore starts. The result arrives in
	/// OnRestoreTransactionsFinished or OnRestoreTransactionsFailed.
	/// </summary>
	public void RestorePurchases()
	{
		EtceteraBinding.showActivityView();
		Billingotron.RestorePurchases();
	}
	
	public void Start()
	{
		// instantiate the grid elements
		InstantiateElements();
	}
	
	/// <summary>
	/// Copies the store prices first. The gold rows are redrawn only while the shop screen is
	/// current, because OpenGoldShop refreshes them again when it opens.
	/// </summary>
	public void OnProductsReceived()
	{
		ApplyPrices();
				
		// refresh gold shop (products prices)
		if (BRASALIAScreenManager.Instance.CurrentScreen == BRASALIAScreenIDEnum.Shop)
		{
			RefreshGold();
		}		
	}
	
	public void OnProductsRequestFailed()
	{
	}
	
	public void OnRestoreTransactionsFailed()
	{
		// restore FAILED
	}
	
	// called when the user history transactions restored
	public void OnRestoreTransactionsFinished()
	{
		// refresh gold shop (products prices)
		if (BRASALIAScreenManager.Instance.CurrentScreen == BRASALIAScreenIDEnum.Shop)
		{
			RefreshGold();
		}
	}
	
	// update gold prices
	public void ApplyPrices()
	{
		// update gold prices
		foreach (GoldShopElement g in goldElements)
		{
			foreach (BillingItem item in Billingotron.products)
			{
				if (item.productIdentifier == g.productId)
				{
					g.cost = item.price;
					g.Currency = item.currencyCode;
				}
			}
		}
		
		// Refreshes only the item rows; callers refresh the gold rows themselves.
		RefreshItems();
	}
	
	public void InstantiateElements()
	{
		// Either tab may be absent, and then that controller list is left unchanged.
		if (TabsContainer.Instance.TabExists("Gold Shop"))
		{
			goldShopElementsContainer = TabsContainer.Instance.GetTab("Gold Shop").gameObject.GetProxyTarget("Container").transform;
			goldShopElementsControllers.Clear();
			for(int i = 0; i < goldElements.Count; i++)
			{
				IShopElementController controller = goldElements[i].Instantiate(goldShopElementsContainer);
				// Pads indices below 10 with a zero so names sort in list order. For example,
				// index 3 named Coins gives n03_Coins and index 12 gives n12_Coins.
				controller.controllerGameObject.name = "n" + (i < 10 ? "0" + i : i.ToString()) + "_" + goldElements[i].Name;
				goldShopElementsControllers.Add(controller);
			}
			// Lays out the new children, then scrolls the parent panel back to its start.
			goldShopElementsContainer.GetComponent<UIGrid>().Reposition();
			goldShopElementsContainer.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		}
		
		if (TabsContainer.Instance.TabExists("Item Shop"))
		{
			itemShopElementsContainer = TabsContainer.Instance.GetTab("Item Shop").gameObject.GetProxyTarget("Container").transform;
			itemShopElementsControllers.Clear();
			for(int i = 0; i < itemElemets.Count; i++)
			{
				IShopElementController controller = itemElemets[i].Instantiate(itemShopElementsContainer);
				controller.controllerGameObject.name = "n" + (i < 10 ? "0" + i : i.ToString()) + "_" + itemElemets[i].Name;
				itemShopElementsControllers.Add(controller);
			}
			itemShopElementsContainer.GetComponent<UIGrid>().Reposition();
			itemShopElementsContainer.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}
	
	/// <summary>
	/// Removes the controller from whichever list holds it so later Refresh loops skip it, then
	/// destroys the object. An object without such a component is neither removed nor destroyed.
	/// </summary>
	public void DestroyControllerGameObject(UnityEngine.GameObject controllerGameObject)
	{
		System.Object controllerObject = controllerGameObject.GetComponent(typeof(IShopElementController));
		
		if (controllerObject == null)
		{
			return;
		}
		
		if (controllerObject is GoldShopElementController && goldShopElementsControllers.Contains(controllerObject as GoldShopElementController))
		{
			goldShopElementsControllers.Remove(controllerObject as GoldShopElementController);
		}
		else if (controllerObject is ItemShopElementController && itemShopElementsControllers.Contains(controllerObject as ItemShopElementController))
		{
			itemShopElementsControllers.Remove(controllerObject as ItemShopElementController);
		}
		
		UnityEngine.GameObject.Destroy(controllerGameObject);
	}
	
	public void ResetItems(bool force = false)
	{
		foreach (ItemShopElement its in itemElemets)
		{
			its.Reset(force);
		}
	}
	
	/// <summary>
	/// Refreshes only the gold rows; the item rows go through RefreshItems.
	/// </summary>
	public void RefreshShopItems()
	{
		RefreshGold();
	}
		
	public void RefreshItems()
	{
		foreach (IShopElementController controller in itemShopElementsControllers)
		{
			if (controller != null)
			{
				controller.Refresh();
			}
		}
	}

	public void RefreshGold()
	{
		foreach(IShopElementController controller in goldShopElementsControllers)
		{
			if (controller != null)
			{
				controller.Refresh();
			}
		}
	}

	/// <summary>
	/// Passes the same count to every item element.
	/// </summary>
	public void AddCounts(int count)
	{
		foreach(ItemShopElement o in itemElemets)
		{
			o.AddCount(count);
		}
	}

	public void OpenGoldShop()
	{
		// time control
		if (UnityEngine.Application.loadedLevelName == LoadingManager.Instance.gameSceneName)
		{
			FlurryBinding.logEventWithParameters("GoldshopOpened", "turn", Game.Instance.currentTurn.ToString(), false);
			Game.MainTimer.PauseTimer(true, this);
		}
		
		// update prices
		if (Billingotron.CanMakePayments())
		{
			ApplyPrices();
		}
		
		RefreshGold();
		
		TabbedWindow.Instance.ShowTabs(0, "Gold Shop");
		
		// Searches the item rows, not the gold rows, for the tutorial type and points at the first
		// match's buy button after one second.
		if (isTutorial)
		{
			TabbedWindow.Instance.BlockCloseBtn(true);
			
			foreach (IShopElementController ise in itemShopElementsControllers)
			{
				if (ise is ItemShopElementController && (ise as ItemShopElementController).settings.itemType == tutorialItemType)
				{
					StaticGameObjectExtension.InvokeWithDelay(gameObject, 1f, () => {
						TutorialControl.ShowHand2D((ise as ItemShopElementController).buyButtonMessage.transform);
					});
					break;
				}
			}
		}
		
		// subscribe for the gold window closed event
		TabbedWindow.Instance.WindowClosed += OnGoldWindowClosed;
	}
	
	// close shop and show last shown window (used for ResultsWindow)
	public void CloseShopBtn()
	{
		TabbedWindow.Instance.CloseWindowAndShowPrevScreenBtn();
	}
	
	protected void OnGoldWindowClosed(object sender, EventArgs args)
	{
		// time control
		if (UnityEngine.Application.loadedLevelName == LoadingManager.Instance.gameSceneName)
		{
			Game.MainTimer.PauseTimer(false, this);
		}
		
		isTutorial = false;
		
		// unsubscribe
		TabbedWindow.Instance.WindowClosed -= OnGoldWindowClosed;
	}
	
	/// <summary>
	/// Returns the first element of the type, or null. SetShopButton(type) then stores that null as
	/// the armed item.
	/// </summary>
	public ItemShopElement GetItemByType(ItemShopElementType type)
	{
		foreach(ItemShopElement item in itemElemets)
		{
			if (item.itemType.Equals(type)) return item;
		}
		
		return null;
	}
	
	public void SetShopButton(ItemShopElementType type)
	{
		SetShopButton(GetItemByType(type));
	}
	
	/// <summary>
	/// Arms the element and signals TouchProcessor. The next matching touch in Touched consumes it.
	/// </summary>
	public void SetShopButton(ItemShopElement element)
	{
		activatedShopItem = element;
		isShopItemActive = true;
			
		TouchProcessor.abilityActivated = isShopItemActive;
	}
	
	/// <summary>
	/// Disarms without charging, because checkout is false.
	/// </summary>
	public void DeactivateItem()
	{
		ItemUsed(false);
	}
	
	/// <summary>
	/// Gravity needs a bottle, Transformation a bottle that doesMeetRequirements, and RepairField needs a blocked cell. Any other
	/// touch leaves the item armed for another tap. Types with no case do nothing and stay armed.
	/// An item that can no longer be paid for is disarmed unused.
	/// </summary>
	public void Touched(ITouchable o)
	{		
		if (!activatedShopItem.CanCheckout())
		{
			DeactivateItem();
			return;
		}
		
		switch(activatedShopItem.itemType)
		{
			case ItemShopElementType.Gravity:
				if (o is BottleElement)
				{
					GravityAbility.instance.Use(new Pair((o as BottleElement).gameObject));
					ItemUsed();
				}
				break;
				
			case ItemShopElementType.RepairField:
				if (o is Cell && (o as Cell).isBlocked)
				{
					RepairAbility.instance.Use(new Pair((o as Cell).gameObject));
					ItemUsed();
				}
				break;
				
			case ItemShopElementType.Transformation:
				if (o is BottleElement && TransformAbility.instance.doesMeetRequirements(Grid.instance[new Pair((o as BottleElement).gameObject)]))
				{
					TransformAbility.instance.Use(new Pair((o as BottleElement).gameObject));
					ItemUsed();
				}
				break;

			case ItemShopElementType.Dynamite:
				// The as-cast gives null for a touchable that is not a MonoBehaviour, and reading
				// gameObject on it then throws.
				DynamiteAbility.instance.Use(new Pair((o as UnityEngine.MonoBehaviour).gameObject), null);
				ItemUsed();
				break;
				
			case ItemShopElementType.Lightning:
				LightAbility.instance.Use(new Pair((o as UnityEngine.MonoBehaviour).gameObject), null);
				ItemUsed();
				break;
				
			case ItemShopElementType.TimeFreeze:
				TimeFreezeAbility.instance.Use(new Pair((o as UnityEngine.MonoBehaviour).gameObject), null);
				ItemUsed();
				break;
		}
	}
	
	// Used in Touched();
	public void ItemUsed(bool checkout = true)
	{
		if (checkout)
		{
			activatedShopItem.Checkout();
		}
		
		if (isShopItemActive)
		{
			isShopItemActive = false;
			
			TouchProcessor.abilityActivated = false;
		}
	}
	
	/// <summary>
	/// Picks one item by weight among those with a positive weight, then checks it. The pick is
	/// never rerolled: if the chosen item is already free, needs a higher level or has been used
	/// the maximum number of times, the method returns null even if another item would qualify.
	/// </summary>
	public ItemShopElement SetRandomAbilityFree()
	{		
		List<ItemShopElement> zeroWeightsRemoved = new List<ItemShopElement>();
		
		foreach(ItemShopElement item in itemElemets)
		{
			if (item.weight > 0)
			{
				zeroWeightsRemoved.Add(item);
			}
		}
		
		if (zeroWeightsRemoved.Count == 0)
		{
			return null;
		}
		
		// Chance to get nothing
		if (UnityEngine.Random.value > dropFromChestChance)
		{
			return null;
		}
		
		List<int> weights = new List<int>();
		foreach(ItemShopElement item in zeroWeightsRemoved)
		{
			weights.Add(item.weight);
		}
		
		// The weights were built from zeroWeightsRemoved in the same order, so the index points
		// straight back into that list.
		int index = Service.GetRandomIndexFromWeightList(weights);
		ItemShopElement picked = zeroWeightsRemoved[index];
		
		// Already has free item?
		if (picked.isOneFree())
		{
			return null;
		}
		if (AbilityContainer.Instance.GetAbilityByID(ItemShopElementTypeConverter.ConvertToAbilityType(picked.itemType)).necessaryLevel > QuestsManager.PlayersLevel)
		{
			return null;
		}
		
		if (AbilityBtnController.Instance.IsAbilityAlreadyUsedMaxTimes(ItemShopElementTypeConverter.ConvertToAbilityType(picked.itemType)))
		{
			return null;
		}
		
		// Marks the item free, then scrolls the Item Shop list to it.
		picked.SetOneFree();
		
		SetShopItemInCentre(picked.itemType);
		
		return picked;
	}
	
	public void ShowQuestItems()
	{
		UnityEngine.GameObject ScrollView = TabsContainer.Instance.GetTab("Gold Shop").gameObject.GetProxyTarget("Scroll");
		// A scroll value of 1 shows the end of the Gold Shop list, and 0 in ShowCoinsItems shows
		// its start.
		ScrollView.GetComponent<UIScrollBar>().scrollValue = 1f;
	}
	
	public void ShowCoinsItems()
	{
		UnityEngine.GameObject ScrollView = TabsContainer.Instance.GetTab("Gold Shop").gameObject.GetProxyTarget("Scroll");
		ScrollView.GetComponent<UIScrollBar>().scrollValue = 0f;
	}
	
	/// <summary>
	/// Assumes the rows follow the controller order and all share cellHeight.
	/// </summary>
	public void SetShopItemInCentre(ItemShopElementType iseType)
	{
		// Make this elem center of window
		UnityEngine.GameObject ScrollView = TabsContainer.Instance.GetTab("Item Shop").gameObject.GetProxyTarget("ScrollView");
		UIPanel panel = ScrollView.GetComponent<UIPanel>();
		UIDraggablePanel draggablePanel = ScrollView.GetComponent<UIDraggablePanel>();
		UIGrid grid = TabsContainer.Instance.GetTab("Item Shop").gameObject.GetProxyTarget("Container").GetComponent<UIGrid>();
		
		float visibleHeight = panel.clipRange.w;
		float itemHeight = grid.cellHeight;
		float wholeHeight = itemShopElementsControllers.Count * itemHeight;
		
		int index = -1;
		for(int i = 0; i < itemShopElementsControllers.Count; i++)
		{
			if (itemShopElementsControllers[i] is ItemShopElementController
				&& (itemShopElementsControllers[i] as ItemShopElementController).settings.itemType == iseType)
			{
				index = i;
				break;
			}
		}
		
		if (index == -1)
		{
			return;
		}
		
		// Example with visibleHeight 400, itemHeight 100 and 10 rows (wholeHeight 1000). Index 5
		// gives 500, which is neither below 200 nor above 800, so the offset is 500 - 150 = 350
		// and the drag amount is 350 / 600. Index 1 gives 100, which is below 200, so the list
		// stays at the top.
		float moveTo = index * itemHeight;
		if (moveTo < visibleHeight / 2f) // near to top
		{
			moveTo = 0f;
		}
		else if (moveTo > wholeHeight - visibleHeight / 2f) // near to bottom
		{
			moveTo = wholeHeight;
		}
		else
		{
			moveTo -= (visibleHeight - itemHeight) / 2f;
		}
		
		draggablePanel.SetDragAmount(0f, wholeHeight > visibleHeight ? UnityEngine.Mathf.Clamp01(moveTo / (wholeHeight - visibleHeight)) : 0f, true);
		
		// so that the item will not go below panel bounds (who knows why it can happen)
		UnityEngine.Vector3 pos = draggablePanel.transform.localPosition;
		pos.y = -panel.clipRange.y;
		draggablePanel.transform.localPosition = pos;
	}
	
    // Disable ShopButton, not each time call by NGUI events
	public void DisableShopButton()
	{
	}
	
    // Enable shopbutton, not each time call by NGUI events
	public void EnableShopButton()
	{		
	}
	
	/// <summary>
	/// Maps the six shop abilities. Any other type logs an error and returns MobKill instead of
	/// throwing.
	/// </summary>
	public static ItemShopElementType AbilityToItemType(AbilityType abilityType)
	{
		switch(abilityType)
		{
			case AbilityType.DYNAMIT:		return ItemShopElementType.Dynamite;
			case AbilityType.GRAVITY:		return ItemShopElementType.Gravity;
			case AbilityType.LIGHT:			return ItemShopElementType.Lightning;
			case AbilityType.TIMEFREEZE:	return ItemShopElementType.TimeFreeze;
			case AbilityType.REPAIR:		return ItemShopElementType.RepairField;
			case AbilityType.TRANSFORM:		return ItemShopElementType.Transformation;
			default:
				UnityEngine.Debug.LogError("Can't translate that ability type : " + abilityType);
				return ItemShopElementType.MobKill;
		}
	}
	
	/// <summary>
	/// Marks every item free. The effect is shown only when the ability's required level is
	/// strictly below the player's level.
	/// </summary>
	public void SetAllFree()
	{
		foreach(ItemShopElement o in itemElemets)
		{
			if (AbilityContainer.Instance.GetAbilityByID(ItemShopElementTypeConverter.ConvertToAbilityType(o.itemType)).necessaryLevel < QuestsManager.PlayersLevel)
				AbilityBtnController.Instance.ShowFX(ItemShopElementTypeConverter.ConvertToAbilityType(o.itemType));
			o.SetOneFree();
		}
	}
	
	/// <summary>
	/// Marks every element of that type free, not only the first.
	/// </summary>
	public void SetFree(ItemShopElementType type)
	{
		foreach(ItemShopElement o in itemElemets)
		{
			if (o.itemType == type) o.SetOneFree();
		}
	}
	
	#region IDumpable implementation
	/// <summary>
	/// Saves one key per free item, keyed by nameTemplate and always set to true. Items that share
	/// a nameTemplate therefore share one saved flag.
	/// </summary>
	public System.Collections.Hashtable SaveToDump ()
	{
		System.Collections.Hashtable AbilityFreeItems = new System.Collections.Hashtable();
		
		foreach(ItemShopElement o in itemElemets)
		{
			if (o.isOneFree())
			{
				AbilityFreeItems[o.nameTemplate] = o.isOneFree();
			}
		}
		
		return AbilityFreeItems;
	}
	
	/// <summary>
	/// Every item is set from the dump, so a missing key also clears a free mark that was set
	/// earlier.
	/// </summary>
	public void LoadFromDump (System.Collections.Hashtable dump)
	{
		foreach(ItemShopElement o in itemElemets)
		{
			if (dump.ContainsKey(o.nameTemplate))
			{
				o.SetOneFree();
			}
			else
			{
				o.SetOneFreeNot();
			}
		}
	}
	#endregion
}

/// <summary>
/// Serialized settings that ShopManager reads through its forwarding properties.
/// </summary>
public class ShopSettingsContainer : UnityEngine.MonoBehaviour
{
	public List<ItemShopElement>		itemElemets;
	public List<GoldShopElement>		goldElements;
	public string						goldElementLabelTemplate;
	public UIAtlas						spritesAtlas;
	public float						dropFromChestChance;
	public int							maxRefreshCost;
}
