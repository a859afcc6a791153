/// <summary>
/// Adds each Score event's points to the count and optionally resets it at NewGame. The quest
/// completes only once its set is no later than the current set.
/// </summary>
public class ScoreQuest : CounterQuestBase
{
    public ScoreQuest(QuestSettings qs)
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

    public override string ProgressStringShort
    {
        // The short progress text is just the target, such as "5000", whatever the current score.
        get { return TargetCount.ToString(); }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Score; }
    }

    public override string[] DefaultParams
    {
        get { return new[] { false.ToString() }; }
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
            return QuestSet <= QuestsManager.Instance.currentSet && base.Done;
        }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.Score:
                // args[0] must be the point amount as a boxed int.
                count += (int)args[0];
                break;
            case QuestActionType.NewGame:
                if (InOneGame)
                    count = 0;
                break;
        }
    }
}
