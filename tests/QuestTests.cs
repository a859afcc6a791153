/*
 * Drives quests through real play with the Play helper, or straight through
 * QuestsManager.LogAction, and then checks progress, completion, player level, score factor, coins
 * and the labels that show them. Some tests click from the main menu into a game and tap cells, so
 * quest actions come from the game itself. Others log actions directly, or build a lone quest with
 * QuestBase.CreateBase that no manager holds. Saved quest state is seeded by writing the "Quests"
 * PlayerPrefs string as JSON. Play.Start runs the example program on the same profile to check
 * what survives a restart.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// Prefix of the gold shop rows; each row is named "nNN_" plus its title, with BuyBtn, Cost and
	/// Bought children.
	/// </summary>
	const string Gold = "UI/TabbedWindow/Tabs/Gold Shop/ScrollView/Container/";

	/// <summary>
	/// Returns the quest QuestsManager gives for id in the current set; these tests use ids 0 to 2.
	/// </summary>
	static QuestBase Q(int id) { return QuestsManager.GetQyestByIdInSet(id); }

	/// <summary>
	/// Logs the same action and arguments times times in a row, as if the game had reported it that
	/// often.
	/// </summary>
	static void Log(QuestActionType a, int times, params object[] args)
	{
		for (int i = 0; i < times; i++) QuestsManager.LogAction(a, args);
	}

	[Fact]
	public void QuestPlayedTurnShowsOnHudAndObjectivesAfterRestart()
	{
		using (Play play = new Play())
		{
			play.Click("UI/Screens/General/LobbyBtn");
			play.Click("UI/Screens/Lobby/PlayBtn");
			play.Wait(2);
			// The two taps make one played turn, so the turn quest reads 1 and the HUD counter
			// reads 1/10.
			play.Tap(0, 1);
			play.Tap(1, 1);
			Assert.Equal(1, Q(1).Progress);
			Assert.Equal("1/10", GameObject.Find("UI/Screens/General/Quests/Quest1/Counter").GetComponent<UILabel>().text);
			play.Click("UI/Screens/ResultGame/ExitBtn");
			// A separate run of the example program on this profile opens Objectives and prints
			// it, so the 1/10 must come from saved progress.
			string output = play.Start("click UI/Screens/General/ObjectivesBtn", "show");
			Assert.Contains("ObjectivesTabItem(Clone)/Progress: (1/10)", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void QuestSetDoneInGamePlaysLevelUpAndRaisesFactor()
	{
		using (Play play = new Play())
		{
			// Set 1 with quests 0 and 2 already bought and awarded and the turn quest at 9, so the
			// single turn below finishes the set.
			PlayerPrefs.SetString("Quests", "{\"CurrentSet\":1,\"Quests\":{\"1_0_Match\":{\"Bought\":true,\"AwardGained\":true},\"1_1_Turns\":{\"Count\":9},\"1_2_Score\":{\"Bought\":true,\"AwardGained\":true}}}");
			play.Click("UI/Screens/General/LobbyBtn");
			play.Click("UI/Screens/Lobby/PlayBtn");
			play.Wait(2);
			int level = 0;
			// LevelUpdate is static, so the handler is removed right after the turn to keep it
			// from outliving this test.
			System.Action<QuestBase, int> onLevel = (q, l) => level = l;
			QuestsManager.LevelUpdate += onLevel;
			play.Tap(0, 1);
			play.Tap(1, 1);
			QuestsManager.LevelUpdate -= onLevel;
			Assert.Equal(2, level);
			Assert.Equal(2, QuestsManager.PlayersLevel);
			// Level 2 gives a factor of 110, the same number the level-up title shows as a
			// percentage.
			Assert.Equal(110, QuestsManager.ScoreFactorConvert);
			Assert.Equal("Level 2!\nScore bonus 110%", GameObject.Find("UI/FXBar/LevelUpFX/Title").GetComponent<UILabel>().text);
			Assert.Equal(20, ProfileManager.Instance.GetCoins());
			// After the level up, quest 0 belongs to the next set, which is expected to be a chest
			// quest.
			Assert.Equal(QuestBaseType.Chest, Q(0).BaseType);
		}
	}

	[Fact]
	public void QuestTimeCompletesWhenItsCountdownRunsOutAndStaysDone()
	{
		using (Play play = new Play())
		{
			// Saved and reloaded so the menu reads set 4 with no stored progress; quest 2 there
			// finishes on a countdown.
			PlayerPrefs.SetString("Quests", "{\"CurrentSet\":4,\"Quests\":{}}");
			PlayerPrefs.Save();
			play.Load(Scenes.MainMenu);
			Assert.False(Q(2).Complete);
			play.Click("UI/Screens/General/LobbyBtn");
			play.Click("UI/Screens/Lobby/PlayBtn");
			play.Wait(2);
			Assert.False(Q(2).Complete);
			Assert.Equal(0, ProfileManager.Instance.GetCoins());
			// Sixty seconds of game time run the countdown out, which completes the quest and pays
			// its 80 coins.
			play.Wait(60);
			Assert.True(Q(2).Complete);
			Assert.Equal(80, ProfileManager.Instance.GetCoins());
			play.Click("UI/Screens/ResultGame/ExitBtn");
			Assert.True(Q(2).Complete);
		}
	}

	[Fact]
	public void QuestBoughtInGoldShopCompletesSetAndLevelsUpInLobby()
	{
		using (Play play = new Play())
		{
			play.Click("UI/Screens/General/ShopBtn");
			// With no coins the first buy does nothing, so quest 0 stays open.
			play.Click(Gold + "n03_Complete objective 0/BuyBtn");
			Assert.False(Q(0).Complete);
			// Exactly 45 coins pay for the three completion rows n03 to n05, which is why the
			// balance ends at 0.
			ProfileManager.Instance.AddAndSaveCoins(45, true);
			for (int i = 0; i < 3; i++)
				play.Click(Gold + "n0" + (3 + i) + "_Complete objective " + i + "/BuyBtn");
			play.Wait(2);
			Assert.Equal(0, ProfileManager.Instance.GetCoins());
			Assert.Equal("Level 2", GameObject.Find("UI/Screens/General/Level").GetComponent<UILabel>().text);
			Assert.Equal("Score bonus 110%", GameObject.Find("UI/Screens/General/Scores").GetComponent<UILabel>().text);
			Assert.Equal("Level 2!\nScore bonus 110%", GameObject.Find("UI/Screens/General/LevelUpFX/Title").GetComponent<UILabel>().text);
			// A fresh run of the example program still shows Level 2, so the level up was saved.
			Assert.Contains("Level 2", play.Start("show"));
		}
	}

	[Fact]
	public void QuestObjectivesRowsShowDoneAndOpenTheShopOnQuestRows()
	{
		using (Play play = new Play())
		{
			// Ten turns finish quest 1 before the Objectives screen is built.
			Log(QuestActionType.Turn, 10);
			play.Click("UI/Screens/General/ObjectivesBtn");
			ObjectivesTabItem[] rows = GameObject.Find("UI/Screens/Objectives/ScrollView").GetComponentsInChildren<ObjectivesTabItem>();
			// Rows follow quest order; the done row shows no progress text, its done icon, and no
			// award label.
			Assert.Equal(new[] { "(0/5)", "", "(0/500)" }, System.Array.ConvertAll(rows, r => r.progressText.text));
			Assert.True(rows[1].doneIcon.gameObject.active);
			Assert.Equal(new[] { true, false }, new[] { rows[0].awardLabel.gameObject.activeInHierarchy, rows[1].awardLabel.gameObject.activeInHierarchy });
			// Clicking the done row keeps the Objectives screen, while the first row opens the
			// shop with its gold scroll bar at 1.
			Scenes.Click(rows[1].gameObject);
			play.Wait(1);
			Assert.Equal(BRASALIAScreenIDEnum.Objectives, BRASALIAScreenManager.Instance.CurrentScreen);
			play.Click("UI/Screens/Objectives/ScrollView/ObjectivesTabItem(Clone)");
			play.Wait(1);
			Assert.Equal(BRASALIAScreenIDEnum.Shop, BRASALIAScreenManager.Instance.CurrentScreen);
			Assert.Equal(1f, GameObject.Find("UI/TabbedWindow/Tabs/Gold Shop").GetProxyTarget("Scroll").GetComponent<UIScrollBar>().scrollValue);
		}
	}

	[Fact]
	public void QuestAchievementIsReportedUntilSignedInThenOnceAndSaved()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			// The report counter is reset because it is static; three turns while signed out give
			// two reports.
			Social.reports = 0;
			Log(QuestActionType.Turn, 3);
			Assert.Equal(2, Social.reports);
			Social.signedIn = true;
			// After signing in, three more turns add only one report, and the saved achievements
			// are then marked notified.
			Log(QuestActionType.Turn, 3);
			Social.signedIn = false;
			Assert.Equal(3, Social.reports);
			AchievementsManager.Instance.SaveProgress();
			Assert.Contains("\"Notified\":true", PlayerPrefs.GetString("Achievements"));
		}
	}

	[Fact]
	public void QuestTypesCountAndResetByTheirRules()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			// Of the match arguments, 2 and 3 count once; two scores of 300 leave quest 2 at 500,
			// its target, so progress stops there.
			Log(QuestActionType.Match, 1, 2, 3);
			Log(QuestActionType.Score, 2, 300);
			Assert.Equal(new[] { 1, 0, 500 }, new[] { Q(0).Progress, Q(1).Progress, Q(2).Progress });
			// Four matches and ten turns finish set 1, so the level becomes 2.
			Log(QuestActionType.Match, 4, 0, 2);
			Log(QuestActionType.Turn, 10);
			Assert.Equal(2, QuestsManager.PlayersLevel);
			// In set 2 the chest and combo quests finish at once, but the creep quest does not.
			Log(QuestActionType.ChestOpen, 1, ChestType.Default);
			Log(QuestActionType.CreepDie, 1);
			Log(QuestActionType.Combo, 1);
			Assert.Equal(new[] { true, false, true }, new[] { Q(0).Complete, Q(1).Complete, Q(2).Complete });
			// A new game followed by one creep death finishes the creep quest and the set, so the
			// level becomes 3.
			Log(QuestActionType.NewGame, 1);
			Log(QuestActionType.CreepDie, 1);
			Assert.Equal(3, QuestsManager.PlayersLevel);
			// In set 3, spending gives no progress, 60 earned gives 60, and one ability use gives
			// 4.
			Log(QuestActionType.MoneySpend, 1, 500);
			Log(QuestActionType.MoneyEarned, 1, 60);
			Log(QuestActionType.AbilityUsed, 1, AbilityType.GRAVITY);
			Assert.Equal(new[] { 60, 0, 4 }, new[] { Q(0).Progress, Q(1).Progress, Q(2).Progress });
			Log(QuestActionType.MoneyEarned, 1, 40);
			Log(QuestActionType.AbilityUsed, 1, AbilityType.DYNAMIT);
			Assert.Equal(4, QuestsManager.PlayersLevel);
			// Progress is saved and the scene reloaded to show that the level and completion
			// survive.
			Log(QuestActionType.StuffBought, 1, (int)ItemShopElementType.Dynamite);
			QuestsManager.Instance.SaveProgress();
			play.Load(Scenes.GameScene);
			Assert.Equal(4, QuestsManager.PlayersLevel);
			Assert.True(Q(0).Complete);
			// Resetting stats brings the level back to 1 and quest progress back to 0.
			ProfileManager.Instance.ResetStats();
			Assert.Equal(1, QuestsManager.PlayersLevel);
			Assert.Equal(0, Q(0).Progress);
		}
	}

	[Fact]
	public void QuestMatchLengthAndInOneGameResets()
	{
		// Standalone quests held by no manager; the match quest counts the match of 3 but not the
		// one of 2, and NewGame brings both quests back to 0.
		QuestBase match = QuestBase.CreateBase(new QuestSettings { questBaseType = QuestBaseType.Match, targetCount = 5, questParams = new[] { "0", "True", "3" } });
		QuestBase combo = QuestBase.CreateBase(new QuestSettings { questBaseType = QuestBaseType.Combo, targetCount = 5, questParams = new[] { "True" } });
		match.LogAction(QuestActionType.Match, 1, 2);
		match.LogAction(QuestActionType.Match, 1, 3);
		combo.LogAction(QuestActionType.Combo);
		combo.LogAction(QuestActionType.Combo);
		Assert.Equal(new[] { 1, 2 }, new[] { match.Progress, combo.Progress });
		match.LogAction(QuestActionType.NewGame);
		combo.LogAction(QuestActionType.NewGame);
		Assert.Equal(new[] { 0, 0 }, new[] { match.Progress, combo.Progress });
	}
}
