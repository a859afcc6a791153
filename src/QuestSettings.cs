/*
 * Serialized quest definition: localized name, type, parameters, target, cost, award and its place
 * in a set.
 */
using System;

[Serializable]
public class QuestSettings
{
	[Serializable]
	public class SetInfo
	{
		public int setId;
		public int idInSet;
	}

	public string name;
	public string icon;
	public QuestBaseType questBaseType;
	public string[] questParams;
	public int targetCount;
	public int cost;
	public int award;
	public SetInfo questSet = new SetInfo();

	public string GetName()
	{
		return name.Localized();
	}

	public string GetUID()
	{
		// For example setId 2 and idInSet 3 give 2_3_ followed by the type name.
		return questSet.setId + "_" + questSet.idInSet + "_" + questBaseType;
	}
}
