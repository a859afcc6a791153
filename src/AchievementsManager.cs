/*
 * Holds achievement progress, built lazily on first access from the configured settings and from a
 * JSON table in PlayerPrefs keyed by achievement ID. LogAction feeds each action to every
 * achievement's quest, then refreshes its progress; SaveProgress rewrites the whole table and asks
 * the profile to store it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementsManager : SingletonMonoBehaviour<AchievementsManager>
{
	private const string ACHIEVEMENTS = "Achievements";

	public List<QuestAchievementSettings> achievementSettings = new List<QuestAchievementSettings>();

	private List<QuestAchievemnt> achievements;

	private List<QuestAchievemnt> Achievements
	{
		get
		{
			if (achievements == null)
				Load();
			return achievements;
		}
	}

	private void Load()
	{
		achievements = new List<QuestAchievemnt>();
		// With no saved key the table is empty and each achievement keeps its settings' start
		// state; saved IDs without settings are lost on the next save.
		Hashtable saved = PlayerPrefs.HasKey(ACHIEVEMENTS) ? (Hashtable)MiniJSON.JsonDecode(PlayerPrefs.GetString(ACHIEVEMENTS)) : new Hashtable();
		foreach (QuestAchievementSettings settings in achievementSettings)
		{
			QuestAchievemnt achievement = new QuestAchievemnt(settings);
			if (saved.ContainsKey(achievement.AchievementID))
				achievement.SetData((Hashtable)saved[achievement.AchievementID]);
			achievements.Add(achievement);
		}
	}

	public void LogAction(QuestActionType action, params object[] args)
	{
		foreach (QuestAchievemnt achievement in Achievements)
		{
			achievement.questBase.LogAction(action, args);
			achievement.UpdateProgress();
		}
	}

	public void SaveProgress()
	{
		Hashtable saved = new Hashtable();
		foreach (QuestAchievemnt achievement in Achievements)
			saved[achievement.AchievementID] = achievement.GetData();
		PlayerPrefs.SetString(ACHIEVEMENTS, MiniJSON.JsonEncode(saved));
		ProfileManager.Instance.SaveInStorage();
	}
}
