/*
 * Achievement entry whose quest is built from its settings on first read, cached and never
 * serialized.
 */
using System;

[Serializable]
public class QuestAchievementSettings
{
	public string id;
	public string description;
	public QuestSettings quest;

	[NonSerialized]
	private QuestBase built;

	public QuestBase questBase
	{
		get
		{
			if (built == null)
				built = QuestBase.CreateBase(quest);
			return built;
		}
	}

	public string GetDescription()
	{
		return description.Localized();
	}
}
