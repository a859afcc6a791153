/*
 * Leaderboard tab tests, against a Facebook service that reads its player and friends from a JSON
 * settings file, and against the Social scores list. Facebook builds a unique temporary folder
 * with that file and a picture, points the environment variable at it, runs the body, and always
 * clears the variable, logs out and deletes the folder afterwards, even if the body throws. Tests
 * that change static state, such as reachability or Social, put it back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	const string Tab = "UI/TabbedWindow/Tabs/";
	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";

	// Runs body with the Facebook stand-in answering from a settings file; logged out and without it afterwards.
	internal static void Facebook(Action body)
	{
		// The "N" format gives 32 hex digits with no hyphens, so each run gets its own folder.
		string dir = Path.Combine(Path.GetTempPath(), "fb-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// Only Bob has a picture file. Cat has none, which lets the avatar test tell the two cases
		// apart.
		File.WriteAllBytes(Path.Combine(dir, "bob.png"), Convert.FromBase64String(Png));
		File.WriteAllText(Path.Combine(dir, "fb.json"), "{\"player\":{\"name\":\"Ann\",\"id\":\"1001\",\"score\":1500},\"friends\":[" +
			"{\"name\":\"Bob\",\"id\":\"1002\",\"score\":2400,\"picture\":\"bob.png\"},{\"name\":\"Cat\",\"id\":\"1003\",\"score\":900}]}");
		Environment.SetEnvironmentVariable(FacebookService.SettingsVariable, Path.Combine(dir, "fb.json"));
		try { body(); }
		finally
		{
			Environment.SetEnvironmentVariable(FacebookService.SettingsVariable, null);
			FacebookService.Logout();
			Directory.Delete(dir, true);
		}
	}

	static FBLeaderboardsTab FBTab
	{
		// Looked up again on every access, so each read sees the tab's current component.
		get { return GameObject.Find(Tab + "Leaderboards").GetComponent<FBLeaderboardsTab>(); }
	}

	[Fact]
	public void FacebookTabListsPlayersByScoreWithPicturesAndClearsOnLogout()
	{
		Facebook(() =>
		{
			using (Play play = new Play())
			{
				play.Click("UI/Screens/General/LeaderboardsBtn");
				Assert.Equal("Connect to Facebook: +50 coins", GameObject.Find(Tab + "Leaderboards/FBBtn/Label").GetComponent<UILabel>().text);
				play.Click(Tab + "Leaderboards/FBBtn");
				var rows = FBTab.ItemsList;
				// Rows are sorted by descending score and numbered from 1: Bob 2400, Ann 1500, Cat
				// 900. Only the player's own row, Ann, uses playerTextColor, and only Bob's row
				// gets an avatar material.
				Assert.Equal(new[] { "Bob 2400 1", "Ann 1500 2", "Cat 900 3" }, rows.Select(r => r.Name.text + " " + r.Score.text + " " + r.IndexLabel.text));
				Assert.Equal(new[] { false, true, false }, rows.Select(r => r.Name.color == FBTab.playerTextColor));
				Assert.Equal(new[] { true, false, false }, rows.Select(r => r.Avatar.renderer.material != null));
				Assert.Null(GameObject.Find(Tab + "Leaderboards/FBBtn"));
				FBIntegration.Instance.Logout();
				play.Wait(0.5f);
				// Logging out clears both the item list and the grid's child objects, and brings
				// the connect button back.
				Assert.Empty(FBTab.ItemsList);
				Assert.Equal(0, FBTab.grid.transform.childCount);
				Assert.NotNull(GameObject.Find(Tab + "Leaderboards/FBBtn"));
				Assert.Empty(UnityHost.Errors);
			}
		});
	}

	[Fact]
	public void ConnectPaysTheBonusOnceMarksTheProfileAndResumesOnRestart()
	{
		Facebook(() =>
		{
			using (Play play = new Play())
			{
				int coins = ShopManager.CoinsCount;
				play.Click("UI/Screens/General/LeaderboardsBtn");
				play.Click(Tab + "Leaderboards/FBBtn");
				Assert.Equal(coins + 50, ShopManager.CoinsCount);
				Assert.True(ProfileManager.Instance.IsUserEverConnectedToFB());
				Assert.True(ProfileManager.Instance.IsUserLoginFB());
				FBIntegration.Instance.Logout();
				// Logging in again must not pay the 50-coin bonus a second time.
				FBIntegration.Instance.TryLogin(null, () => { });
				play.Wait(0.5f);
				Assert.True(FacebookService.IsLoggedIn);
				Assert.Equal(coins + 50, ShopManager.CoinsCount);
				PlayerPrefs.Save();
				FacebookService.Logout();
				// Prefs are saved and the service logged out before a fresh session runs. That
				// session must log in again by itself, since it lists Bob.
				string output = play.Start("click UI/Screens/General/LeaderboardsBtn", "wait 1", "show");
				Assert.Contains("Container/LeaderboardsTabItem(Clone)/Name: Bob", output);
			}
		});
	}

	[Fact]
	public void LoggedOutConnectFailsWithoutBonusAndWithoutInternetShowsTheAlert()
	{
		using (Play play = new Play())
		{
			int coins = ShopManager.CoinsCount;
			play.Click("UI/Screens/General/LeaderboardsBtn");
			// Without the settings variable, the login fails: no bonus, no connection flag and no
			// rows.
			play.Click(Tab + "Leaderboards/FBBtn");
			Assert.False(FacebookService.IsLoggedIn);
			Assert.False(ProfileManager.Instance.IsUserEverConnectedToFB());
			Assert.Equal(coins, ShopManager.CoinsCount);
			Assert.Empty(FBTab.ItemsList);
			Assert.NotNull(GameObject.Find(Tab + "Leaderboards/FBBtn"));
			// Restored in the finally block so that later tests see a reachable network.
			Application.internetReachability = NetworkReachability.NotReachable;
			try
			{
				play.Wait(3f);
				play.Click(Tab + "Leaderboards/FBBtn");
				Assert.Equal("Make sure your internet connection is available.", GameObject.Find("UI/Popup/Window/Message").GetComponent<UILabel>().text);
			}
			finally
			{
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}
	}

	[Fact]
	public void LoggedOutFacebookTabKeepsThePlayersRowHiddenAcrossTabSwitches()
	{
		using (Play play = new Play())
		{
			play.Click("UI/Screens/General/LeaderboardsBtn");
			Assert.Null(GameObject.Find(Tab + "Leaderboards/MyScore"));
			play.Click("UI/TabbedWindow/TabButtons/TabBtn1");
			play.Click("UI/TabbedWindow/TabButtons/TabBtn0");
			Assert.Null(GameObject.Find(Tab + "Leaderboards/MyScore"));
			Assert.NotNull(GameObject.Find(Tab + "Leaderboards/FBBtn"));
		}
	}

	[Fact]
	public void ShareOnResultPostsPaysThePostBonusOnceADayAndANewBestScoreIsPosted()
	{
		Facebook(() =>
		{
			using (Play play = new Play(Scenes.GameScene))
			{
				FBIntegration.Instance.TryLogin(null, () => { });
				play.Wait(0.5f);
				int coins = ShopManager.CoinsCount;
				for (int i = 0; i < 2; i++)
				{
					GameObject.Find("UI/Screens/ResultGame").SendMessage("ShareBtn");
					// Each share is confirmed in the popup. Both posts are made, but the coins
					// rise by 20 only once, and the bonus is then marked as used.
					play.Click("UI/Popup/Window/FirstBtn");
				}
				Assert.Equal(2, FacebookService.Posts.Count);
				Assert.Equal(coins + 20, ShopManager.CoinsCount);
				Assert.False(FBIntegration.Instance.IsFBPostBonusAvailable);
				// Saving a new best of 3000 is expected to post it to the service's player and to
				// the cached current player.
				ProfileManager.Instance.SaveStats(3000, 5);
				play.Wait(0.5f);
				Assert.Equal(3000, FacebookService.Player.Score);
				Assert.Equal(3000, FBIntegration.Instance.CurrentPlayer.Score);
			}
		});
	}

	[Fact]
	public void GameCenterTabShowsTheTopScoresOnceSignedIn()
	{
		using (Play play = new Play())
		{
			play.Click("UI/Screens/General/LeaderboardsBtn");
			play.Click("UI/TabbedWindow/TabButtons/TabBtn1");
			play.Click(Tab + "Top25/GameCenterBtn");
			Top25Tab top = GameObject.Find(Tab + "Top25").GetComponent<Top25Tab>();
			Assert.Empty(top.ItemsList);
			Assert.True(top.button.collider.enabled);
			Social.signedIn = true;
			// Thirty scores with values 999 down to 970. The tab keeps only the first 25, led by
			// p1 with 999 at rank 1.
			for (int i = 1; i <= 30; i++)
				Social.scores.Add(new Social.Score { userID = "p" + i, value = 1000 - i, rank = i });
			try
			{
				play.Click(Tab + "Top25/GameCenterBtn");
				Assert.Equal(25, top.ItemsList.Count);
				Assert.Equal("p1 999 1", top.ItemsList[0].Name.text + " " + top.ItemsList[0].Score.text + " " + top.ItemsList[0].IndexLabel.text);
				Assert.True(ProfileManager.Instance.IsUserConnectedToGameCenter());
				Assert.True(top.button.collider.enabled);
			}
			finally
			{
				Social.signedIn = false;
				Social.scores.Clear();
			}
		}
	}
}
