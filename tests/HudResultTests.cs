/*
 * Tests for the in-game HUD and the result screen: timer text and slider, score grouping, quest
 * slots, coins, the generation popup, match and combo notices, and where each result button leads.
 * Labels are found by path under the T, R and Q prefixes. EndWithScore logs a score and one turn,
 * ends the level, and then waits a second so the result screen is up before any button is pressed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HudResultTests
{
	const string T = "UI/Screens/General/Timer/", R = "UI/Screens/ResultGame/", Q = "UI/Screens/General/Quests/Quest";


	static void EndWithScore(Play play, int score)
	{
		Game.Instance.LogScore(score);
		QuestsManager.LogAction(QuestActionType.Turn);
		Game.Instance.EndLevel();
		play.Wait(1);
	}

	[Fact]
	public void HudResultLevelTimerCountsDownShowsAddedTimeAndEndsOnTheResultScreen()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			play.Wait(5);
			// Five seconds in, the label reads 04:55, so the level timer starts at 300 s. The
			// slider shows the fraction left, to two decimal places.
			Assert.Equal("04:55", Play.Text(T + "Time"));
			Assert.Equal(295f / 300f, GameObject.Find(T + "TimeBar").GetComponent<UISlider>().sliderValue, 2);
			// Added time updates the label right away and plays the bar effect. The "+5 sec" text
			// appears half a second later.
			Game.MainTimer.AddTime(5);
			Assert.Equal("05:00", Play.Text(T + "Time"));
			Assert.True(GameObject.Find(T + "AddTimeBarFX").animation.isPlaying);
			play.Wait(0.5f);
			Assert.Equal("+5 sec", Play.Text(T + "AddTime"));
			Game.Instance.LogScore(1200);
			// Running the clock out ends the level, turns the label red using inline [FF0000]…[-]
			// color tags, and shows the logged score on the result screen.
			play.Wait(300);
			Assert.Equal("[FF0000]00:00[-]", Play.Text(T + "Time"));
			Assert.True(Game.Instance.levelEnds);
			Assert.Equal(BRASALIAScreenIDEnum.ResultGame, BRASALIAScreenManager.Instance.CurrentScreen);
			Assert.Equal("1200", Play.Text(R + "TotalScore"));
			Assert.Empty(UnityHost.Errors);
		}
	}

	[Fact]
	public void HudResultTimerHoldsWhileAnyLockPausesItAndAddsWhilePaused()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			play.Click("UI/Screens/General/ShopBtn");
			// The test itself holds a pause lock, so closing the shop does not resume the timer.
			// Time added while paused still shows at once. The clock only moves again once the
			// test's lock is released.
			Game.MainTimer.PauseTimer(true, this);
			play.Click("UI/TabbedWindow/CloseBtn");
			play.Wait(10);
			Assert.Equal("04:59", Play.Text(T + "Time"));
			Game.MainTimer.AddTime(0.5f);
			Assert.Equal("05:00", Play.Text(T + "Time"));
			Game.MainTimer.PauseTimer(false, this);
			play.Wait(2);
			Assert.Equal("04:58", Play.Text(T + "Time"));
		}
	}

	[Fact]
	public void HudResultTimeOutWarnsInRedThenEndsTheLevelOnceAndIgnoresTaps()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			int ends = 0;
			Game.onGameEnd += () => ends++;
			// Leaves about 11.5 s, shown as 00:11. A second later the label is red.
			Game.MainTimer.AddTime(-288.5f);
			Assert.Equal("00:11", Play.Text(T + "Time"));
			play.Wait(1);
			Assert.Equal("[FF0000]00:10[-]", Play.Text(T + "Time"));
			play.Wait(11);
			string board = Scenes.Board();
			// After the time-out, taps must leave the board unchanged. A second EndLevel call must
			// not fire onGameEnd again.
			for (int x = 0; x < 6; x++) play.Tap(x, 0);
			Game.Instance.EndLevel();
			Assert.Equal(1, ends);
			Assert.Equal(board, Scenes.Board());
			Assert.Equal(0, Game.Instance.currentTurn);
			Assert.Equal(BRASALIAScreenIDEnum.ResultGame, BRASALIAScreenManager.Instance.CurrentScreen);
		}
	}

	[Fact]
	public void HudResultHudShowsScoreQuestsCoinsAndTheGenerationPopup()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			Game.Instance.LogScore(1234567);
			Assert.Equal("1 234 567", Play.Text("UI/Screens/General/Score/Value"));
			QuestsManager.LogAction(QuestActionType.Turn);
			Assert.Equal("1/10", Play.Text(Q + "1/Counter"));
			Assert.Equal("iconScore", GameObject.Find(Q + "2/Icon").GetComponent<UISprite>().spriteName);
			ProfileManager.Instance.AddAndSaveCoins(30);
			Assert.Equal(ShopManager.CoinsCount.ToString(), Play.Text("UI/Screens/General/Coins/Value"));
			// Unlocking up to 5 fills the popup: Element4 shows +160 and Element5 shows +320 with
			// the new-element effect. Element6 keeps its locked sprite and has no label.
			HUDHierarchy.Instance.Unlock(5);
			play.Wait(0.5f);
			Assert.Equal("+160", Play.Text("UI/Hierarchy/Window/Element4/Label"));
			Assert.Equal("+320", Play.Text("UI/Hierarchy/Window/Element5/Label"));
			Assert.True(GameObject.Find("UI/Hierarchy/Window/Element5/NewElementFX(Clone)").animation.isPlaying);
			Assert.Equal("bottle6", GameObject.Find("UI/Hierarchy/Window/Element6/Locked").GetComponent<UISprite>().spriteName);
			Assert.Null(GameObject.Find("UI/Hierarchy/Window/Element6/Label"));
			play.Click("UI/Hierarchy/Window/CloseBtn");
			Assert.False(HUDHierarchy.Instance.isShowing);
			Assert.Null(GameObject.Find("UI/Hierarchy/Window"));
		}
	}

	[Fact]
	public void HudResultScoreGroupsDigitsByThreeFromTheRight()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			// LogScore adds to the running total: 999, then +1 gives 1 000, +99 000 gives 100 000,
			// and +900 000 gives 1 000 000.
			foreach (var step in new[] { Tuple.Create(999, "999"), Tuple.Create(1, "1 000"), Tuple.Create(99000, "100 000"), Tuple.Create(900000, "1 000 000") })
			{
				Game.Instance.LogScore(step.Item1);
				Assert.Equal(step.Item2, Play.Text("UI/Screens/General/Score/Value"));
			}
		}
	}

	[Fact]
	public void HudResultQuestSlotsTakeOnlyTheQuestsOfAShorterSet()
	{
		using (Play play = new Play())
		{
			// The loader hook builds the scene and then removes the third quest setting. The third
			// slot should show an empty counter, and the HUD quest code should log no error.
			UnityHost.SceneLoader = n => { Scenes.Build(n); QuestsManager.Instance.questSettings.RemoveAt(2); };
			Application.LoadLevel(Scenes.GameScene);
			play.Wait(1);
			Assert.Equal("0/10", Play.Text(Q + "1/Counter"));
			Assert.Equal("", Play.Text(Q + "2/Counter"));
			Assert.DoesNotContain(UnityHost.Errors, e => e.StackTrace.Contains("HUDQuests"));
		}
	}

	[Fact]
	public void HudResultMatchPointsRiseAtTheMergedBottleOnTheImageNoticeInACombo()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			play.ClearBoard();
			// Three generation-0 bottles. Moving the one at (5,0) to (2,0) makes a match worth 30,
			// and the notice rises from above the merged cell.
			foreach (int x in new[] { 0, 1, 5 }) Grid.instance[x, 0].CreateElement(0);
			play.Tap(5, 0);
			Scenes.Tap(2, 0);
			play.Wait(0.5f);
			MovingFadingNotification note = GameObject.Find("MatchNotification(Clone)").GetComponent<MovingFadingNotification>();
			Assert.Equal("30", note.label.text);
			Assert.Equal(new Vector3(2f, 0f, 0f), new Vector3(note.transform.position.x, 0f, note.transform.position.z));
			Assert.True(note.transform.position.y > note.offset);
			play.Wait(2);
			play.ClearBoard();
			// Rows 3 and 4 hold generations 4 and 5. Moving a generation-0 bottle to (0,5) is
			// expected to give a combo shown as two image notices, 480 and 960, and no plain match
			// notice.
			for (int x = 3; x < 6; x++) { Grid.instance[x, 3].CreateElement(4); Grid.instance[x, 4].CreateElement(5); }
			Grid.instance[0, 0].CreateElement(0);
			play.Tap(0, 0);
			Scenes.Tap(0, 5);
			play.Wait(0.5f);
			Assert.Null(GameObject.Find("MatchNotification(Clone)"));
			ImageNotification[] combo = UnityHost.Roots.Where(r => r.name == "ComboNotification(Clone)").Select(r => r.GetComponent<ImageNotification>()).ToArray();
			Assert.Equal(new[] { "480", "960" }, combo.Select(n => n.label.text).OrderBy(t => t));
			Game.Instance.EndLevel();
			// Ending the level hides the combo notice's label, sprite and background.
			Assert.False(combo[0].label.enabled || combo[0].sprite.enabled || combo[0].spriteBackground.enabled);
		}
	}

	[Fact]
	public void HudResultExitSavesTheGameAndOpensTheMenu()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			EndWithScore(play, 700);
			Assert.Equal("700", Play.Text(R + "TotalScore"));
			// The best score still reads 0 on the result screen. It is saved only when the player
			// leaves through a button.
			Assert.Equal("0", Play.Text(R + "BestScore"));
			play.Click(R + "ExitBtn");
			Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
			Assert.Equal(700, ProfileManager.Instance.GetBestScore());
			Assert.Equal("False", PlayerPrefs.GetString("Progress"));
			// Leaving stores Progress as "False" and marks the bonus and details as saved.
			Assert.Equal("truetrue", PlayerPrefs.GetString("IsSavedBonus") + PlayerPrefs.GetString("IsSavedDetails"));
			Assert.True(PlayerPrefs.HasKey("Quests"));
		}
	}

	[Fact]
	public void HudResultEachExitSavesOnceAndOpensItsScreen()
	{
		using (Play play = new Play(Scenes.GameScene))
		{
			EndWithScore(play, 300);
			play.Click(R + "ReplayBtn");
			play.Wait(1);
			Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
			Assert.Equal(300, ProfileManager.Instance.GetBestScore());
			// After a replay, the turn logged by EndWithScore is still counted by the quest.
			Assert.Equal("1/10", Play.Text(Q + "1/Counter"));
			foreach (string exit in new[] { "LeaderboardsBtn", "CollectionsBtn" })
			{
				play.Load(Scenes.GameScene);
				EndWithScore(play, 100);
				GameObject.Find(R + exit).SendMessage("OnClick");
				// ReplayBtn is sent after another exit has already been chosen. The test expects
				// the first exit to win: the menu opens on the chosen screen.
				GameObject.Find(R + "ReplayBtn").SendMessage("OnClick");
				play.Wait(2);
				Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
				Assert.Equal(exit.StartsWith("L") ? BRASALIAScreenIDEnum.Leaderboards : BRASALIAScreenIDEnum.Collections, BRASALIAScreenManager.Instance.CurrentScreen);
			}
		}
	}
}
