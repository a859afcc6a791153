/*
 * Tests the gold shop through the Play helper while steering the store state that the shop reads:
 * GoogleIAB products, purchases and the paid flag, and Application.internetReachability. That
 * state is static and outlives each Play profile, so every test that changes it restores it in a
 * finally block. Otherwise it would leak into later tests, because the assembly runs tests one at
 * a time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string Gold = "UI/TabbedWindow/Tabs/Gold Shop/ScrollView/Container/";


	[Fact]
	public void ShopScreenListsAGoldRowPerElementPricedByTheStore()
	{
		// The catalogue is copied before being replaced by a single product and is put back in
		// finally.
		List<GoogleSkuInfo> catalogue = new List<GoogleSkuInfo>(GoogleIAB.products);
		GoogleIAB.products.Clear();
		GoogleIAB.products.Add(new GoogleSkuInfo { productId = "coins_100", price = "€1.49" });
		try
		{
			using (Play play = new Play())
			{
				play.Click("UI/Screens/General/ShopBtn");
				Assert.Equal("Gold Shop", TabbedWindow.Instance.activeTabName);
				Assert.Equal(ShopManager.Instance.goldElements.Count, GameObject.Find(Gold.TrimEnd('/')).transform.childCount);
				// The store price "€1.49" is shown as "1.49 EUR"; the 500 coins row is not in the
				// list and shows 3.99 USD.
				Assert.Equal("1.49 EUR", Play.Text(Gold + "n00_100 coins/Cost"));
				Assert.Equal("3.99 USD", Play.Text(Gold + "n01_500 coins/Cost"));
			}
		}
		finally
		{
			GoogleIAB.products.Clear();
			GoogleIAB.products.AddRange(catalogue);
		}
	}

	[Fact]
	public void GoldShopPausesTheGameTimerUntilItCloses()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			play.Click("UI/Screens/General/ShopBtn");
			// Time is read once the shop is open; two seconds later it must not have moved, and
			// after closing, two seconds must take more than one off it.
			float left = Game.MainTimer.GetNotRoundTimeLeft();
			play.Wait(2f);
			Assert.True(Game.MainTimer.isPaused);
			Assert.Equal(left, Game.MainTimer.GetNotRoundTimeLeft());
			play.Click("UI/TabbedWindow/CloseBtn");
			play.Wait(2f);
			Assert.False(Game.MainTimer.isPaused);
			Assert.True(Game.MainTimer.GetNotRoundTimeLeft() < left - 1f);
		}
	}

	[Fact]
	public void BuyingCoinsFailsUnpaidAndPaysOnlyWhenTheStoreIsPaid()
	{
		using (Play play = new Play())
		{
			// Unpaid store: the coin buy shows a failure popup, adds nothing and clears the
			// processing flag, and the coin drop row is not granted either.
			int coins = ShopManager.CoinsCount;
			play.Click("UI/Screens/General/ShopBtn");
			play.Click(Gold + "n00_100 coins/BuyBtn");
			Assert.Equal("The purchase failed.", Play.Text("UI/Popup/Window/Message"));
			Assert.Equal(coins, ShopManager.CoinsCount);
			Assert.False(Billingotron.processingPurchase);
			play.Click("UI/Popup/Window/FirstBtn");
			play.Click(Gold + "n06_Coin drop bonus +20/BuyBtn");
			Assert.Equal(0, PlayerPrefs.GetInt("coin_drop"));
			play.Click("UI/Popup/Window/FirstBtn");
			// Paid store: the coin buy adds 100, and the coin drop row is marked Bought without
			// changing the coin count.
			GoogleIAB.paid = true;
			try
			{
				play.Click(Gold + "n00_100 coins/BuyBtn");
				Assert.Equal("Thank you! The coins are yours.", Play.Text("UI/Popup/Window/Message"));
				Assert.Equal(coins + 100, ShopManager.CoinsCount);
				play.Click("UI/Popup/Window/FirstBtn");
				play.Click(Gold + "n06_Coin drop bonus +20/BuyBtn");
				Assert.Equal(1, PlayerPrefs.GetInt("coin_drop"));
				Assert.Equal("Bought", Play.Text(Gold + "n06_Coin drop bonus +20/Bought"));
				Assert.Equal(coins + 100, ShopManager.CoinsCount);
			}
			finally
			{
				GoogleIAB.paid = false;
			}
		}
	}

	[Fact]
	public void UnavailableLabelStaysWhenCoinsChange()
	{
		using (Play play = new Play())
		{
			// Unreachable network shows "Not available"; adding coins must not replace it with a
			// price.
			Application.internetReachability = NetworkReachability.NotReachable;
			try
			{
				play.Click("UI/Screens/General/ShopBtn");
				Assert.Equal("Not available", Play.Text(Gold + "n00_100 coins/Cost"));
				ProfileManager.Instance.AddAndSaveCoins(10);
				Assert.Equal("Not available", Play.Text(Gold + "n00_100 coins/Cost"));
			}
			finally
			{
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}
	}

	[Fact]
	public void ConnectRowPaysItsBonusOnceThroughFacebook()
	{
		// Run inside LeaderboardTests.Facebook; the connect row pays 50 coins, turns to Done and
		// loses its Buy button.
		LeaderboardTests.Facebook(() =>
		{
			using (Play play = new Play())
			{
				int coins = ShopManager.CoinsCount;
				play.Click("UI/Screens/General/ShopBtn");
				play.Click(Gold + "n02_Connect to Facebook: +50 coins/BuyBtn");
				Assert.Equal(coins + 50, ShopManager.CoinsCount);
				Assert.Equal("Done", Play.Text(Gold + "n02_Connect to Facebook: +50 coins/Bought"));
				Assert.Null(GameObject.Find(Gold + "n02_Connect to Facebook: +50 coins/BuyBtn"));
			}
		});
	}

	[Fact]
	public void OwnedNonConsumablesAreRestoredAndTheUnpaidStoreRestoresNone()
	{
		// Owned before the game starts: non-consumable coin_drop is restored into PlayerPrefs at
		// load, while coins_100 is not.
		GoogleIAB.purchases.Add(new GooglePurchase { productId = "coin_drop" });
		GoogleIAB.purchases.Add(new GooglePurchase { productId = "coins_100" });
		try
		{
			using (Play play = new Play())
			{
				Assert.Equal(1, PlayerPrefs.GetInt("coin_drop"));
				Assert.False(PlayerPrefs.HasKey("coins_100"));
				play.Click("UI/Screens/General/ShopBtn");
				Assert.Equal("Bought", Play.Text(Gold + "n06_Coin drop bonus +20/Bought"));
			}
		}
		finally
		{
			GoogleIAB.purchases.Clear();
		}
		// A new Play has a fresh profile, so coin_drop could only come from a restore, and with no
		// purchases the restore sets nothing.
		using (Play play = new Play())
		{
			ShopManager.Instance.RestorePurchases();
			play.Wait(1f);
			Assert.False(Billingotron.restoringPurchases);
			Assert.False(PlayerPrefs.HasKey("coin_drop"));
			play.Click("UI/Screens/General/ShopBtn");
			Assert.NotNull(GameObject.Find(Gold + "n06_Coin drop bonus +20/BuyBtn"));
		}
	}
}
