/*
 * Connects the game to FacebookService and ProfileManager. On request, or at Start for a
 * remembered session, it logs in, then builds CurrentPlayer and FriendList from the service and
 * loads their pictures over later frames. Posting results and posting scores both go through
 * TryLogin first, so each action logs in only when needed and runs its continuation only after
 * success. Coins are paid on the first ever connection, and on a successful post when no post was
 * recorded earlier the same day. Logout clears the friend list, rebuilds CurrentPlayer from the
 * profile and raises LoggedOutEvent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FBIntegration : SingletonMonoBehaviour<FBIntegration>
{
	public static event Action LoggedOutEvent;
	/// <summary>
	/// Raised once for each player whose picture ends up loaded, with this component as the sender.
	/// </summary>
	public event Action<object, FBPlayerStats> FriendPictureLoaded;

	public int coinBonusOnConnect;
	public int coinBonusOnPost;
	// localisation key of the result post, {0} is the score
	public string postMessageID;
	public Material avatarBaseMaterial;
	public bool ShowAlertWhenInternetNotReachable = true;

	public FBPlayerStats CurrentPlayer { get; private set; }
	public List<FBPlayerStats> FriendList { get; private set; }

	public bool IsUserEverConnectedToFB
	{
		get { return ProfileManager.Instance.IsUserEverConnectedToFB(); }
	}

	public bool InternetReachable
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	public bool ScoreAvailable
	{
		get { return FacebookService.IsLoggedIn; }
	}

	public bool FriendsAvailable
	{
		// FriendList stays null until ReadPlayers runs and again after Logout, so a live session
		// alone does not make friends available.
		get { return FacebookService.IsLoggedIn && FriendList != null; }
	}

	// the post bonus is paid once a day
	public bool IsFBPostBonusAvailable
	{
		// Compares dates only: a last post at 23:50 yesterday still allows the bonus for a post at
		// 00:10 today.
		get { return ProfileManager.Instance.GetLastFBPostTime().Date < DateTime.Today; }
	}

	protected override void Awake()
	{
		base.Awake();
		// Before any login, the player appears with the profile's stored id and best score, an
		// empty name and no picture.
		CurrentPlayer = new FBPlayerStats(string.Empty, ProfileManager.Instance.GetUserId(), ProfileManager.Instance.GetBestScore(), null);
	}

	private void Start()
	{
		// Only a player who left the game logged in is reconnected; if the silent login fails,
		// that remembered login is cleared.
		if (!ProfileManager.Instance.IsUserLoginFB())
			return;
		// the session is resumed without asking the player
		if (FacebookService.IsLoggedIn)
			ReadPlayers();
		else
			FacebookService.Login(success =>
			{
				if (success)
					ReadPlayers();
				else
					ProfileManager.Instance.UserLogoutFB();
			});
	}

	public void TryLogin(Action onFail, Action onSuccess)
	{
		// An existing session skips the connect bonus and the FBConnect quest action. onSuccess is
		// called without a null check, unlike onFail, so callers must always pass one.
		if (FacebookService.IsLoggedIn)
		{
			onSuccess();
			return;
		}
		if (!InternetReachable)
		{
			// With no connection, no login is attempted and only the alert and onFail run.
			if (ShowAlertWhenInternetNotReachable)
				Alert();
			if (onFail != null)
				onFail();
			return;
		}
		FacebookService.Login(success =>
		{
			if (!success)
			{
				Debug.Log("FB login failed");
				if (onFail != null)
					onFail();
				return;
			}
			ProfileManager.Instance.UserLoginFB();
			ProfileManager.Instance.SaveUserId(FacebookService.Player.Id);
			// IsUserEverConnectedToFB is read before it is set, so coinBonusOnConnect is paid only
			// on the first connection ever.
			if (!IsUserEverConnectedToFB)
			{
				ProfileManager.Instance.UserConnectedToFB();
				ProfileManager.Instance.AddAndSaveCoins(coinBonusOnConnect);
			}
			// ReadPlayers runs before onSuccess, so the continuation already sees CurrentPlayer
			// and FriendList filled; their pictures arrive later.
			ReadPlayers();
			QuestsManager.LogAction(QuestActionType.FBConnect);
			onSuccess();
		});
	}

	public void GetFriendListAfterLogin(Action onFail, Action onSuccess)
	{
		TryLogin(onFail, onSuccess);
	}

	public void PostAboutGameResultsAfterLogin(Action done)
	{
		// done also serves as the failure callback, so it runs once whether the login fails or the
		// post completes.
		TryLogin(done, () =>
		{
			string message = postMessageID.Localized().Replace("{0}", Game.Instance.totalScore.ToString());
			FacebookService.PostMessage(message, success =>
			{
				Debug.Log("FB post: " + message + " " + success);
				if (success)
				{
					// Checked before SetLastFBPostTime; the other way round, the post just made
					// would always block the bonus.
					if (IsFBPostBonusAvailable)
						ProfileManager.Instance.AddAndSaveCoins(coinBonusOnPost);
					ProfileManager.Instance.SetLastFBPostTime(DateTime.Now);
					QuestsManager.LogAction(QuestActionType.FBPost);
				}
				done();
			});
		});
	}

	public void PostScoreAfterLogin(int score)
	{
		// There is no failure callback: a failed login or post leaves CurrentPlayer's score as it
		// was.
		TryLogin(null, () => FacebookService.PostScore(score, success =>
		{
			if (success)
				CurrentPlayer.SetScore(score);
		}));
	}

	public void Logout()
	{
		FacebookService.Logout();
		ProfileManager.Instance.UserLogoutFB();
		FriendList = null;
		CurrentPlayer = new FBPlayerStats(string.Empty, ProfileManager.Instance.GetUserId(), ProfileManager.Instance.GetBestScore(), null);
		if (LoggedOutEvent != null)
			LoggedOutEvent();
	}

	public void Alert()
	{
		TooltipsControl.ViewTooltip("Make sure your internet connection is available.", 400, new MessageBtnData());
	}

	private void ReadPlayers()
	{
		// Raw picture bytes are collected here and decoded later. The keys are newly made stats
		// objects, so Add never meets a duplicate key.
		Dictionary<FBPlayerStats, byte[]> pictures = new Dictionary<FBPlayerStats, byte[]>();
		FacebookUser player = FacebookService.Player;
		// The score is the higher of the service's and the local best, e.g. 800 from the service
		// and a local 950 gives 950.
		CurrentPlayer = new FBPlayerStats(player.Name, player.Id, Math.Max(player.Score, ProfileManager.Instance.GetBestScore()), null);
		pictures.Add(CurrentPlayer, player.Picture);
		FriendList = new List<FBPlayerStats>();
		foreach (FacebookUser friend in FacebookService.Friends)
		{
			FBPlayerStats stats = new FBPlayerStats(friend.Name, friend.Id, friend.Score, null);
			FriendList.Add(stats);
			pictures.Add(stats, friend.Picture);
		}
		StartCoroutine(LoadPictures(pictures));
	}

	// pictures arrive one a frame, from the avatar cache or from the service
	private IEnumerator LoadPictures(Dictionary<FBPlayerStats, byte[]> pictures)
	{
		foreach (KeyValuePair<FBPlayerStats, byte[]> pair in pictures)
		{
			// Yields before each entry, so even the first picture is handled on a later frame, not
			// in the frame ReadPlayers runs.
			yield return null;
			FBPlayerStats stats = pair.Key;
			// The cache is checked first; downloaded bytes are used only for players with no
			// cached avatar, and are then cached.
			if (ProfileManager.Instance.IsAvatarCached(stats.Id))
			{
				stats.Picture = ProfileManager.Instance.LoadAvatar(stats.Id);
			}
			else if (pair.Value != null)
			{
				// LoadImage replaces the texture's contents and size, so 50x50 is only a starting
				// size.
				stats.Picture = new Texture2D(50, 50, TextureFormat.RGB24, false);
				stats.Picture.LoadImage(pair.Value);
				ProfileManager.Instance.SaveAvatar(stats.Id, stats.Picture);
			}
			// A player with neither a cached avatar nor bytes raises no event.
			if (stats.Picture != null && FriendPictureLoaded != null)
				FriendPictureLoaded(this, stats);
		}
	}
}
