/// <summary>
/// Adds up money earned or spent, chosen by the first parameter, by adding each event's amount to
/// the count rather than counting events. With the second parameter set, NewGame resets the sum.
/// Done then also requires the quest's set to be no later than the current set and the game not to
/// be in the lobby. Without that parameter, only the amount reached matters.
/// </summary>
public class MoneyQuest : CounterQuestBase
{
    public MoneyQuest(QuestSettings qs)
        : base(qs)
    {
    }

    public bool IsEarn
    {
        get
        {
            return bool.Parse(settings.questParams[0]);
        }
    }

    public bool InOneGame
    {
        get
        {
            return bool.Parse(settings.questParams[1]);
        }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Money; }
    }

    public override string[] DefaultParams
    {
        get
        {
            return new[] {false.ToString(), false.ToString()};
        }
    }

    public override bool AwaysCheck
    {
        get
        {
            return InOneGame;
        }
    }

    public override bool Done
    {
        get
        {
            // && binds tighter than ||, so !InOneGame on its own satisfies the left side.
            return (QuestSet <= QuestsManager.Instance.currentSet && !QuestsManager.IsLobbyNow || !InOneGame) && base.Done;
        }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.MoneyEarned:
                if (IsEarn)
                    count += (int)args[0];
                break;
            case QuestActionType.MoneySpend:
                if (!IsEarn)
                    count += (int)args[0];
                break;
            case QuestActionType.NewGame:
                if (InOneGame)
                    count = 0;
                break;
        }
    }
}
