/*
 * Builds quests from settings, grouped by set, where each set is one player level, and restores
 * saved progress on first use. Every logged action reaches all quests; progress of the shown set
 * is compared before and after, new completions are paid a frame later, and a fully complete set
 * moves the player up a level. Progress, level and score-factor changes are announced through the
 * static events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class QuestsManager : SingletonMonoBehaviour<QuestsManager>
{
	/// <summary>
	/// PlayerPrefs key for the JSON that SaveProgress writes and Load reads.
	/// </summary>
	private const string QUESTS = "Quests";

	public static event EventHandler ProgressUpdated;
	public static event EventHandler ScoreFactorUpdated;
	public static event Action<QuestBase, int> LevelUpdate;
	public static event Action<QuestBase> currentQuestComplete;

	public List<QuestSettings> questSettings = new List<QuestSettings>();
	public float[] scoreFactors;

	private List<QuestBase> quests;
	private List<QuestBase> awards = new List<QuestBase>();
	private List<int> setIds;
	private int set;

	public QuestBase CurrentQuest { get; private set; }

	public int currentSet
	{
		get { return Loaded.set; }
	}

	// sets and progress are read on first use, after every Awake of the scene
	private static QuestsManager Loaded
	{
		get
		{
			if (Instance.quests == null)
				Instance.Load();
			return Instance;
		}
	}

	public static bool IsLobbyNow
	{
		get { return Application.loadedLevelName == LoadingManager.Instance.mainMenuSceneName; }
	}

	/// <summary>
	/// True once set has passed the last set id, which CurrentSetCheck does by setting it to the
	/// last id plus one.
	/// </summary>
	public static bool IsMaxLevel
	{
		get { return !Loaded.setIds.Exists(id => id >= Loaded.set); }
	}

	public static int PlayersLevel
	{
		// Counts the set ids below set; with ids 1, 2 and 5 and set 5 this gives 2 + 1 = 3, and
		// after the last set it gives 4.
		get { return Loaded.setIds.FindAll(id => id < Loaded.set).Count + 1; }
	}

	public static float ScoreFactor
	{
		// The level is clamped to the array, so with 3 factors level 4 or above reads index 2.
		get { return Instance.scoreFactors[Mathf.Min(PlayersLevel, Instance.scoreFactors.Length) - 1]; }
	}

	// the factor shown to the player, in percent
	public static int ScoreFactorConvert
	{
		get { return Mathf.RoundToInt(ScoreFactor * 100); }
	}

	protected override void Awake()
	{
		base.Awake();
		ProfileManager.Instance.StatsIsReset += OnStatsReset;
	}

	private void OnDestroy()
	{
		ProfileManager.Instance.StatsIsReset -= OnStatsReset;
	}

	private void Load()
	{
		// Settings whose quest cannot be built are skipped; set ids stay distinct and sorted, and
		// the lowest one is the starting set unless a save overrides it.
		quests = new List<QuestBase>();
		setIds = new List<int>();
		foreach (QuestSettings settings in questSettings)
		{
			QuestBase quest = QuestBase.CreateBase(settings);
			if (quest == null)
				continue;
			quests.Add(quest);
			if (!setIds.Contains(quest.QuestSet))
				setIds.Add(quest.QuestSet);
		}
		setIds.Sort();
		set = setIds.Count > 0 ? setIds[0] : 0;

		if (PlayerPrefs.HasKey(QUESTS))
		{
			Hashtable data = (Hashtable)MiniJSON.JsonDecode(PlayerPrefs.GetString(QUESTS));
			set = (int)(double)data["CurrentSet"];
			Hashtable saved = (Hashtable)data["Quests"];
			foreach (QuestBase quest in quests)
			{
				if (saved.ContainsKey(quest.SettingsUID))
					quest.SetData((Hashtable)saved[quest.SettingsUID]);
			}
		}
		SetCurrentQuestFirst();
	}

	public void SaveProgress()
	{
		Hashtable saved = new Hashtable();
		foreach (QuestBase quest in Loaded.quests)
			saved[quest.SettingsUID] = quest.GetData();

		Hashtable data = new Hashtable();
		data.Add("CurrentSet", set);
		data.Add("Quests", saved);
		PlayerPrefs.SetString(QUESTS, MiniJSON.JsonEncode(data));
		ProfileManager.Instance.SaveInStorage();
	}

	public static List<QuestBase> GetActuallyQuests()
	{
		QuestsManager manager = Loaded;
		// FindLast on the sorted ids picks the highest id not above set, so with ids 1, 2 and 5
		// and set 3 this is set 2, and past the last id the last set stays shown.
		int actualSet = manager.setIds.FindLast(id => id <= manager.set);
		List<QuestBase> list = manager.quests.FindAll(q => q.QuestSet == actualSet);
		list.Sort((a, b) => a.IdInSet.CompareTo(b.IdInSet));
		return list;
	}

	public static QuestBase GetQyestByIdInSet(int idInSet)
	{
		return GetActuallyQuests().Find(q => q.IdInSet == idInSet);
	}

	public void SetCurrentQuestFirst()
	{
		// The first incomplete quest by IdInSet, or null when the whole set is complete.
		CurrentQuest = GetActuallyQuests().Find(q => !q.Complete);
	}

	public static void LogAction(QuestActionType action, params object[] args)
	{
		if (!DoesInstanceExist())
			return;
		Loaded.Log(action, args);
		if (AchievementsManager.DoesInstanceExist())
			AchievementsManager.Instance.LogAction(action, args);
	}

	private void Log(QuestActionType action, object[] args)
	{
		// Snapshot of the shown quests before the action, compared afterwards to find changes and
		// new completions.
		List<QuestBase> actual = GetActuallyQuests();
		int[] progress = new int[actual.Count];
		bool[] complete = new bool[actual.Count];
		for (int i = 0; i < actual.Count; i++)
		{
			progress[i] = actual[i].Progress;
			complete[i] = actual[i].Complete;
		}

		// Quests of later sets receive the action too, so they can already be complete when their
		// set becomes current.
		foreach (QuestBase quest in quests)
			quest.LogAction(action, args);

		bool changed = false;
		for (int i = 0; i < actual.Count; i++)
		{
			QuestBase quest = actual[i];
			if (!quest.Changed(progress[i]) && !quest.AwaysCheck && complete[i] == quest.Complete)
				continue;
			changed = true;
			if (!complete[i] && quest.Complete)
			{
				Award(quest);
				if (quest.NeedPopup && currentQuestComplete != null)
					currentQuestComplete(quest);
			}
		}
		if (!changed)
			return;

		if (CurrentQuest == null || CurrentQuest.Complete)
			SetCurrentQuestFirst();
		if (actual.Count > 0)
			CurrentSetCheck(actual[0]);
		UpdateUI();
	}

	// moves to the next set (a new player level) once every quest of the current set is complete
	public bool CurrentSetCheck(QuestBase quest)
	{
		if (quest.QuestSet != currentSet || !GetActuallyQuests().TrueForAll(q => q.Complete))
			return false;

		// Past the last id, set becomes set + 1; the shown set then stays the last one, whose
		// QuestSet no longer equals currentSet, and this ends the recursion below.
		int next = setIds.IndexOf(set) + 1;
		set = next < setIds.Count ? setIds[next] : set + 1;
		// Quests of the new set that earlier actions completed are paid here, because Log pays
		// only the set that was shown at the time.
		foreach (QuestBase q in GetActuallyQuests())
		{
			if (q.Complete)
				Award(q);
		}
		SetCurrentQuestFirst();

		if (LevelUpdate != null)
			LevelUpdate(quest, PlayersLevel);
		if (ScoreFactorUpdated != null)
			ScoreFactorUpdated(this, EventArgs.Empty);
		if (IsLobbyNow && LobbyLevelUpFXController.DoesInstanceExist())
			LobbyLevelUpFXController.Instance.Init();

		// Moves up again when the new set is already fully complete.
		CurrentSetCheck(GetActuallyQuests()[0]);
		return true;
	}

	// actions are often logged from inside ProfileManager.SaveCoins, before it stores the coins, so awards are paid a frame later
	private void Award(QuestBase quest)
	{
		awards.Add(quest);
		Invoke("PayAwards", 0f);
	}

	private void PayAwards()
	{
		foreach (QuestBase quest in awards)
			quest.MakeAward();
		awards.Clear();
		if (IsLobbyNow)
			SaveProgress();
	}

	public static void UpdateUI()
	{
		// the lobby has no later save point, so its changes are kept at once
		if (IsLobbyNow)
			Instance.SaveProgress();
		if (ProgressUpdated != null)
			ProgressUpdated(Instance, EventArgs.Empty);
	}

	private void OnStatsReset(object sender, EventArgs e)
	{
		// Clears saved progress and rebuilds every quest from settings before the level, with no
		// quest, and the factor are announced.
		PlayerPrefs.DeleteKey(QUESTS);
		Load();
		if (LevelUpdate != null)
			LevelUpdate(null, PlayersLevel);
		if (ScoreFactorUpdated != null)
			ScoreFactorUpdated(this, EventArgs.Empty);
		UpdateUI();
	}
}
