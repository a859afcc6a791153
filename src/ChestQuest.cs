/// <summary>
/// Counts every ChestOpen event toward TargetCount. When the single parameter is true, each NewGame
/// event clears the count, so all the chests must be opened within one game.
/// </summary>
public class ChestQuest : CounterQuestBase
{
    public ChestQuest(QuestSettings settings) : base(settings)
    {
    }

    public bool InOneGame
    {
        get
        {
            return System.Boolean.Parse(settings.questParams[0]);
        }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.ChestOpen:
                count++;
                break;
            case QuestActionType.NewGame:
                if (InOneGame)
                    count = 0;
                break;
        }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Chest; }
    }

    public override string[] DefaultParams
    {
        get { return new [] { false.ToString() }; }
    }
}
