/*
 * Keeps a set of child screens and lets only one screen transition run at a time, with a
 * back-navigation history. Each request goes through ShowScreen: if no transition is running, it
 * starts the transition at once. If one is running, the request is recorded in nextScreen. When
 * the transition ends, ShowScreenDone starts the newest recorded request, or unlocks if there is
 * none. The history list feeds ShowPrevScreen, and the many Show*Screen wrappers add a tap sound
 * or an analytics event around ShowScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BRASALIAScreenManager : SingletonMonoBehaviour<BRASALIAScreenManager> {
    /// <summary>
    /// Root of the navigation history: Start seeds the history with it, and showing it again later
    /// clears the history back to it.
    /// </summary>
    public BRASALIAScreenIDEnum startHistoryScreenID;

    /// <summary>
    /// The delay before showing the first screen, in seconds of real time.
    /// </summary>
    public float delayBeforShowFirstScreen = 0;
    /// <summary>
    /// True while a screen transition is running. ShowScreen sets it, and ShowScreenDone clears it
    /// once no newer request is waiting.
    /// </summary>
    private bool locked = false;
    private List<BRASALIAScreen> screens = new List<BRASALIAScreen>();
    private List<BRASALIAScreenIDEnum> historyView = new List<BRASALIAScreenIDEnum>();
    /// <summary>
    /// Latest requested screen, whether or not it is shown yet. ShowScreenDone compares against it
    /// to catch requests made during a transition.
    /// </summary>
    private BRASALIAScreenIDEnum nextScreen = BRASALIAScreenIDEnum.NULL;

    /// <summary>
    /// Registers only direct children that carry a BRASALIAScreen, and hooks ShowScreenDone as each
    /// one's completion callback.
    /// </summary>
    protected override void Awake() {
        foreach (Transform child in this.transform) {
            BRASALIAScreen screen = child.GetComponent<BRASALIAScreen>();

            if (screen != null) {
                screen.SetShowScreenDoneDelegate(ShowScreenDone);

                screens.Add(screen);
            }
        }
    }

    void Start() {
        historyView.Add(startHistoryScreenID);

        // The argument is read before the next line resets it, so this load shows the profile's
        // start screen while later loads default to General.
        StartCoroutine(WaitAndShowScreen(delayBeforShowFirstScreen, ProfileManager.Instance.StartScreen));

        ProfileManager.Instance.StartScreen = BRASALIAScreenIDEnum.General;
    }

    BRASALIAScreen GetScreen(BRASALIAScreenIDEnum screenID) {
        return screens.Find(s => s.screenID == screenID);
    }

    /// <summary>
    /// Example: with history [General, Options], showing General when it is the start ID clears the
    /// list to [General]. A repeat of the last entry is never added twice.
    /// </summary>
    void SaveInHistory(BRASALIAScreenIDEnum screenID) {
        if (screenID == startHistoryScreenID) {
            historyView.Clear();
        }

        if (historyView.Count == 0 || historyView[historyView.Count - 1] != screenID) {
            historyView.Add(screenID);
        }
    }

    void ShowScreenDone(BRASALIAScreen currScreen) {
        // If another ShowScreen arrived while this screen was transitioning, nextScreen differs,
        // so the newer screen starts and the lock stays on. Only the newest request survives;
        // earlier waiting ones are overwritten.
        if (nextScreen != currScreen.screenID) {
            locked = true;

            AudioController.Play("ButtonTransitions");

            GetScreen(nextScreen).ViewScreen();

            SaveInHistory(nextScreen);
        } else {
            locked = false;
        }
    }

    /// <summary>
    /// Uses realtimeSinceStartup, so the delay runs even when Time.timeScale is zero.
    /// </summary>
    IEnumerator WaitAndShowScreen(float delay, BRASALIAScreenIDEnum screenID) {
        float startTime = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup - startTime < delay) {
            yield return null;
        }

        ShowScreen(screenID);
    }

    public bool ShowScreen(BRASALIAScreenIDEnum screenID) {
        bool executed = false;

        // A NULL request, or a repeat of the screen already pending or current, does nothing and
        // returns false.
        if (screenID == BRASALIAScreenIDEnum.NULL || nextScreen == screenID) {
            return executed;
        }

        nextScreen = screenID;

        // While locked, this returns false, but nextScreen has already been updated, so
        // ShowScreenDone shows this screen when the running transition ends.
        if (!locked) {
            locked = executed = true;

            AudioController.Play("ButtonTransitions");

            GetScreen(screenID).ViewScreen();

            SaveInHistory(screenID);
        }

        return executed;
    }

    /// <summary>
    /// Reports the requested screen, which may still be mid-transition rather than fully shown.
    /// </summary>
    public BRASALIAScreenIDEnum CurrentScreen {
        get { return nextScreen; }
    }

    public void ShowPrevScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowPrevScreen();
    }

    /// <summary>
    /// Example: [General, Lobby, Options] becomes [General, Lobby], then Lobby is shown.
    /// SaveInHistory sees Lobby already last and does not add it again.
    /// </summary>
    public void ShowPrevScreen() {
        if (historyView.Count > 1) {
            historyView.RemoveAt(historyView.Count - 1);
            ShowScreen(historyView[historyView.Count - 1]);
        }
    }

    public void ShowGeneralScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowGeneralScreen();
    }

    public void ShowGeneralScreen() {
        ShowScreen(BRASALIAScreenIDEnum.General);
    }

    public void ShowLobbyScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowLobbyScreen();
    }

    public void ShowLobbyScreen() {
        ShowScreen(BRASALIAScreenIDEnum.Lobby);
    }

    public void ShowCreditsScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowCreditsScreen();
    }

    public void ShowCreditsScreen() {
        ShowScreen(BRASALIAScreenIDEnum.Credits);
        // The event is logged even when ShowScreen returned false because a transition was
        // running.
        FlurryBinding.logEventWithParameters("Show Screen", "Screen", "Credits", false);
    }

    public void ShowResultGameScreen() {
        AudioController.Play("GirlSessionEnd");
        ShowScreen(BRASALIAScreenIDEnum.ResultGame);
    }

    public void ShowObjectivesScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowObjectivesScreen();
    }

    public void ShowObjectivesScreen() {
        ShowScreen(BRASALIAScreenIDEnum.Objectives);
        FlurryBinding.logEventWithParameters("Show Screen", "Screen", "Objectives", false);
    }

    public void ShowOptionsScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowOptionsScreen();
    }

    public void ShowOptionsScreen() {
        ShowScreen(BRASALIAScreenIDEnum.Options);
        FlurryBinding.logEventWithParameters("Show Screen", "Screen", "Options", false);
    }

    public void ShowLeaderboardsScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowLeaderboardsScreen();
    }

    public void ShowLeaderboardsScreen() {
        ShowScreen(BRASALIAScreenIDEnum.Leaderboards);
        FlurryBinding.logEventWithParameters("Show Screen", "Screen", "Leaderboards", false);
    }

    public void ShowCoinsShopScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowCoinsShopScreen();
    }

    public void ShowCoinsShopScreen() {
        ShowScreen(BRASALIAScreenIDEnum.Shop);
        FlurryBinding.logEventWithParameters("Show Screen", "Screen", "CoinShop", false);
    }

    public void ShowCollectionsScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowCollectionsScreen();
    }

    public void ShowCollectionsScreen() {
        ShowScreen(BRASALIAScreenIDEnum.Collections);
        FlurryBinding.logEventWithParameters("Show Screen", "Screen", "Collections", false);
    }

    public void ShowLastChanceScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowLastChanceScreen();
    }

    public void ShowLastChanceScreen() {
        ShowScreen(BRASALIAScreenIDEnum.LastChance);
        FlurryBinding.logEventWithParameters("Show Screen", "Screen", "LastChance", false);
    }

    public void ShowDailyBonusScreenBtn() {
        AudioController.Play("ButtonTap");
        ShowDailyBonusScreen();
    }

    public void ShowDailyBonusScreen() {
        // Unlike the other wrappers, this logs the event before the screen request.
        FlurryBinding.logEventWithParameters("Show Screen", "Screen", "DailyBonus", false);
        ShowScreen(BRASALIAScreenIDEnum.DailyBonus);
    }
}
