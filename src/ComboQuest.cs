/// <summary>
/// Counts combo actions; its one parameter, false by default, says whether the count resets to zero
/// at each new game so only combos within one game count.
/// </summary>
public class ComboQuest : CounterQuestBase
{
	public ComboQuest(QuestSettings qs)
		: base(qs)
	{
	}

	public bool InOneGame
	{
		get
		{
			return System.Boolean.Parse(settings.questParams[0]);
		}
	}

	public override QuestBaseType BaseType
	{
		get { return QuestBaseType.Combo; }
	}

	public override string[] DefaultParams
	{
		get { return new[] { false.ToString() }; }
	}

	public override void LogAction(QuestActionType action, params object[] args)
	{
		switch (action)
		{
			case QuestActionType.Combo:
				count++;
				break;
			case QuestActionType.NewGame:
				if (InOneGame)
					count = 0;
				break;
		}
	}
}
