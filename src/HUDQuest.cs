/*
 * Shows a quest's icon sprite and its short progress text.
 */
using UnityEngine;

public class HUDQuest : MonoBehaviour
{
	public UISprite icon;
	public UILabel counter;

	public void SetCurrentQuestInfo(QuestBase quest)
	{
		icon.spriteName = quest.Icon;
		counter.text = quest.ProgressStringShort;
	}
}
