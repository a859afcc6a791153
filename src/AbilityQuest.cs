/*
 * Counts how often one ability is used or upgraded. Three string parameters choose the quest: the
 * sub-type, the ability and an in-one-game flag. LogAction checks AbilityUsed and AbilityUpgrade
 * events against the configured pair and raises the inherited count when they match. When the flag
 * is set, a NewGame event clears progress, so the target must be reached within a single game.
 */
using System;

public class AbilityQuest : CounterQuestBase
{
    public enum AbilityQuestType
    {
        Use,
        Upgrade
    }

    public AbilityQuest(QuestSettings qs)
        : base(qs)
    {
    }

    /// <summary>
    /// Each of these properties parses settings.questParams again on every read. A string that is
    /// not a member name makes Enum.Parse throw, and Boolean.Parse throws on anything other than
    /// true or false.
    /// </summary>
    public AbilityQuestType SubType
    {
        get
        {
            return (AbilityQuestType)Enum.Parse(typeof(AbilityQuestType), settings.questParams[0]);
        }
    }

    public AbilityType Ability
    {
        get
        {
            return (AbilityType)Enum.Parse(typeof(AbilityType), settings.questParams[1]);
        }
    }

    public bool InOneGame
    {
        get
        {
            return Boolean.Parse(settings.questParams[2]);
        }
    }

    public override string Name
    {
        get
        {
            return base.Name.Replace("{ability}", Ability.ToString().Localized());
        }
    }


    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Ability; }
    }

    public override string[] DefaultParams
    {
        get { return new[] { AbilityQuestType.Use.ToString(), AbilityType.DYNAMIT.ToString(), false.ToString() }; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.AbilityUpgrade:
                // args[0] must be a boxed AbilityType, because the cast throws on any other type.
                if (SubType == AbilityQuestType.Upgrade && (AbilityType)args[0] == Ability)
                    count++;
                break;
            case QuestActionType.AbilityUsed:
                if (SubType == AbilityQuestType.Use && (AbilityType)args[0] == Ability)
                    count++;
                break;
            case QuestActionType.NewGame:
                if (InOneGame)
                    count = 0;
                break;
        }
    }
}
