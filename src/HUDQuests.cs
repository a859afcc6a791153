/*
 * Keeps a fixed set of quest HUD slots in step with the quest manager's current quest list. It
 * fills them at start and again whenever quest progress or the score factor changes, but only
 * while enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HUDQuests : MonoBehaviour
{
	[SerializeField]
	private HUDQuest[] quests;

	/*	mono behaviour	*/

	private void Start()
	{
		OnQuestUpdated(null, null);
	}

	private void OnEnable()
	{
		QuestsManager.ProgressUpdated += OnQuestUpdated;
		QuestsManager.ScoreFactorUpdated += OnQuestUpdated;
	}

	private void OnDisable()
	{
		QuestsManager.ProgressUpdated -= OnQuestUpdated;
		QuestsManager.ScoreFactorUpdated -= OnQuestUpdated;
	}

	private void OnQuestUpdated(object sender, EventArgs args)
	{
		List<QuestBase> actuallyQuests = QuestsManager.GetActuallyQuests();
		// Only as many slots as both arrays share are filled; extra slots keep whatever they
		// showed before.
		for (int i = 0; i < quests.Length && i < actuallyQuests.Count; i++)
		{
			quests[i].SetCurrentQuestInfo(actuallyQuests[i]);
		}
	}
}
