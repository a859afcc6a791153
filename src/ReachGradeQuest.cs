/*
 * On Match, NewGame and ChestOpen events, the count becomes the highest MaxInstGrade seen so far.
 * Mathf.Max means the count only rises and is never reset between games, even if MaxInstGrade
 * later drops.
 */
using UnityEngine;

public class ReachGradeQuest : CounterQuestBase
{
    public ReachGradeQuest(QuestSettings qs) : base(qs)
    {
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.ReachGrade; }
    }

    public override string[] DefaultParams
    {
        get { return new string[0]; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.Match:
            case QuestActionType.NewGame:
            case QuestActionType.ChestOpen:
                count = Mathf.Max(count, MaxInstGrade);
                break;
        }
    }
}
