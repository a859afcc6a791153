/*
 * Checks the collection features: details of simple collections come from daily bonus chests or
 * are given directly. They are traded on the Collections screen for bonus levels or coins, counted
 * by meta collections, and read back after PlayerPrefs.Save and a scene load. Give and Reached
 * work on a collection by its index in the manager's list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CollectionTests
{
	const string Daily = "UI/Screens/DailyBonus/";

	static SimpleCollection C(int i) { return SimpleCollectionManager.Instance.GetSimpleCollections()[i]; }

	/// <summary>
	/// Lists the reached count of each detail of collection i, in the collection's own order.
	/// </summary>
	static int[] Reached(int i) { return C(i).GetDetailsByNum().ConvertAll(d => d.GetReachedNum()).ToArray(); }


	/// <summary>
	/// Adds times to the count of every detail of collection i, one ReachedDetail call per detail
	/// per round.
	/// </summary>
	static void Give(int i, int times)
	{
		for (int k = 0; k < times; k++)
			foreach (DetailsByNum d in C(i).GetDetailsByNum()) SimpleCollectionManager.Instance.ReachedDetail(d.GetDetail());
	}

	[Fact]
	public void CollectionDailyChestsSellDetailsAtRisingPrices()
	{
		using (Play play = new Play())
		{
			play.Click("UI/Screens/General/DailyBonusBtn");
			Assert.Equal("Free", Play.Text(Daily + "Chest0/Price"));
			play.Click(Daily + "Chest0");
			// The free first chest yields exactly one detail across the first three details of
			// collections 0 and 1.
			Assert.Equal(1, Reached(0)[0] + Reached(0)[1] + Reached(0)[2] + Reached(1)[0] + Reached(1)[1] + Reached(1)[2]);
			// The next chest costs 10, shown inside a red colour tag.
			Assert.Equal("[FF0000]10[-]", Play.Text(Daily + "Chest1/Price"));
			Assert.StartsWith("Next bonus in ", Play.Text(Daily + "Title"));
			ProfileManager.Instance.AddAndSaveCoins(25, true);
			play.Click(Daily + "Chest1");
			play.Click(Daily + "Chest1");
			// Two clicks on the same chest charge once: 25 minus 10 leaves 15, and the next
			// chest's price rises to 20.
			Assert.Equal(15, ProfileManager.Instance.GetCoins());
			Assert.Equal("[FF0000]20[-]", Play.Text(Daily + "Chest2/Price"));
			Assert.Equal(BRASALIAScreenIDEnum.DailyBonus, BRASALIAScreenManager.Instance.CurrentScreen);
			// 15 coins can't pay 20, so this click opens the shop screen and charges nothing.
			play.Click(Daily + "Chest2");
			Assert.Equal(BRASALIAScreenIDEnum.Shop, BRASALIAScreenManager.Instance.CurrentScreen);
			Assert.Equal(15, ProfileManager.Instance.GetCoins());
			int[] before = Reached(0);
			// Saving before the reload lets the reached counts read back unchanged.
			PlayerPrefs.Save();
			play.Load(Scenes.MainMenu);
			Assert.Equal(before, Reached(0));
		}
	}

	[Fact]
	public void CollectionTradedOnScreenRaisesBonusThenPaysCoinsAtLimit()
	{
		using (Play play = new Play())
		{
			// Eight of each detail in collection 0 allow four trades. Collection 1 has none, so
			// its row shows no buy button.
			Give(0, 8);
			play.Click("UI/Screens/General/CollectionsBtn");
			Assert.Equal("Score bonus 0%", Play.Text("UI/Screens/Collections/Row0/Bonus"));
			Assert.Null(GameObject.Find("UI/Screens/Collections/Row1/BuyBtn"));
			play.Click("UI/Screens/Collections/Row0/BuyBtn");
			// A trade takes two of each detail: 8 becomes 6.
			Assert.Equal(new[] { 6, 6, 6 }, Reached(0));
			Assert.Equal("Score bonus +10%", Play.Text("UI/Screens/Collections/Row0/Bonus"));
			Assert.Equal(120, BonusManager.Instance.GetBonusByType(BonusType.SCORE_MULTIPLY).Use(100));
			play.Click("UI/Screens/Collections/Row0/BuyBtn");
			play.Click("UI/Screens/Collections/Row0/BuyBtn");
			// Two more trades, 6 to 4 to 2, bring the score bonus to level 3 while coins stay at
			// 0.
			Assert.Equal(0, ProfileManager.Instance.GetCoins());
			Assert.Equal(3, BonusManager.Instance.GetBonusLevelByType(BonusType.SCORE_MULTIPLY));
			Assert.Equal(130, BonusManager.Instance.GetBonusByType(BonusType.SCORE_MULTIPLY).Use(100));
			// At level 3 the trade still takes the last two of each detail, but it keeps the level
			// and pays 50 coins instead; with nothing left, the button is gone.
			play.Click("UI/Screens/Collections/Row0/BuyBtn");
			Assert.Equal(new[] { 0, 0, 0 }, Reached(0));
			Assert.Equal(3, BonusManager.Instance.GetBonusLevelByType(BonusType.SCORE_MULTIPLY));
			Assert.Equal(50, ProfileManager.Instance.GetCoins());
			Assert.Null(GameObject.Find("UI/Screens/Collections/Row0/BuyBtn"));
		}
	}

	[Fact]
	public void CollectionBonusSavedWithoutSessionLevelsAndReadInGame()
	{
		using (Play play = new Play())
		{
			Give(0, 2);
			Give(1, 2);
			C(0).BuyCollection();
			C(1).BuyCollection();
			// After one trade in each collection, ADD_TIME's active level is 2 in this session.
			Assert.Equal(2, BonusManager.Instance.GetActiveLevel(BonusType.ADD_TIME));
			PlayerPrefs.Save();
			play.Load(Scenes.GameScene);
			// In the game scene the score bonus holds, ADD_TIME reads level 1 and GOLD_DROP leaves
			// 100 as 100, so the session part of a level is not saved.
			Assert.Equal(110, BonusManager.Instance.GetBonusByType(BonusType.SCORE_MULTIPLY).Use(100));
			Assert.Equal(1, BonusManager.Instance.GetActiveLevel(BonusType.ADD_TIME));
			Assert.Equal(100, BonusManager.Instance.GetBonusByType(BonusType.GOLD_DROP).Use(100));
			Assert.Equal(new[] { 0, 0, 0 }, Reached(0));
		}
	}

	[Fact]
	public void CollectionMetaAdvancesPerDetailAndIsRestored()
	{
		using (Play play = new Play())
		{
			List<MetaCollection> metas = MetaCollectionManager.Instance.GetMetaCollections();
			CollectionDetail gear = C(0).GetDetailsByNum()[0].GetDetail();
			SimpleCollectionManager.Instance.ReachedDetail(gear);
			SimpleCollectionManager.Instance.ReachedDetail(gear);
			// Two reaches leave meta 0 current.
			Assert.Equal(metas[0], MetaCollectionManager.Instance.GetCurrentMetaCollection());
			SimpleCollectionManager.Instance.ReachedDetail(gear);
			SimpleCollectionManager.Instance.ReachedDetail(gear);
			// After four reaches meta 0 counts 3 and meta 1 counts 1, so the fourth detail went to
			// the next meta collection.
			Assert.Equal(new[] { 3, 1 }, new[] { metas[0].GetReachedDetailNum(), metas[1].GetReachedDetailNum() });
			PlayerPrefs.Save();
			play.Load(Scenes.MainMenu);
			metas = MetaCollectionManager.Instance.GetMetaCollections();
			Assert.Equal(new[] { 3, 1 }, new[] { metas[0].GetReachedDetailNum(), metas[1].GetReachedDetailNum() });
			// After the reload both counts are restored and meta 1 is the current one.
			Assert.Equal(metas[1], MetaCollectionManager.Instance.GetCurrentMetaCollection());
		}
	}

	[Fact]
	public void CollectionDailyCheckIsTrueOnceOnALaterDay()
	{
		using (Play play = new Play())
		{
			PlayerPrefs.DeleteKey(DailyBonus.lastTimeBonusReceivedKey);
			// With the key gone the first check is false, the next is true and the one after is
			// false again.
			Assert.False(DailyBonus.CheckForDailyBonus());
			Assert.True(DailyBonus.CheckForDailyBonus());
			Assert.False(DailyBonus.CheckForDailyBonus());
			PlayerPrefs.SetString(DailyBonus.lastTimeBonusReceivedKey, DateTime.Today.AddDays(-3).ToString());
			// A stamp three days back makes the check true and writes today's date string into the
			// key.
			Assert.True(DailyBonus.CheckForDailyBonus());
			Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString(DailyBonus.lastTimeBonusReceivedKey));
		}
	}
}
