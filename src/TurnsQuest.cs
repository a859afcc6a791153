/// <summary>
/// Counts turns toward TargetCount, optionally counting only turns taken while enough creeps are
/// present. The count can also be reset at each new game.
/// </summary>
public class TurnsQuest : CounterQuestBase
{
    protected int currentCreepsCount;

    public TurnsQuest(QuestSettings qs)
        : base(qs)
    {
    }

    public bool IsWithCreeps
    {
        get
        {
            // The first parameter serves as both the switch and the threshold. Any negative value,
            // such as the default "-1", turns off the creep condition.
            return int.Parse(settings.questParams[0]) >= 0;
        }
    }

    public int TargetCreepsCount
    {
        get
        {
            return int.Parse(settings.questParams[0]);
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
        get { return QuestBaseType.Turns; }
    }

    public override string[] DefaultParams
    {
        get { return new [] { "-1", false.ToString() }; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.Turn:
                if (IsWithCreeps)
                {
                    // With a threshold of 3, a turn counts when QuestBase.CreepsCount is 5 but not
                    // when it is 2.
                    if (TargetCreepsCount <= QuestBase.CreepsCount)
                        count++;
                }
                else
                {
                    count++;
                }
                break;
            case QuestActionType.NewGame:
                if (InOneGame)
                    count = 0;
                break;
        }
    }
}
