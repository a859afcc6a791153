/*
 * Tests for the main menu and the shared services: profile defaults and upgrades, reset, screen
 * navigation and history, layout by orientation, sound switches, tooltips and popups, lobby locks,
 * localization keys and scene loading. Play runs a scripted session and returns its text output
 * through Start, and Reload points UnityHost.DataPath at that session's profile before stored
 * PlayerPrefs are read. Navigation tests wait after each screen change because transitions take
 * time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string Opt = "UI/Screens/Options/", Tips = "UI/TooltipsPanel/", Lobby = "UI/Screens/Lobby/";
	static BRASALIAScreenManager Screens { get { return SingletonMonoBehaviour<BRASALIAScreenManager>.Instance; } }
	static Vector3 Pos(string path) { return GameObject.Find(path).transform.localPosition; }
	/// <summary>
	/// Called after each p.Start, so the PlayerPrefs reads that follow see what that session saved.
	/// </summary>
	static void Reload(Play p) { UnityHost.DataPath = p.Profile; }

	[Fact]
	public void MenuProfileFirstRunWritesDefaultsAndLaterRunsKeepRecordsCoinsAndVersion()
	{
		using (Play p = new Play())
		{
			Assert.Contains("Initialize profile.", p.Start("show"));
			Reload(p);
			// -1 stands for a missing key. A first run must write every one of these defaults.
			Assert.Equal(new[] { 1, 17, 0, 0, 4, 0 }, Array.ConvertAll(new[] { "Init", "Version", "BestScore", "MaxSteps", "MaxGradeUnlockedElement", "Coins" }, k => PlayerPrefs.GetInt(k, -1)));
			Assert.Equal("false", PlayerPrefs.GetString("IsSavedDetails"));
			ProfileManager pm = ProfileManager.Instance;
			pm.SaveCoins(45, true);
			// Best score and max steps are each kept as a separate maximum. The pairs (500, 10)
			// and (300, 20) store 500 and 20. Likewise, setting grade 5 after 6 keeps 6.
			pm.SaveStats(500, 10);
			pm.SaveStats(300, 20);
			pm.SetMaxGradeUnlockedElement(6);
			pm.SetMaxGradeUnlockedElement(5);
			PlayerPrefs.Save();
			string later = p.Start("click UI/Screens/General/ShopBtn", "show");
			// A run over an existing profile prints no profile message.
			Assert.DoesNotContain("profile.", later);
			Assert.Contains("objective 0/Cost: 15^", later);
			Reload(p);
			Assert.Equal(new[] { 500, 20, 6, 45 }, Array.ConvertAll(new[] { "BestScore", "MaxSteps", "MaxGradeUnlockedElement", "Coins" }, k => PlayerPrefs.GetInt(k)));
			// A stored version of 16 triggers "Update profile.", which sets the version to 17 and
			// resets the best score and coins to 0. The run after that prints nothing.
			PlayerPrefs.SetInt("Version", 16);
			PlayerPrefs.Save();
			Assert.Contains("Update profile.", p.Start("show"));
			Assert.DoesNotContain("profile.", p.Start("show"));
			Reload(p);
			Assert.Equal(new[] { 17, 0, 0 }, Array.ConvertAll(new[] { "Version", "BestScore", "Coins" }, k => PlayerPrefs.GetInt(k)));

			DateTime before = DateTime.Now;
			pm.SaveSystemTime();
			Assert.InRange(pm.GetSystemTime(), before, DateTime.Now);
			Assert.False(pm.IsAvatarCached("7"));
			pm.SaveAvatar("7", new Texture2D(9, 5, TextureFormat.RGB24, false));
			// Saving an avatar writes a file at GetPicturePath. Loading it returns a texture of
			// the same width, 9.
			Assert.True(pm.IsAvatarCached("7") && File.Exists(pm.GetPicturePath("7")));
			Assert.Equal(9, pm.LoadAvatar("7").width);
		}
	}

	[Fact]
	public void MenuResetProfileConfirmedBringsStatsCoinsCollectionsAndQuestsBack()
	{
		using (Play p = new Play())
		{
			ProfileManager pm = ProfileManager.Instance;
			p.Click("UI/Screens/General/DailyBonusBtn");
			p.Click("UI/Screens/DailyBonus/Chest0");
			// Sums the reached counts over every detail of every collection. Opening one daily
			// chest makes the sum 1.
			Func<int> details = () => SingletonMonoBehaviour<SimpleCollectionManager>.Instance.GetSimpleCollections().ConvertAll(c => c.GetDetailsByNum().ConvertAll(d => d.GetReachedNum()).Sum()).Sum();
			Assert.Equal(1, details());
			pm.SaveCoins(200, true);
			pm.SaveStats(700, 30);
			QuestsManager.LogAction(QuestActionType.Turn);
			p.Click("UI/Screens/DailyBonus/BackBtn");
			p.Click("UI/Screens/General/OptionsBtn");
			Func<string> progress = () => string.Join(" ", GameObject.Find("UI/Screens/Objectives/ScrollView").GetComponentsInChildren<UILabel>().Where(l => l.name == "Progress").Select(l => l.text));
			Assert.Equal("(0/5) (1/10) (0/500)", progress());
			p.Click(Opt + "ResetBtn");
			Assert.StartsWith("Reset your progress?", Play.Text(Tips + "ConfirmTooltip(Clone)/Text"));
			// Answering No closes the tooltip and changes nothing: the coins are still 200.
			p.Click(Tips + "ConfirmTooltip(Clone)/NoBtn");
			Assert.Null(GameObject.Find(Tips + "ConfirmTooltip(Clone)"));
			Assert.Equal(200, pm.GetCoins());
			p.Click(Opt + "ResetBtn");
			p.Click(Tips + "ConfirmTooltip(Clone)/YesBtn");
			Assert.Null(GameObject.Find(Tips + "ConfirmTooltip(Clone)"));
			// Answering Yes resets the coins, best score and max steps to 0, the unlocked grade to
			// 4, collection details to 0 and quest progress to 0. The player stays on the Options
			// screen.
			Assert.Equal(new[] { 0, 0, 0, 4, 0 }, new[] { pm.GetCoins(), pm.GetBestScore(), pm.GetMaxSteps(), pm.GetMaxGradeUnlockedElement(), details() });
			Assert.Equal("false", PlayerPrefs.GetString("IsSavedDetails"));
			Assert.Equal("(0/5) (0/10) (0/500)", progress());
			Assert.Equal(BRASALIAScreenIDEnum.Options, Screens.CurrentScreen);
		}
	}

	[Fact]
	public void MenuButtonsShowTheirScreensBackPopsHistoryAndARequestWaitsForTheTransition()
	{
		using (Play p = new Play())
		{
			string[] buttons = { "Lobby", "Objectives", "Leaderboards", "Shop", "Collections", "Options", "Credits", "DailyBonus" };
			foreach (string b in buttons)
			{
				p.Click("UI/Screens/General/" + b + "Btn");
				Assert.Equal(b, BRASALIAScreen.CurrShowScreen.screenID.ToString());
				// A shown screen's panel sits at the origin while the General panel is moved to y
				// 2000. Going back swaps them again.
				Assert.Equal(new Vector3(0f, 2000f, 0f), Pos("UI/Screens/General/Panel"));
				Assert.Equal(Vector3.zero, Pos("UI/Screens/" + b + "/Panel"));
				Screens.ShowGeneralScreen();
				p.Wait(0.5f);
				Assert.Equal(BRASALIAScreenIDEnum.General, BRASALIAScreen.CurrShowScreen.screenID);
				Assert.Equal(new Vector3(0f, 2000f, 0f), Pos("UI/Screens/" + b + "/Panel"));
			}
			p.Click("UI/Screens/General/LobbyBtn");
			Screens.ShowOptionsScreen();
			p.Wait(0.5f);
			// ShowPrevScreen returns to Lobby, the screen before Options.
			Screens.ShowPrevScreen();
			p.Wait(0.5f);
			Assert.Equal(BRASALIAScreenIDEnum.Lobby, BRASALIAScreen.CurrShowScreen.screenID);
			p.Click(Lobby + "BackBtn");
			Assert.Equal(BRASALIAScreenIDEnum.General, BRASALIAScreen.CurrShowScreen.screenID);
			p.Click("UI/Screens/General/CreditsBtn");
			GameObject.Find("UI/Screens/Credits/BackBtn").SendMessage("OnClick");
			// The request made during the Credits back transition returns false, but it is
			// recorded as the current screen. It becomes the shown screen once the transition
			// ends.
			Assert.False(Screens.ShowScreen(BRASALIAScreenIDEnum.Options));
			Assert.Equal(BRASALIAScreenIDEnum.Options, Screens.CurrentScreen);
			p.Wait(1f);
			Assert.Equal(BRASALIAScreenIDEnum.Options, BRASALIAScreen.CurrShowScreen.screenID);
			Screens.ShowPrevScreen();
			p.Wait(0.5f);
			Assert.Equal(BRASALIAScreenIDEnum.General, BRASALIAScreen.CurrShowScreen.screenID);
		}
	}

	[Fact]
	public void MenuGameAndLoadingScreenLayOutForEachOrientation()
	{
		using (Play p = new Play())
		{
			UnityHost.SetScreen(960, 640, ScreenOrientation.LandscapeLeft);
			p.Wait(0.1f);
			Assert.Equal(new Vector3(0f, 115f, 0f), Pos("UI/Screens/Collections/CollectionsBar"));
			Assert.Equal(new object[] { 640, UIAnchor.Side.Left }, new object[] { GameObject.Find("UI").GetComponent<UIRoot>().manualHeight, GameObject.Find("UI/ShareAnchor").GetComponent<UIAnchor>().side });
			UnityHost.SetScreen(640, 960, ScreenOrientation.Portrait);
			p.Wait(0.1f);
			Assert.Equal(new Vector3(0f, 135f, 0f), Pos("UI/Screens/Collections/CollectionsBar"));
			Assert.Equal(960, GameObject.Find("UI").GetComponent<UIRoot>().manualHeight);
			UnityHost.SetScreen(960, 640, ScreenOrientation.LandscapeRight);
			p.Click("UI/Screens/General/LobbyBtn");
			GameObject.Find(Lobby + "PlayBtn").SendMessage("OnClick");
			// In landscape, the loading screen uses a manual height of 768, and its logo is scaled
			// to 1024 by 768.
			Assert.Equal(768, GameObject.Find("LoadingManager/LoadingScreen").GetComponent<UIRoot>().manualHeight);
			Assert.Equal(new Vector3(1024f, 768f, 0f), GameObject.Find("LoadingManager/LoadingScreen/Logo").transform.localScale);
			UnityHost.SetScreen(640, 960, ScreenOrientation.Portrait);
			p.Wait(1f);
			GameGUIOrientationControl o = GameGUIOrientationControl.Instance;
			// Values are grouped into arrays so that each orientation is checked with a single
			// assertion.
			Assert.Equal(new object[] { -2000f, 145f, 5f, 0.375f }, new object[] { o.boardPart.transform.localPosition.y, o.questBackgrounds[0].localScale.y, Camera.mainCamera.orthographicSize, o.warnFX.transform.GetChild(0).localScale.x });
			UnityHost.SetScreen(960, 640, ScreenOrientation.LandscapeRight);
			p.Wait(0.5f);
			Assert.Equal(new object[] { UIAnchor.Side.BottomLeft, 180f, Vector3.zero, 4f }, new object[] { o.boardAncher.side, o.boardItemsBar.localEulerAngles.z, o.boardPart.transform.localPosition, Camera.mainCamera.orthographicSize });
			UnityHost.SetScreen(640, 960, ScreenOrientation.Portrait);
			p.Wait(0.5f);
			Assert.Equal(new object[] { -2000f, 2000f, false }, new object[] { o.boardPart.transform.localPosition.y, o.hudParts[0].transform.localPosition.y, GameObject.Find("UI/Bars/BoardPanel").GetComponent<UIPanel>().enabled });
			UnityHost.SetScreen(960, 640, ScreenOrientation.LandscapeLeft);
			p.Wait(0.5f);
			Assert.Equal(new object[] { UIAnchor.Side.BottomRight, 0f, 0f, 0f, 300f, true }, new object[] { o.boardAncher.side, o.boardItemsBar.localEulerAngles.z, o.boardPart.transform.localPosition.y,
				o.hudParts[0].transform.localPosition.y, o.questBackgrounds[0].localScale.y, GameObject.Find("UI/Bars/BoardPanel").GetComponent<UIPanel>().enabled });
			SingletonMonoBehaviour<BRASALIAScreenManager>.Instance.ShowResultGameScreen();
			p.Wait(1f);
			Assert.Equal(BRASALIAScreenIDEnum.ResultGame, BRASALIAScreen.CurrShowScreen.screenID);
		}
	}

	[Fact]
	public void MenuSoundAndMusicSwitchesFlipPrefsRampVolumesAndKeepTheirStateOnReload()
	{
		using (Play p = new Play())
		{
			// The items are: both labels, both stored prefs, the SFX, Voice and Music volumes, and
			// the SoundOff icon color, in that order.
			Func<object[]> state = () => new object[] { Play.Text(Opt + "SoundLabel"), Play.Text(Opt + "MusicLabel"), PlayerPrefs.GetInt("SoundValue"), PlayerPrefs.GetInt("MusicValue"),
				AudioController.GetCategoryVolume("SFX"), AudioController.GetCategoryVolume("Voice"), AudioController.GetCategoryVolume("Music"), GameObject.Find(Opt + "SoundOff").GetComponent<UISprite>().color };
			p.Click("UI/Screens/General/OptionsBtn");
			p.Click(Opt + "SoundBtn");
			p.Click(Opt + "MusicBtn");
			Assert.Equal(new object[] { "Sound: off", "Music: off", 0, 0, 0f, 0f, 0f, Color.white }, state());
			Application.LoadLevel(Scenes.MainMenu);
			p.Wait(1f);
			// The off state must survive a reload of the menu scene.
			Assert.Equal(new object[] { "Sound: off", "Music: off", 0, 0, 0f, 0f, 0f, Color.white }, state());
			p.Click(Opt + "SoundBtn");
			// Turning sound back on raises SFX and Voice to 1, leaves music off, and clears the
			// off icon.
			Assert.Equal(new object[] { "Sound: on", "Music: off", 1, 0, 1f, 1f, 0f, Color.clear }, state());
		}
	}

	[Fact]
	public void MenuImageTooltipHoldsTheGameTimerUntilTappedAndThePopupSendsItsButtonMessage()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			SingletonMonoBehaviour<TooltipsWrapper>.Instance.ImageTooltip("66", "icon");
			p.Wait(0.5f);
			UILabel text = GameObject.Find(Tips + "ImageTooltip(Clone)/Text").GetComponent<UILabel>();
			Assert.Equal(new[] { "Free play is locked.", "Tap to continue" }, new[] { text.text, Play.Text(Tips + "ImageTooltip(Clone)/Continue") });
			// The tooltip background must be wider than the longest line of its text.
			Assert.True(GameObject.Find(Tips + "ImageTooltip(Clone)/Background").transform.localScale.x > TextTools.MaxStringLength(text));
			int time = Game.MainTimer.GetTimeLeft();
			p.Wait(3f);
			// The game timer does not move while the tooltip is shown. After the tap closes it,
			// time runs again.
			Assert.Equal(time, Game.MainTimer.GetTimeLeft());
			p.Click(Tips + "ImageTooltip(Clone)");
			Assert.Null(GameObject.Find(Tips + "ImageTooltip(Clone)"));
			p.Wait(3f);
			Assert.True(Game.MainTimer.GetTimeLeft() < time);
			// The message opens the leave popup, and FirstBtn confirms it and returns to the main
			// menu.
			GameObject.Find("UI/Screens/ResultGame").SendMessage("ExitTooltipBtn");
			p.Wait(0.5f);
			Assert.Equal("Leave this game?", Play.Text("UI/Popup/Window/Message"));
			p.Click("UI/Popup/Window/FirstBtn");
			p.Wait(1f);
			Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
		}
	}

	[Fact]
	public void MenuLobbyAdventureShowsHidesAndLocksAndLockedModesToggleTheirBalloon()
	{
		using (Play p = new Play())
		{
			AdventureBtnControl adv = SingletonMonoBehaviour<AdventureBtnControl>.Instance;
			TweenColor title = GameObject.Find(Lobby + "AdventureBtn/Title").GetComponent<TweenColor>();
			p.Click("UI/Screens/General/LobbyBtn");
			p.Wait(1f);
			Assert.True(adv.btn.enabled);
			// While the lobby is shown, the adventure button is enabled and its title tweens
			// toward gray. Leaving disables the button and tweens the title to transparent.
			Assert.Equal(Color.gray, title.to);
			p.Click(Lobby + "BackBtn");
			Assert.False(adv.btn.enabled);
			Assert.Equal(0f, title.to.a);
			// After Locked(), the button is enabled again, but its title stays transparent.
			adv.Locked();
			p.Click("UI/Screens/General/LobbyBtn");
			p.Wait(1f);
			Assert.True(adv.btn.enabled);
			Assert.Equal(0f, title.to.a);
			string baloon = Tips + "SimpleTooltip(Clone)/Text";
			p.Click(Lobby + "FreeplayBtn");
			Assert.Equal("Free play is locked.", Play.Text(baloon));
			// Tapping the same locked mode again hides the balloon. Tapping another mode shows its
			// own text. An untouched balloon hides after 3 s.
			p.Click(Lobby + "FreeplayBtn");
			Assert.Null(Play.Text(baloon));
			p.Click(Lobby + "CastleBtn");
			Assert.Equal("Castle mode is locked.", Play.Text(baloon));
			p.Wait(3f);
			Assert.Null(Play.Text(baloon));
			p.Click(Lobby + "FreeplayBtn");
			Assert.Equal("Free play is locked.", Play.Text(baloon));
		}
	}

	[Fact]
	public void MenuLocalizationHoldsEveryKeyTheCodeUses()
	{
		string[] keys = { "Golds", "FreeGold", "GoldBonus", "AbiliyLimit", "ObjDone", "ShopBought", "ShopFree", "PopBuyFail", "PopBuyCompleteD", "ConnectFB", "LeadFacebook", "GeneralShare",
			"GeneralShareLittle", "FbConnected2", "PopExit", "PopRestart", "DailyBonusFree", "DailyBomusNext", "Sec", "OptSoundOn", "OptSoundOff", "OptMusicOn", "OptMusicOff", "12", "13", "63", "65", "66" };
		// Localized returns the key itself when it has no entry, so each key must come back as
		// different text.
		Assert.DoesNotContain(keys, k => k.Localized() == k);
		Assert.Equal("Castle mode is locked.", LocalizationManager.GetText(65));
		Assert.Equal("NoSuchKey", "NoSuchKey".Localized());
		using (Play p = new Play())
		{
			string output = p.Start("click UI/Screens/General/ObjectivesBtn", "click UI/Screens/General/CollectionsBtn", "show");
			Assert.Contains("Target: Make matches", output);
			// The objectives and collections screens must show translated text, not raw key names.
			Assert.DoesNotContain(new[] { "Target: Quest", "Collection0", "BonusInfo", "RepairField", "TimeFreeze", "CoinDropBonus" }, output.Contains);
		}
	}

	[Fact]
	public void MenuLoadingManagerShowsTheLoadingScreenThenLoadsTheGameAndTheMenu()
	{
		using (Play p = new Play())
		{
			p.Click("UI/Screens/General/LobbyBtn");
			Assert.Null(GameObject.Find("LoadingManager/LoadingScreen"));
			GameObject.Find(Lobby + "PlayBtn").SendMessage("OnClick");
			// The loading screen appears at once, while the menu scene is still loaded. Half a
			// second later the game scene has replaced it and the loading screen is gone.
			Assert.NotNull(GameObject.Find("LoadingManager/LoadingScreen"));
			Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
			p.Wait(0.5f);
			Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
			Assert.True(Grid.instance != null && GameObject.Find("Services/LoadingScreen") == null);
			LoadingManager.Instance.LoadScene(LoadingManager.Instance.mainMenuSceneName);
			p.Wait(0.5f);
			Assert.NotNull(GameObject.Find("UI/Screens/General/LobbyBtn"));
		}
	}
}
