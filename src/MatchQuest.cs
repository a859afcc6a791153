/*
 * Counts matches that meet a grade and a minimum length. Progress can optionally be reset at each
 * new game.
 */
using System;

public class MatchQuest : CounterQuestBase
{
    public MatchQuest(QuestSettings settings)
        : base(settings)
    {
    }

    public int Grade
    {
        get
        {
            // The stored grade is lowered by one. "0" gives -1, which LogAction treats as any
            // grade, and "3" gives 2.
            return Int32.Parse(settings.questParams[0]) - 1;
        }
    }

    public bool InOneGame
    {
        get
        {
            return Boolean.Parse(settings.questParams[1]);
        }
    }

    public int Length
    {
        get
        {
            return Int32.Parse(settings.questParams[2]);
        }
    }


    public override string[] DefaultParams
    {
        get { return new [] { "0", false.ToString(), "0" }; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.Match:
                // Match events must carry the grade and the length as boxed ints in args[0] and
                // args[1].
                int grade = (int) args[0];
                int length = (int) args[1];

                if (Grade == -1 || grade == Grade)
                {
                    // With the default length of "0", every match of non-negative length counts.
                    if (length >= Length)
                        count++;
                }
                break;
            case QuestActionType.NewGame:
                if (InOneGame)
                    count = 0;
                break;
        }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Match; }
    }
}
