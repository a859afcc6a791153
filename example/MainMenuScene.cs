// The main-menu scene: screens, shop, options, daily bonus, collections, objectives and leaderboards.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the menu scene top to bottom. Several steps find earlier objects by name under the
	/// manager or the ui object, so the order of the sections matters.
	/// </summary>
	static void BuildMainMenu()
	{
		// Scene loading.
		LoadingManager loading = Add<LoadingManager>("LoadingManager");
		loading.mainMenuSceneName = MainMenu;
		loading.gameSceneName = GameScene;
		loading.loadingScreen = LoadingScreen(loading.gameObject);

		// UI root with camera, size setup and the screen stack.
		GameObject ui = Go("UI");
		GUISizeSetup size;
		BRASALIAScreenManager manager = UiRoot(ui, out size);
		// m is the manager's object and the target of every screen-switching button.
		GameObject m = manager.gameObject;

		// General: the menu buttons.
		BRASALIAScreen general = Screen(BRASALIAScreenIDEnum.General, m);
		GameObject g = general.gameObject;
		Button("LobbyBtn", g, m, "ShowLobbyScreenBtn");
		Button("ObjectivesBtn", g, m, "ShowObjectivesScreenBtn");
		Button("LeaderboardsBtn", g, m, "ShowLeaderboardsScreenBtn");
		Button("ShopBtn", g, m, "ShowCoinsShopScreenBtn");
		Button("CollectionsBtn", g, m, "ShowCollectionsScreenBtn");
		Button("OptionsBtn", g, m, "ShowOptionsScreenBtn");
		Button("CreditsBtn", g, m, "ShowCreditsScreenBtn");
		Button("DailyBonusBtn", g, m, "ShowDailyBonusScreenBtn");
		Add<LobbyOpened>("LobbyOpened", g);
		// The inner call runs first, so Knight is created under g and Axis under Knight. Axis is
		// the object that gets animated.
		GameObject knight = Go("Axis", Go("Knight", g));
		// Deactivating the Knight parent hides the whole figure, Axis included.
		knight.transform.parent.gameObject.active = false;
		Anim(knight, Clip("Idle", 1f), Clip("Attack", 1.5f), Clip("Wave", 2f));
		// The legacy Animation indexer finds states by name. So "Idle", "Attack" and "Wave" must
		// match the clip names given to Anim on the line above.
		Wire(knight.AddComponent<IdleActionRotator>(), "idleClip", knight.animation["Idle"].clip, "actionClips", new[] { knight.animation["Attack"].clip, knight.animation["Wave"].clip });
		knight.AddComponent<AnimationSpeedControl>().speed = 2f;
		// The shadow plays its own 1.0 clip, with delayBeforeAnimate set to 0.5.
		knight.AddComponent<AnimationCustomRun>().playSynced = new[] { new AnimationCustomRun.AnimatedObject { animatedObject = Anim(Go("Shadow", knight), Clip("Shadow", 1f)).gameObject, delayBeforeAnimate = 0.5f } };
		Wire(Add<LevelScoresController>("LevelScores", g), "LevelLabel", Label("Level", g), "LevelID", "Level", "LevelMaxID", "LevelMax", "ScoresLabel", Label("Scores", g), "ScoresID", "Scores");
		GameObject levelFx = Go("LevelUpFX", g);
		// The menu reuses QuestCompleteFXController on its level-up object. Its LevelUp clip is
		// 1.0 long, where the game scene's is 2.0.
		Wire(levelFx.AddComponent<QuestCompleteFXController>(), "questTitleLabel", Label("Title", levelFx), "questTitleID", "QuestComplete",
			"background", Sprite("Background", levelFx).gameObject, "questTw", Sprite("Tw", levelFx).gameObject, "time", 0.3f);
		Anim(levelFx, Clip("LevelUp", 1f));
		Wire(Add<LobbyLevelUpFXController>("LobbyLevelUpFX", g), "fx", levelFx, "levelUpTitleID", "LevelUpTitle", "levelUpInfoID", "LevelUpInfo");

		// Lobby: Play loads the game scene.
		GameObject lobby = Screen(BRASALIAScreenIDEnum.Lobby, m).gameObject;
		Button("PlayBtn", lobby, loading.gameObject, "LoadGameScene");
		Button("BackBtn", lobby, m, "ShowPrevScreenBtn");

		// Other screens with a back button each.
		foreach (BRASALIAScreenIDEnum id in new[] { BRASALIAScreenIDEnum.Objectives, BRASALIAScreenIDEnum.Leaderboards, BRASALIAScreenIDEnum.Collections,
			BRASALIAScreenIDEnum.Options, BRASALIAScreenIDEnum.Credits, BRASALIAScreenIDEnum.DailyBonus })
			Button("BackBtn", Screen(id, m).gameObject, m, "ShowGeneralScreenBtn");
		// These lookups expect every screen made in the loop to sit under m, named after its id. A
		// missing name makes FindChild return null, and the .gameObject access then throws.
		GameObject objectives = m.transform.FindChild("Objectives").gameObject;
		GameObject options = m.transform.FindChild("Options").gameObject;
		GameObject collections = m.transform.FindChild("Collections").gameObject;
		GameObject daily = m.transform.FindChild("DailyBonus").gameObject;
		GameObject credits = m.transform.FindChild("Credits").gameObject;
		BRASALIAScreen boards = m.transform.FindChild("Leaderboards").GetComponent<BRASALIAScreen>();
		// LeaderboardTabsOpener opens its tabs after the screen shows. The tabbed window is closed
		// before the screen hides.
		boards.afterShowScreen = Invoke(Add<LeaderboardTabsOpener>("LeaderboardTabs", ui), "Open");
		// TabbedWindow is found by name under ui, so it must exist before this line runs.
		boards.beforeHideScreen = Invoke(ui.transform.FindChild("TabbedWindow").GetComponent<TabbedWindow>(), "CloseWindow");

		// Options: sound, music, tooltips and profile reset.
		MusicAndSoundControl music = Wire(Add<MusicAndSoundControl>("Sound", options), "soundOffIcon", Sprite("SoundOff", options), "musicOffIcon", Sprite("MusicOff", options),
			"soundOffLabel", Label("SoundLabel", options), "musicOffLabel", Label("MusicLabel", options));
		// The sound and music buttons message the Sound object, which holds MusicAndSoundControl.
		Button("SoundBtn", options, music.gameObject, "SoundChangedBtn");
		Button("MusicBtn", options, music.gameObject, "MusicChangedBtn");
		GameObject reset = Go("ResetProfile", options);
		reset.AddComponent<ResetProfileControl>();
		// Tooltips send their pause and unpause messages to the reset object. The wrapper's own
		// object becomes the target of ResetBtn.
		GameObject tips = Tooltips(ui, reset).gameObject;
		Button("ResetBtn", options, tips, "ResetProfile");

		// Lobby modes: Adventure shows and pulses while the lobby is up; the locked modes open their balloon.
		GameObject adventure = Button("AdventureBtn", lobby, loading.gameObject, "LoadGameScene");
		// The label is created with the text "Adventure". Its tween reports TweenDone to the
		// button object when finished.
		TweenColor title = Label("Title", adventure, "Adventure").gameObject.AddComponent<TweenColor>();
		title.eventReceiver = adventure;
		title.callWhenFinished = "TweenDone";
		GameObject glow = Go("Glow", adventure);
		Anim(glow, Clip("Glow", 0.5f));
		AdventureBtnControl advControl = Wire(adventure.AddComponent<AdventureBtnControl>(), "btn", adventure.GetComponent<BoxCollider>(), "label", title,
			"glowEffect", glow.AddComponent<BRASALIAAnimator>(), "showColor", Color.white, "hideColor", Color.gray);
		// Lobby hooks: ShowButton runs after the screen shows and HideButton before it hides.
		lobby.GetComponent<BRASALIAScreen>().afterShowScreen = Invoke(advControl, "ShowButton");
		lobby.GetComponent<BRASALIAScreen>().beforeHideScreen = Invoke(advControl, "HideButton");
		// The locked mode buttons message the tooltips object, which holds TooltipsWrapper.
		Button("FreeplayBtn", lobby, tips, "LockedFreeplayTooltip");
		Button("CastleBtn", lobby, tips, "LockedCastleTooltip");

		// Daily bonus with three chests.
		SpeedRotation rays = Add<SpeedRotation>("Rays", daily);
		// The rays rotate with amount 360 and speed 90.
		rays.amount = 360f;
		rays.speed = 90f;
		List<DailyBonusChest> chests = new List<DailyBonusChest>();
		// Three chests, each with its own collider and an FX child playing a 1.0 clip.
		for (int i = 0; i < 3; i++)
		{
			GameObject c = Go("Chest" + i, daily);
			c.AddComponent<BoxCollider>();
			GameObject fx = Go("FX", c);
			Anim(fx, Clip("Dalybonus", 1f));
			chests.Add(Wire(c.AddComponent<DailyBonusChest>(), "priceLabel", Label("Price", c), "collectionIcon", Sprite("CollectionIcon", c), "chestIcon", Sprite("ChestIcon", c),
				"coinIcon", Sprite("CoinIcon", c), "shadow", Sprite("Shadow", c), "fx", fx));
		}
		// Five price tiers: 0, then 10 doubling to 20, 40 and 80. The three chests are passed in
		// creation order.
		Wire(daily.AddComponent<DailyBonus>(), "priceTiers", new[] { 0, 10, 20, 40, 80 }, "chests", chests.ToArray(), "titleLabel", Label("Title", daily),
			"descriptionLabel", Label("Description", daily), "background", Sprite("Background", daily));

		// Collections, meta collections and bonuses; a row per collection with its trade button.
		foreach (SimpleCollection c in Collections(collections))
		{
			// The row number is the last character of the collection's name: "Collection1" gives
			// "1" and so "Row1". Only indices 0 to 9 give distinct row names.
			GameObject row = Go("Row" + c.name.Substring(c.name.Length - 1), collections);
			SimpleCollectionController control = Wire(row.AddComponent<SimpleCollectionController>(), "collection", c, "titleLabel", Label("Title", row), "bonusLabel", Label("Bonus", row),
				"buyButton", Button("BuyBtn", row, row, "TradeCollection"));
			// TradeCollectionFX is given the controller on the same row.
			row.AddComponent<TradeCollectionFX>().myCollection = control;
		}

		// Objectives: the quest list.
		Objectives(objectives);

		// Leaderboards (FB tab) and FB.
		FB(Go("FBIntegration"));

		// Orientation layout.
		Wire(Add<MainMenuGUIOrientationControl>("Orientation", ui), "guiSizeControl", size, "shareButtonsAncher", Add<UIAnchor>("ShareAnchor", ui),
			"tabsWindowBar", Go("TabsWindowBar", ui).transform, "collectionsBar", Go("CollectionsBar", collections).transform,
			"leaderboardsBar", Go("LeaderboardsBar", ui).transform, "optionsBar", Go("OptionsBar", options).transform,
			"creditsBackground", Go("CreditsBackground", credits).transform);
	}

	// Billing (kept across scenes), shop manager and the tabbed window with the shop and leaderboard tabs.
	static void Shop(GameObject ui, GameObject manager)
	{
		// The store's catalogue for the gold SKUs, as the store console would hold it.
		if (GoogleIAB.products.Count == 0)
			GoogleIAB.products.AddRange(new[] { new GoogleSkuInfo { productId = "coins_100", price = "$0.99" }, new GoogleSkuInfo { productId = "coins_500", price = "$3.99" },
				new GoogleSkuInfo { productId = "coin_drop", price = "$1.99" } });
		// The Billing object is set to use Google as its operator.
		Wire(Add<Billingotron>("Billing"), "currentOperator", BillingOperator.Google, "GooglePlayPublicAppString", "key");
		GameObject shopGo = Go("Shop");
		ShopSettingsContainer settings = shopGo.AddComponent<ShopSettingsContainer>();
		settings.itemElemets = ItemData();
		settings.goldElements = GoldData();
		// "{0}" is a composite format with one slot, so formatting 500 through it gives "500".
		settings.goldElementLabelTemplate = "{0}";
		settings.dropFromChestChance = 0.5f;
		settings.maxRefreshCost = 100;
		// ShopManager gets the settings container that sits on the same Shop object.
		ShopManager shop = shopGo.AddComponent<ShopManager>();
		shop.shopSettings = settings;

		GameObject gold = Prefab(Go("GoldShopElement"));
		// The buy button targets its own prefab root with Buy. Its UIButtonMessage is read back
		// for the controller below.
		GameObject goldBuy = Button("BuyBtn", gold, gold, "Buy");
		Wire(gold.AddComponent<GoldShopElementController>(), "nameLabel", Label("Name", gold), "iconSprite", Sprite("Icon", gold), "costLabel", Label("Cost", gold),
			"boughtLabel", Label("Bought", gold), "buyButtonGroup", goldBuy, "buyButtonMessage", goldBuy.GetComponent<UIButtonMessage>());
		GameObject item = Prefab(Go("ItemShopElement"));
		GameObject itemBuy = Button("BuyBtn", item, item, "Buy");
		Wire(item.AddComponent<ItemShopElementController>(), "nameLabel", Label("Name", item), "iconSprite", Sprite("Icon", item), "costLabel", Label("Cost", item),
			"buyButtonMessage", itemBuy.GetComponent<UIButtonMessage>());
		shop.goldShopElementPrefab = gold;
		shop.itemShopElementPrefab = item;
		shop.separatorShopElementsPrefab = Prefab(Go("Separator"));

		// The window: tab buttons, close button, tabs with their proxies.
		GameObject window = Go("TabbedWindow", ui);
		// The window slides 2000 down when hidden, with a duration of 0.2.
		BRASALIATweeningPosition tw = window.AddComponent<BRASALIATweeningPosition>();
		tw.duration = 0.2f;
		tw.hidePosition = new Vector3(0f, -2000f, 0f);
		GameObject buttons = Go("TabButtons", window);
		NGLUIGroupBox group = buttons.AddComponent<NGLUIGroupBox>();
		buttons.AddComponent<BoxCollider>();
		buttons.AddComponent<GroupboxButtonsAndTabSyncronizer>();
		// Two tab buttons, each with a collider and a checkbox element inside the group box.
		for (int i = 0; i < 2; i++)
		{
			GameObject b = Go("TabBtn" + i, buttons);
			b.AddComponent<BoxCollider>();
			b.AddComponent<NGLUICheckBoxElement>();
		}
		TabbedWindow tabbed = window.AddComponent<TabbedWindow>();
		tabbed.tabButtons = group;
		// The close button sends CloseShopBtn to the Shop object.
		tabbed.closeButton = Button("CloseBtn", window, shopGo, "CloseShopBtn");
		tabbed.addCoinsEffect = Anim(Go("AddCoinsFX", window), Clip("AddCoins", 0.5f));
		GameObject tabs = Go("Tabs", window);
		tabs.AddComponent<TabsContainer>();
		// The two shop tabs each get a Tab component and their own scroll list.
		foreach (string name in new[] { "Gold Shop", "Item Shop" })
		{
			GameObject tab = Go(name, tabs);
			tab.AddComponent<Tab>();
			ScrollList(tab);
		}
		GameObject lb = Go("Leaderboards", tabs);
		// One row prefab serves both the FB tab and the Top25 tab.
		GameObject lbRow = Prefab(Go("LeaderboardsTabItem"));
		LeaderboardsItem(lbRow);
		GameObject fbBtn = Go("FBBtn", lb);
		fbBtn.AddComponent<BoxCollider>();
		FBLeaderboardsTab fbTab = lb.AddComponent<FBLeaderboardsTab>();
		Wire(fbBtn.AddComponent<LeaderboardsFBButton>(), "tab", fbTab, "label", Label("Label", fbBtn));
		GameObject panel = ScrollList(lb);
		fbTab.leaderboardsTabItemPrefab = lbRow;
		fbTab.draggablePanel = panel;
		// Container is the UIGrid that ScrollList creates inside the view it returns.
		fbTab.grid = panel.transform.FindChild("Container").gameObject;
		fbTab.buttonFB = fbBtn;
		// MyScore starts out as a single space.
		fbTab.myScore = Label("MyScore", lb, " ").gameObject;
		GameObject top = Go("Top25", tabs);
		GameObject gcBtn = Go("GameCenterBtn", top);
		gcBtn.AddComponent<BoxCollider>();
		GameObject topPanel = ScrollList(top);
		Top25Tab top25 = Wire(top.AddComponent<Top25Tab>(), "leaderboardID", "best_scores", "button", gcBtn, "leaderboardsTabItemPrefab", lbRow, "draggablePanel", topPanel,
			"grid", topPanel.transform.FindChild("Container").gameObject);
		// The GameCenter button is given the Top25 tab after Wire returns it.
		gcBtn.AddComponent<LeaderboardsGameCenterButton>().tab = top25;

		// Shop screen: opens the gold shop when shown.
		Screen(BRASALIAScreenIDEnum.Shop, manager).afterShowScreen = Invoke(shop, "OpenGoldShop");
	}

	// "ScrollView" (UIPanel + UIDraggablePanel) holding "Container" (UIGrid), and "Scroll" (UIScrollBar).
	static GameObject ScrollList(GameObject tab)
	{
		GameObject view = Go("ScrollView", tab);
		view.AddComponent<UIPanel>();
		view.AddComponent<UIDraggablePanel>();
		Add<UIGrid>("Container", view);
		// The scroll bar is placed under tab, next to the view rather than inside it. Callers use
		// the returned view as their draggable panel.
		Add<UIScrollBar>("Scroll", tab);
		return view;
	}

	static void LeaderboardsItem(GameObject row)
	{
		// Adds LeaderboardsTabItem to the row, with avatar, name, score and index children. The
		// friend rows and the row prefab read this component back after the call.
		Wire(row.AddComponent<LeaderboardsTabItem>(), "Avatar", Add<Renderer>("Avatar", row).gameObject, "Name", Label("Name", row), "Score", Label("Score", row),
			"IndexLabel", Label("Index", row));
	}

	// Message popup (two buttons).
	static void Popups(GameObject ui)
	{
		GameObject popup = Go("Popup", ui);
		GameObject window = Go("Window", popup);
		// One window with a message label and two buttons, each button with a collider and a
		// label.
		PopupManager pm = popup.AddComponent<PopupManager>();
		pm.messageWindow = window;
		pm.messageLabel = Label("Message", window);
		pm.firstButton = Go("FirstBtn", window);
		pm.secondButton = Go("SecondBtn", window);
		pm.firstButton.AddComponent<BoxCollider>();
		pm.secondButton.AddComponent<BoxCollider>();
		Label("Label", pm.firstButton);
		Label("Label", pm.secondButton);
	}

	// Tooltips: confirm, baloon and image prefabs; messages go to the pause/reset target.
	static TooltipsWrapper Tooltips(GameObject ui, GameObject target)
	{
		GameObject confirm = Prefab(Go("ConfirmTooltip"));
		// Yes and No start with no target and an empty function name. The dialog gets their
		// UIButtonMessage components below.
		GameObject yes = Button("YesBtn", confirm, null, "");
		GameObject no = Button("NoBtn", confirm, null, "");
		Label("Label", yes);
		Label("Label", no);
		UIConfirmDialog dialog = Wire(confirm.AddComponent<UIConfirmDialog>(), "textLabel", Label("Text", confirm), "shadow", Sprite("Shadow", confirm),
			"background", Add<UISlicedSprite>("Background", confirm), "yesButton", yes.GetComponent<UIButtonMessage>(), "noButton", no.GetComponent<UIButtonMessage>(),
			"biggestButtonBackground", Add<UISlicedSprite>("ButtonBackground", confirm));
		GameObject baloon = Prefab(Go("SimpleTooltip"));
		baloon.tag = "Baloon";
		baloon.AddComponent<BoxCollider>();
		// The balloon has a lifeTime of 2.
		UISimpleBaloon simple = Wire(baloon.AddComponent<UISimpleBaloon>(), "textLabel", Label("Text", baloon), "background", Add<UISlicedSprite>("Background", baloon), "lifeTime", 2f);
		GameObject image = Prefab(Go("ImageTooltip"));
		image.AddComponent<BoxCollider>();
		UIImageTooltip imageTip = Wire(image.AddComponent<UIImageTooltip>(), "background", Add<UISlicedSprite>("Background", image), "textLabel", Label("Text", image),
			"image", Sprite("Image", image), "continueLabel", Label("Continue", image), "shadow", Add<TweenColor>("Shadow", image), "continueTextKey", "Continue");
		// Both fade in and out with their parts' color tweens, and close on a tap.
		foreach (Component part in new Component[] { simple.textLabel, simple.background, imageTip.textLabel, imageTip.background, imageTip.image })
		{
			// Each of the five parts gets a TweenColor from transparent over 0.3. The parts are
			// read back from the fields that Wire just set on the two tooltip components.
			TweenColor fade = part.gameObject.AddComponent<TweenColor>();
			fade.from = Color.clear;
			fade.duration = 0.3f;
		}
		// Both tooltips send Close on a tap; no target is set here.
		baloon.AddComponent<UIButtonMessage>().functionName = "Close";
		image.AddComponent<UIButtonMessage>().functionName = "Close";
		TooltipsWrapper wrapper = Add<TooltipsWrapper>("Tooltips", ui);
		wrapper.messagesTarget = target;
		// Method names the wrapper uses for the messages it sends to messagesTarget.
		wrapper.pauseMethodName = "Pause";
		wrapper.unpauseMethodName = "Unpause";
		wrapper.confirmTooltipPrefab = dialog;
		wrapper.simpleTooltipPrefab = simple;
		wrapper.imageTooltipPrefab = imageTip;
		wrapper.nguiTooltipsPanel = Add<UIPanel>("TooltipsPanel", ui);
		return wrapper;
	}

	// Collections: two simple collections with details and bonus, a meta collection, bonuses, the detail spawner.
	static List<SimpleCollection> Collections(GameObject parent)
	{
		GameObject managers = Go("CollectionManagers", parent);
		List<SimpleCollection> list = new List<SimpleCollection>();
		string[][] details = { new[] { "Gear", "Spring", "Bolt" }, new[] { "Lens", "Mirror", "Prism" } };
		// Indexed by the same i as details, so collection 0 gets SCORE_MULTIPLY and collection 1
		// gets ADD_TIME.
		BonusType[] bonusTypes = { BonusType.SCORE_MULTIPLY, BonusType.ADD_TIME };
		BonusManager bonuses = managers.AddComponent<BonusManager>();
		for (int i = 0; i < 2; i++)
		{
			GameObject c = Go("Collection" + i, managers);
			List<DetailsByNum> byNum = new List<DetailsByNum>();
			foreach (string d in details[i])
			{
				// Each detail has a spawn chance of 10 and is wrapped with a needlessNum of 2.
				CollectionDetail detail = Wire(Add<CollectionDetail>(d, c), "icon", "icon" + d, "title", d, "spawnChance", 10);
				byNum.Add(Wire(new DetailsByNum(), "detail", detail, "needlessNum", 2));
			}
			// Each bonus is added to BonusManager and also held by its collection, with 10, 20 and
			// 30 per level and 50 coins.
			Bonus bonus = new Bonus { type = bonusTypes[i], icon = "bonus" + i, info = "BonusInfo" + i, percentByLevel = new[] { 10, 20, 30 }, coins = 50 };
			bonuses.bonuses.Add(bonus);
			list.Add(Wire(c.AddComponent<SimpleCollection>(), "title", "Collection" + i, "spawnChance", 10, "details", byNum, "bonus", bonus));
		}
		Wire(managers.AddComponent<SimpleCollectionManager>(), "simpleCollections", list, "glowOnBuyPrefab", Prefab(Go("GlowOnBuy")));
		MetaCollection meta = Wire(Add<MetaCollection>("Meta0", managers), "detailNum", 3);
		// Meta0 is kept in a local while Meta1 is created inline in the list. Both have a
		// detailNum of 3.
		Wire(managers.AddComponent<MetaCollectionManager>(), "metaCollections", new List<MetaCollection> { meta, Wire(Add<MetaCollection>("Meta1", managers), "detailNum", 3) });
		managers.AddComponent<CollectionDetailSpawner>();
		// The menu builds one row per returned collection. BuildGame ignores the returned list.
		return list;
	}

	// Objectives: the tab with its row prefab and the quests manager.
	static void Objectives(GameObject parent)
	{
		QuestsManager quests = Add<QuestsManager>("QuestsManager", parent);
		// The menu gets its own QuestsManager under Objectives, set up with the same quest data
		// and score factors as the game's on services.
		quests.questSettings = QuestData();
		quests.scoreFactors = ScoreFactors();
		GameObject row = Prefab(Go("ObjectivesTabItem"));
		row.AddComponent<BoxCollider>();
		row.AddComponent<UIEventListener>();
		GameObject award = Go("AwardGroup", row);
		Wire(row.AddComponent<ObjectivesTabItem>(), "icon", Sprite("Icon", row), "doneIcon", Sprite("DoneIcon", row), "targetText", Label("Target", row),
			"progressText", Label("Progress", row), "awardLabel", Label("Award", award), "background", Sprite("Background", row), "activatedColor", Color.white,
			"deactivatedColor", Color.gray, "glowOnBuyPrefab", Prefab(Go("QuestGlow")), "awardGroup", award);
		GameObject panel = Go("ScrollView", parent);
		panel.AddComponent<UIPanel>();
		panel.AddComponent<UIDraggablePanel>();
		ObjectivesTab tab = Add<ObjectivesTab>("ObjectivesTab", parent);
		tab.objectivesMenuItemPrefab = row;
		tab.draggablePanel = panel;
		// Rows are spaced 100 apart in the draggable panel.
		tab.distanceBetweenItems = 100f;
	}
}
