/*
 * Keeps the player profile in PlayerPrefs: best score, max steps, coins, social login flags, a
 * saved-game flag with a timestamp, the highest unlocked grade, and collection and bonus progress
 * stored as MiniJSON strings. Avatar images are cached as files on disk. One shared instance is
 * created lazily; its constructor chooses the start screen and writes defaults on first run or
 * when the stored Version differs. Changing score, steps or coins raises the matching event after
 * the write. Collection and bonus loaders read data only after the matching save has set its
 * IS_SAVED flag, and they need the manager singletons to exist.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProfileManager
{
    private const string IS_SAVED_DETAILS = "IsSavedDetails";
    private const string DETAILS = "Details";
    private const string IS_SAVED_META_COLLECTIONS = "IsSavedMetaCollections";
    private const string META_COLLECTIONS = "MetaCollections";
    private const string IS_SAVED_BONUS = "IsSavedBonus";
    private const string ONE_SESSION_BONUS = "OneSessionBonus";
    private const string PERMANENT_BONUS = "PermanentBonus";

    /// <summary>
    /// This value is stored under "Version". If the stored value differs at startup, the profile is
    /// reset through UpdateSaveProperties.
    /// </summary>
    int version = 17;
   
    #region Singleton creator

    sealed class SingletonCreator
    {
        /// <summary>
        /// The static initializer of this nested class builds the instance once, on first access,
        /// so every caller shares one ProfileManager.
        /// </summary>
        private static readonly ProfileManager instance = new ProfileManager();

        public static ProfileManager Instance
        {
            get { return SingletonCreator.instance; }
        }
    }

    #endregion

    #region Events

    public event EventHandler BestScoreCountChaged;
    public event EventHandler MaxStepsCountChaged;
    public event EventHandler CoinsCountChaged;

    #endregion

    #region Properties

    public BRASALIAScreenIDEnum StartScreen
    {
        get; 
        set;
    }

    #endregion

    #region Constructors

    // pass for singleton
    protected ProfileManager()
    {
        StartScreen = DailyBonus.CheckForDailyBonus() ? BRASALIAScreenIDEnum.DailyBonus : BRASALIAScreenIDEnum.General;

        // A missing "Init" key means a first run. An existing profile saved under another version
        // is wiped by ResetStats instead.
        if (!PlayerPrefs.HasKey("Init"))
        {
            InitSaveProperties();
            Debug.Log("Initialize profile.");
        }
        else if (!PlayerPrefs.HasKey("Version") || PlayerPrefs.GetInt("Version") != version)
        {
            UpdateSaveProperties();
            Debug.Log("Update profile.");
        }
    }

    #endregion

    #region Public methods

    // Singleton instance
    public static ProfileManager Instance
    {
        get { return SingletonCreator.Instance; }
    }

    /// <summary>
    /// Only a higher score is stored, and it is posted when a Facebook integration exists and
    /// allows scores. For example, with a best of 500, a score of 450 keeps 500. The current
    /// player's score is set to the best score on every call. Steps replace the record only when
    /// greater.
    /// </summary>
    public void SaveStats(int scores, int steps)
    {
        if (scores > GetBestScore())
        {
            SaveBestScore(scores);

            if (SingletonMonoBehaviour<FBIntegration>.DoesInstanceExist() && SingletonMonoBehaviour<FBIntegration>.Instance.ScoreAvailable)
            {
                SingletonMonoBehaviour<FBIntegration>.Instance.PostScoreAfterLogin(GetBestScore());
            }
        }

        SingletonMonoBehaviour<FBIntegration>.Instance.CurrentPlayer.SetScore(GetBestScore());

        if (steps > GetMaxSteps())
        {
            SaveMaxSteps(steps);
        }
    }

    /// <summary>
    /// Overwrites without comparing; SaveStats does the comparison.
    /// </summary>
    public void SaveBestScore(int score)
    {
        PlayerPrefs.SetInt("BestScore", score);

        if (BestScoreCountChaged != null)
        {
            BestScoreCountChaged(this, new EventArgs());
        }
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt("BestScore");
    }

    public void SaveMaxSteps(int steps)
    {
        PlayerPrefs.SetInt("MaxSteps", steps);

        if (MaxStepsCountChaged != null)
        {
            MaxStepsCountChaged(this, new EventArgs());
        }
    }

    public int GetMaxSteps()
    {
        return PlayerPrefs.GetInt("MaxSteps");
    }

    /// <summary>
    /// Reports the difference to quests unless quietly is set or the amount is unchanged. For
    /// example, going from 100 to 150 logs MoneyEarned 50, and going from 150 to 120 logs
    /// MoneySpend 30. The event fires on every call, even when the amount is unchanged.
    /// </summary>
    public void SaveCoins(int coins, bool quietly = false)
    {
        int prevCoins = GetCoins();

        if (!quietly && prevCoins != coins)
        {
            if (prevCoins < coins)
            {
                QuestsManager.LogAction(QuestActionType.MoneyEarned, coins - prevCoins);
            }
            else
            {
                QuestsManager.LogAction(QuestActionType.MoneySpend, prevCoins - coins);
            }
        }

        PlayerPrefs.SetInt("Coins", coins);
        if (CoinsCountChaged != null)
        {
            CoinsCountChaged(this, new EventArgs());
        }
    }

    /// <summary>
    /// A negative addCoins spends coins; no lower bound is applied here.
    /// </summary>
    public void AddAndSaveCoins(int addCoins, bool quietly = false)
    {
        SaveCoins(GetCoins() + addCoins, quietly);
    }

    public int GetCoins()
    {
        return PlayerPrefs.HasKey("Coins") ? PlayerPrefs.GetInt("Coins") : 0;
    }

    public void SaveUserId(string userId)
    {
        PlayerPrefs.SetString("FB_UserId", userId);
    }

    public string GetUserId()
    {
        return PlayerPrefs.GetString("FB_UserId");
    }

    public void SaveAppToken(string appToken)
    {
        PlayerPrefs.SetString("FB_AppToken", appToken);
    }

    public string GetAppToken()
    {
        return PlayerPrefs.GetString("FB_AppToken");
    }

    /// <summary>
    /// True once the key exists. DeleteUserFBData does not remove this key, so the flag stays true
    /// after logout or data deletion.
    /// </summary>
    public bool IsUserEverConnectedToFB()
    {
        return PlayerPrefs.HasKey("IsUserEverConnectedToFB");
    }

    public void UserConnectedToFB()
    {
        PlayerPrefs.SetInt("IsUserEverConnectedToFB", 1);
    }

    public void UserLoginFB()
    {
        PlayerPrefs.SetInt("UserLoginToFB", 1);
    }

    /// <summary>
    /// Stores 0 rather than deleting the key, so IsUserLoginFB reads false.
    /// </summary>
    public void UserLogoutFB()
    {
        PlayerPrefs.SetInt("UserLoginToFB", 0);
    }

    /// <summary>
    /// Removes the user id, the token and the login state; the ever-connected flag is not in this
    /// list.
    /// </summary>
    public void DeleteUserFBData()
    {
        Debug.Log("Delete User FB Data");
        string[] keys = new string[]{"FB_UserId", "FB_AppToken", "UserLoginToFB"};
        foreach (string key in keys)
        {
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
        }
    }

    public bool IsUserLoginFB()
    {
        if (!PlayerPrefs.HasKey("UserLoginToFB"))
        {
            return false;
        }

        return PlayerPrefs.GetInt("UserLoginToFB") == 1;
    }

    public bool IsUserLogoutFB()
    {
        return !IsUserLoginFB();
    }

    public void UserConnectedToGameCenter()
    {
        PlayerPrefs.SetInt("UserConnectedToGameCenter", 1);
    }

    public bool IsUserConnectedToGameCenter()
    {
        if (!PlayerPrefs.HasKey("UserConnectedToGameCenter"))
        {
            return false;
        }

        return PlayerPrefs.GetInt("UserConnectedToGameCenter") == 1;
    }

    /// <summary>
    /// DateTime.MinValue means no post was recorded. SetLastFBPostTime writes the string with
    /// DateTime.ToString, and it is parsed here with DateTime.Parse; both use the current culture.
    /// </summary>
    public DateTime GetLastFBPostTime()
    {
        string key = "LastFBPostTime";
        if (!PlayerPrefs.HasKey(key))
        {
            return DateTime.MinValue;
        }

        return DateTime.Parse(PlayerPrefs.GetString(key));
    }

    public void SetLastFBPostTime(DateTime time)
    {
        string key = "LastFBPostTime";
        PlayerPrefs.SetString(key, time.ToString());
    }

    public bool IsAvatarCached(string userId)
    {
        return PlayerPrefs.HasKey("avatar_" + userId);
    }

    public string GetPicturePath(string userId)
    {
        return Application.persistentDataPath + "/avatar_" + userId + ".png";
    }

    /// <summary>
    /// The PlayerPrefs flag is what IsAvatarCached checks; the PNG itself goes to the file named by
    /// GetPicturePath.
    /// </summary>
    public void SaveAvatar(string userId, Texture2D texture)
    {
        PlayerPrefs.SetInt("avatar_" + userId, 1);
        System.IO.File.WriteAllBytes(GetPicturePath(userId), texture.EncodeToPNG());
    }

    public Texture2D LoadAvatar(string userId)
    {
        // The 50x50 size is only initial; LoadImage resizes the texture to match the stored image.
        Texture2D texture = new Texture2D(50, 50, TextureFormat.RGB24, false);
        texture.LoadImage(System.IO.File.ReadAllBytes(GetPicturePath(userId)));

        return texture;
    }

    public void SaveSystemTime()
    {
        PlayerPrefs.SetString("Time", MiniJSON.JsonEncode(DateTime.Now));
    }

    public DateTime GetSystemTime()
    {
        return Convert.ToDateTime(MiniJSON.JsonDecode(PlayerPrefs.GetString("Time")));
    }

    public void ResetProgress()
    {
        PlayerPrefs.SetString("Progress", false.ToString());
    }

    /// <summary>
    /// The flag is stored as bool.ToString text; a missing key reads as no saved game.
    /// </summary>
    public bool GetProgress()
    {
        return PlayerPrefs.GetString("Progress") == true.ToString();
    }

    /// <summary>
    /// Marks a saved game as present and stamps the current time through SaveSystemTime.
    /// </summary>
    public void SetProgress(int remainTurns, int maxTurns)
    {
        PlayerPrefs.SetString("Progress", true.ToString());
        SaveSystemTime();
    }

    /// <summary>
    /// Only raises the stored grade: with 4 stored, 3 is ignored and 6 replaces it. ResetStats
    /// deletes the key first, so InitSaveProperties can set 4 again.
    /// </summary>
    public void SetMaxGradeUnlockedElement(int generation) 
    {
        if (generation > GetMaxGradeUnlockedElement()) 
        {
            PlayerPrefs.SetInt("MaxGradeUnlockedElement", generation);
        }
    }

    public int GetMaxGradeUnlockedElement() 
    {
        return PlayerPrefs.GetInt("MaxGradeUnlockedElement");
    }

    #endregion

    #region Private methods

    private void UpdateSaveProperties()
    {
        ResetStats();
    }

    /// <summary>
    /// Coins are zeroed quietly first, so the later SaveCoins(0) in InitSaveProperties sees no
    /// change and logs no spending to quests. When this runs from the constructor, no handler can
    /// be subscribed to StatsIsReset yet.
    /// </summary>
    public void ResetStats()
    {
        PlayerPrefs.DeleteKey("MaxGradeUnlockedElement");
        SaveCoins(0, true);
        InitSaveProperties();

        if (StatsIsReset != null)
        {
            StatsIsReset(this, new EventArgs());
        }
    }
    public event EventHandler StatsIsReset;

    /// <summary>
    /// Forces PlayerPrefs to write pending changes to disk.
    /// </summary>
    public void SaveInStorage()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Also sets the IS_SAVED flags to "false", so the loaders ignore collection and bonus data
    /// from before. Init and Version mark the profile as current.
    /// </summary>
    private void InitSaveProperties()
    {
        SaveBestScore(0);
        SaveMaxSteps(0);
        SetMaxGradeUnlockedElement(4);
        SaveCoins(0);

        PlayerPrefs.SetString(ProfileManager.IS_SAVED_DETAILS, "false");
        PlayerPrefs.SetString(ProfileManager.IS_SAVED_BONUS, "false");
        PlayerPrefs.SetString(ProfileManager.IS_SAVED_META_COLLECTIONS, "false");
        PlayerPrefs.SetInt("Init", 1);
        PlayerPrefs.SetInt("Version", version);
    }

    /// <summary>
    /// Only the exact string "true" counts; a missing key gives false.
    /// </summary>
    private bool IsSavedKey(string key){
        if (PlayerPrefs.HasKey(key))
            return "true".Equals(PlayerPrefs.GetString(key));
        return false;
    }
    
    #region Save Details

    public void SaveDetails()
    {
        Hashtable details = new Hashtable();

        List<SimpleCollection> collections = SingletonMonoBehaviour<SimpleCollectionManager>.Instance.GetSimpleCollections();
        foreach (SimpleCollection collection in collections)
        {
            List<DetailsByNum> detailsByNums = collection.GetDetailsByNum();

            foreach (DetailsByNum detailsByNum in detailsByNums)
            {
                // Hashtable.Add throws if two details across collections share an id.
                details.Add(detailsByNum.GetId(), detailsByNum.GetReachedNum());
            }
        }

        PlayerPrefs.SetString(ProfileManager.DETAILS, MiniJSON.JsonEncode(details));
        PlayerPrefs.SetString(ProfileManager.IS_SAVED_DETAILS, "true");
    }

    public void LoadDetails()
    {
        if (!IsSavedKey(ProfileManager.IS_SAVED_DETAILS)) return;

        Hashtable details = MiniJSON.JsonDecode(PlayerPrefs.GetString(ProfileManager.DETAILS)) as Hashtable;

        List<SimpleCollection> collections = SingletonMonoBehaviour<SimpleCollectionManager>.Instance.GetSimpleCollections();
        foreach (SimpleCollection collection in collections)
        {
            List<DetailsByNum> detailsByNums = collection.GetDetailsByNum();

            foreach (DetailsByNum detailsByNum in detailsByNums)
            {
                if (details.ContainsKey(detailsByNum.GetId()))
                {
                    // MiniJSON returns numbers boxed as double, so each value is unboxed as double
                    // before it is truncated to int. Details absent from the saved data keep their
                    // current count.
                    detailsByNum.SetReachedDetails((int)(double)details[detailsByNum.GetId()]);
                }
            }
        }
    }

    #endregion

    #region Save MetaCollection

    public void SaveMetaCollection()
    {
        Hashtable metaCollections = new Hashtable();

        List<MetaCollection> collections = SingletonMonoBehaviour<MetaCollectionManager>.Instance.GetMetaCollections();
        foreach (MetaCollection collection in collections)
        {
            // Hashtable.Add throws if two meta collections share an id.
            metaCollections.Add(collection.GetId(), collection.GetReachedDetailNum());
        }

        PlayerPrefs.SetString(ProfileManager.META_COLLECTIONS, MiniJSON.JsonEncode(metaCollections));
        PlayerPrefs.SetString(ProfileManager.IS_SAVED_META_COLLECTIONS, "true");
    }

    public void LoadMetaCollection()
    {
        if (!IsSavedKey(ProfileManager.IS_SAVED_META_COLLECTIONS)) return;

        Hashtable metaCollections = MiniJSON.JsonDecode(PlayerPrefs.GetString(ProfileManager.META_COLLECTIONS)) as Hashtable;

        List<MetaCollection> collections = SingletonMonoBehaviour<MetaCollectionManager>.Instance.GetMetaCollections();
        foreach (MetaCollection collection in collections)
        {
            if (metaCollections.ContainsKey(collection.GetId()))
            {
                // Unboxed as double, as decoded, then truncated; collections missing from the
                // saved data are left unchanged.
                collection.SetReachedDetailNum((int)(double)metaCollections[collection.GetId()]);
            }
        }
    }

    #endregion

    #region Save Bonus

    public void SaveBonus()
    {
        // Only the permanent bonus dictionary is written.
        SaveBonus(SingletonMonoBehaviour<BonusManager>.Instance.GetPermanentCollectedBonus(), PERMANENT_BONUS);

        PlayerPrefs.SetString(ProfileManager.IS_SAVED_BONUS, "true");
    }

    private void SaveBonus<T>(Dictionary<BonusType, T> collected, string key)
    {
        Hashtable bonus = new Hashtable();

        foreach(KeyValuePair<BonusType, T> pair in collected)
        {
            // Keys are BonusType values. LoadBonus finds them by enum name, so renaming a member
            // loses its saved value.
            bonus.Add(pair.Key, pair.Value);
        }
            
        PlayerPrefs.SetString(key, MiniJSON.JsonEncode(bonus));
    }

    public void LoadBonus()
    {
        if (!IsSavedKey(ProfileManager.IS_SAVED_BONUS)) return;

        if (SingletonMonoBehaviour<BonusManager>.Instance.GetPermanentCollectedBonus() != null)
            LoadBonus(SingletonMonoBehaviour<BonusManager>.Instance.GetPermanentCollectedBonus(), ProfileManager.PERMANENT_BONUS);
    }

    private void LoadBonus(Dictionary<BonusType, int> collected, string key)
    {
        if (!PlayerPrefs.HasKey(key)) return;
        Hashtable bonus = MiniJSON.JsonDecode(PlayerPrefs.GetString(key)) as Hashtable;

        if (bonus == null) return;

        // Keys are copied first because assigning to collected while enumerating it would
        // invalidate the enumerator. Only types already present in collected are restored, and
        // other saved entries are ignored.
        List<BonusType> bonusTypes = new List<BonusType>();
        foreach (KeyValuePair<BonusType, int> pair in collected)
        {
            bonusTypes.Add(pair.Key);
        }
       
        foreach (var type in bonusTypes)
        {
            if (bonus.ContainsKey(type.ToString()))
            {
                collected[type] = (int)(double)bonus[type.ToString()];
            }
        }
    }

    #endregion

    /// <summary>
    /// Meta collection data is not loaded here.
    /// </summary>
    public void LoadAllCollectionsData()
    {
        LoadBonus();
        LoadDetails();
    }

    #endregion
}
