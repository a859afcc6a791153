/// <summary>
/// Counts creep deaths toward TargetCount. The second parameter resets the count on each NewGame
/// and the first resets it on each Turn, so the kills must then fall within one game or within one
/// turn. Both flags can be set together.
/// </summary>
public class CreepsQuest : CounterQuestBase
{
    public CreepsQuest(QuestSettings qs)
        : base(qs)
    {
    }

    public bool InOneTurn
    {
        get
        {
            // Boolean.Parse accepts only true or false, ignoring case, and throws on anything
            // else.
            return System.Boolean.Parse(settings.questParams[0]);
        }
    }

    public bool InOneGame
    {
        get
        {
            return System.Boolean.Parse(settings.questParams[1]);
        }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Creeps; }
    }

    public override string[] DefaultParams
    {
        get { return new [] { false.ToString(), false.ToString() }; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.CreepDie:
                count++;
                break;
            case QuestActionType.NewGame:
                if (InOneGame)
                    count = 0;
                break;
            case QuestActionType.Turn:
                if (InOneTurn)
                    count = 0;
                break;
        }
    }
}
