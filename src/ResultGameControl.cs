/*
 * Drives the end-of-game results screen. ReadResultData fills the score labels, then shows either
 * the Facebook connect button or the share button with a two-row friend ranking built by ShowInfo.
 * Button handlers play a tap sound, then either act directly or open a confirmation tooltip bound
 * to this object and a method name such as "Share", "Exit" or "Replay". Exit, Replay,
 * OpenLeaderboards and OpenCollection run one common sequence: save the profile, dispose the game,
 * save quests and achievements, log analytics, then load a scene. The shared locker flag lets only
 * the first of these calls do anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResultGameControl : SingletonMonoBehaviour<ResultGameControl>
{
	[SerializeField]
	private UILabel totalScore;
	[SerializeField]
	private UILabel bestScore;
	
	[SerializeField]
	private ResultsFBButton connectToFB;

	[SerializeField]
	private UILabel connectToFBLabel;
	[SerializeField]
	private UILabel shareFBLabel;
	
	[SerializeField]
	private GameObject shareButton;
	
	/// <summary>
	/// ShowInfo only ever fills rows 0 and 1, while ReadResultData hides every entry in the array.
	/// </summary>
	[SerializeField]
	private LeaderboardsTabItem[] friends;

	//for anti-multitapper
	private bool locker = false;

	/// <summary>
	/// Substitutes the connect coin bonus for {0} in the localized text and sets the share label.
	/// The connect button starts hidden until ReadResultData decides whether to show it.
	/// </summary>
	private void Start()
	{
		connectToFBLabel.text = "ConnectFB".Localized().Replace("{0}", FBIntegration.Instance.coinBonusOnConnect.ToString());

		ShareBonusAvailable(FBIntegration.Instance.IsFBPostBonusAvailable);
		connectToFB.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Ranks the friend list together with the current player, scoring the player with the larger
	/// of this game's totalScore and the stored best. Example: friends A 500 and B 300, player 400,
	/// sort to A, player, B. The player is at index 1, so the rows show A and then the player.
	/// </summary>
	private void ShowInfo()
	{
		Debug.Log("Show Info");

		connectToFB.gameObject.SetActiveRecursively(false);
		for (int i = 0; i < 2; i++)
		{
			friends[i].SetGameObjectVisible(true);			
		}
		
		List<FBPlayerStats> players = new List<FBPlayerStats>(FBIntegration.Instance.FriendList);
		players.Add(new FBPlayerStats(FBIntegration.Instance.CurrentPlayer.Name, string.Empty, Math.Max(Game.Instance.totalScore, ProfileManager.Instance.GetBestScore()), FBIntegration.Instance.CurrentPlayer.Picture));
		// Math.Sign(b - a) orders scores from high to low. For example, a 500 and b 400 give -1,
		// which keeps a ahead.
		players.Sort((FBPlayerStats a, FBPlayerStats b) =>  Math.Sign(b.Score - a.Score));
			   
		// The player is located by name. Index 0 means the player tops the list or is its only
		// entry.
		bool currentPlayerFirstOrSingle = (players.FindIndex((FBPlayerStats x) => x.Name == FBIntegration.Instance.CurrentPlayer.Name) == 0);

		// The count is at least 1 because the player was just added, so at most row 1 is hidden
		// here.
		for (int i = players.Count; i < 2; i++)
		{
			friends[i].SetGameObjectVisible(false);
		}
		
		if (currentPlayerFirstOrSingle)
		{
			friends[0].UpdateInfo(players[0].Name, players[0].Score, null, true, players[0].Picture);

			// Needed because row 1 was hidden when the player is the only entry.
			if (players.Count > 1)
			{
				friends[1].UpdateInfo(players[1].Name, players[1].Score, null, true, players[1].Picture);
			}
		}
		else
		{
			int indexCurrentPlayer = players.FindIndex((FBPlayerStats x) => x.Name == FBIntegration.Instance.CurrentPlayer.Name);
			// In this branch the player's index is at least 1, so an entry above always exists.
			FBPlayerStats previousPlayerInfo = players[indexCurrentPlayer - 1];
			
			friends[0].UpdateInfo(previousPlayerInfo.Name, previousPlayerInfo.Score, null, true, previousPlayerInfo.Picture);
			
			FBPlayerStats currentPlayerInfo = players[indexCurrentPlayer]; 
			friends[1].UpdateInfo(currentPlayerInfo.Name, currentPlayerInfo.Score, null, true, currentPlayerInfo.Picture);
		}
	}

	/// <summary>
	/// True shows the share text with the post coin bonus substituted for {0}. False shows the
	/// shorter text without a bonus.
	/// </summary>
	private void ShareBonusAvailable(bool flag)
	{
		shareFBLabel.text = flag ? "GeneralShare".Localized().Replace("{0}", FBIntegration.Instance.coinBonusOnPost.ToString()) : "GeneralShareLittle".Localized();
	}

	/// <summary>
	/// Without internet access it only shows the alert. Otherwise the confirmation tooltip's first
	/// button is bound to this object and "Share".
	/// </summary>
	private void ShareBtn()
	{
		AudioController.Play("ButtonTap");

		if (FBIntegration.Instance.InternetReachable)
		{
			TooltipsControl.ViewTooltip("FbConnected2".Localized(), 0, new MessageBtnData(gameObject, "Share"), new MessageBtnData()); 
		}
		else
		{
			FBIntegration.Instance.Alert();
		}
	}

	/// <summary>
	/// Drops the bonus text at once, then restores it from the current bonus availability once the
	/// post callback runs.
	/// </summary>
	private void Share()
	{
		ShareBonusAvailable(false);
		FBIntegration.Instance.PostAboutGameResultsAfterLogin(() => { ShareBonusAvailable(FBIntegration.Instance.IsFBPostBonusAvailable); });
	}
	
	private void ExitTooltipBtn()
	{
		AudioController.Play("ButtonTap");
		
		TooltipsControl.ViewTooltip("PopExit".Localized(), 0, new MessageBtnData(gameObject, "Exit"), new MessageBtnData());
	}

	private void ExitBtn()
	{
		AudioController.Play("ButtonTap");
		Exit();
	}
	
	private void Exit()
	{
		if (!locker)
		{
			locker = true;

			// Score and turn are saved before the game is cleared and disposed. currentTurn is
			// still read afterwards for the analytics events.
			ProfileManager.Instance.SaveStats(Game.Instance.totalScore, Game.Instance.currentTurn);
			ProfileManager.Instance.SaveBonus();
			ProfileManager.Instance.SaveDetails();
			
			Game.Instance.TryClearSavedGame();
			
			Game.Instance.DisposeGame();
			
			QuestsManager.Instance.SaveProgress();
			AchievementsManager.Instance.SaveProgress();
			
			FlurryBinding.logEventWithParameters("GameExited", "turn", Game.Instance.currentTurn.ToString(), false);
			FlurryBinding.endTimedEvent("GameSession");
			
			// Unlike the other three exit paths, this parameter set carries no score entry.
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("turns", Game.Instance.currentTurn.ToString());
			param.Add("maxGrade", Game.Instance.CurrentLevel.MaxInstantiateGrade.ToString());
			param.Add("maxChestCount", Chest.ChestCount.ToString());
			param.Add("maxOpenedChestCount", Chest.OpenedChestCount.ToString());
			
			FlurryBinding.logEventWithParameters("GameSessionEnded", param, false);
			
			// Makes the main menu, loaded next, open on the General screen.
			ProfileManager.Instance.StartScreen = BRASALIAScreenIDEnum.General;

			LoadingManager.Instance.LoadScene(LoadingManager.Instance.mainMenuSceneName);
		}
	}
	
	private void ReplayTooltipBtn()
	{
		AudioController.Play("ButtonTap");

		TooltipsControl.ViewTooltip("PopRestart".Localized(), 0, new MessageBtnData(gameObject, "Replay"), new MessageBtnData()); 
	}

	private void ReplayBtn()
	{
		AudioController.Play("ButtonTap");
		Replay();
	}
	
	/// <summary>
	/// Uses the same sequence as Exit, with four differences. It clears the saved game before
	/// saving bonus and details, logs the score, sets no start screen, and reloads the game scene
	/// instead of the main menu.
	/// </summary>
	private void Replay()
	{
		if (!locker)
		{
			locker = true;

			ProfileManager.Instance.SaveStats(Game.Instance.totalScore, Game.Instance.currentTurn);
			Game.Instance.TryClearSavedGame();

			ProfileManager.Instance.SaveBonus();
			ProfileManager.Instance.SaveDetails();
			
			Game.Instance.DisposeGame();
			
			QuestsManager.Instance.SaveProgress();
			AchievementsManager.Instance.SaveProgress();
			
			FlurryBinding.logEventWithParameters("GameRestarted", "turn", Game.Instance.currentTurn.ToString(), false);
			FlurryBinding.endTimedEvent("GameSession");
			
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("turns", Game.Instance.currentTurn.ToString());
			param.Add("score", Game.Instance.totalScore.ToString());
			param.Add("maxGrade", Game.Instance.CurrentLevel.MaxInstantiateGrade.ToString());
			param.Add("maxChestCount", Chest.ChestCount.ToString());
			param.Add("maxOpenedChestCount", Chest.OpenedChestCount.ToString());
			
			FlurryBinding.logEventWithParameters("GameSessionEnded", param, false);
			
			LoadingManager.Instance.LoadScene(LoadingManager.Instance.gameSceneName);
		}
	}
	
	private void OpenLeaderboardsBtn()
	{
		AudioController.Play("ButtonTap");

		OpenLeaderboards();
	}

	/// <summary>
	/// Uses the same sequence as Exit, but logs an event specific to leaderboards, includes the
	/// score, and sets Leaderboards as the start screen.
	/// </summary>
	private void OpenLeaderboards()
	{
		if (!locker)
		{
			locker = true;

			ProfileManager.Instance.SaveStats(Game.Instance.totalScore, Game.Instance.currentTurn);
			ProfileManager.Instance.SaveBonus();
			ProfileManager.Instance.SaveDetails();
			
			Game.Instance.TryClearSavedGame();
			
			Game.Instance.DisposeGame();
			
			QuestsManager.Instance.SaveProgress();
			AchievementsManager.Instance.SaveProgress();
			
			FlurryBinding.logEventWithParameters("GameExitedToLeaderboards", "turn", Game.Instance.currentTurn.ToString(), false);
			FlurryBinding.endTimedEvent("GameSession");
			
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("turns", Game.Instance.currentTurn.ToString());
			param.Add("score", Game.Instance.totalScore.ToString());
			param.Add("maxGrade", Game.Instance.CurrentLevel.MaxInstantiateGrade.ToString());
			param.Add("maxChestCount", Chest.ChestCount.ToString());
			param.Add("maxOpenedChestCount", Chest.OpenedChestCount.ToString());
			
			FlurryBinding.logEventWithParameters("GameSessionEnded", param, false);
			
			ProfileManager.Instance.StartScreen = BRASALIAScreenIDEnum.Leaderboards;

			LoadingManager.Instance.LoadScene(LoadingManager.Instance.mainMenuSceneName);
		}
	}
	
	private void OpenCollectionBtn()
	{
		AudioController.Play("ButtonTap");

		OpenCollection();
	}

	/// <summary>
	/// Uses the same sequence as OpenLeaderboards, with an extra parameter for each collection, and
	/// sets Collections as the start screen.
	/// </summary>
	private void OpenCollection()
	{
		if (!locker)
		{
			locker = true;

			ProfileManager.Instance.SaveStats(Game.Instance.totalScore, Game.Instance.currentTurn);
			ProfileManager.Instance.SaveBonus();
			ProfileManager.Instance.SaveDetails();
			
			Game.Instance.TryClearSavedGame();
			
			Game.Instance.DisposeGame();
			
			QuestsManager.Instance.SaveProgress();
			AchievementsManager.Instance.SaveProgress();
			
			FlurryBinding.logEventWithParameters("GameExitedToCollection", "turn", Game.Instance.currentTurn.ToString(), false);
			FlurryBinding.endTimedEvent("GameSession");
			
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("turns", Game.Instance.currentTurn.ToString());
			param.Add("score", Game.Instance.totalScore.ToString());
			param.Add("maxGrade", Game.Instance.CurrentLevel.MaxInstantiateGrade.ToString());
			param.Add("maxChestCount", Chest.ChestCount.ToString());
			param.Add("maxOpenedChestCount", Chest.OpenedChestCount.ToString());
			
			// Adds one parameter for each collection with at least one completion, keyed by its
			// id. Dictionary.Add throws if an id repeats or matches one of the fixed keys.
			foreach (SimpleCollection col in SimpleCollectionManager.Instance.GetSimpleCollections())
			{
				int complete = col.CompleteColletions();
				if (complete > 0)
				{
					param.Add(col.GetId(), complete.ToString());
				}
			}
			
			FlurryBinding.logEventWithParameters("GameSessionEnded", param, false);
			
			ProfileManager.Instance.StartScreen = BRASALIAScreenIDEnum.Collections;

			LoadingManager.Instance.LoadScene(LoadingManager.Instance.mainMenuSceneName);
		}
	}

	public void ReadResultData()
	{
		// The label shows totalScore plus bonusScore, whereas ShowInfo ranks the player on
		// totalScore alone or the stored best.
		totalScore.text = (Game.Instance.totalScore + Game.Instance.bonusScore).ToString();
		bestScore.text = ProfileManager.Instance.GetBestScore().ToString();

		// Without friend data, the connect button is shown and every friend row and the share
		// button are hidden. With friend data, sharing is offered and the ranking is built.
		if (!FBIntegration.Instance.FriendsAvailable)
		{
			connectToFB.gameObject.SetActiveRecursively(true);
			
			foreach (LeaderboardsTabItem friend in friends)
			{
				friend.SetGameObjectVisible(false);
			}

			shareButton.SetVisible(false);
		}
		else
		{
			shareButton.SetVisible(true);
			ShowInfo();
		}
	}
}
