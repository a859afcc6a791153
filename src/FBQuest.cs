/*
 * Completes in one step by setting the inherited done flag when a Facebook connect or post event
 * matches the action set in the first parameter.
 */
using System;

public class FBQuest : OneActionQuestBase
{
    public enum FBQuestType
    {
        Connect,
        Post,
        OvertakeFriend,
        /// <summary>
        /// LogAction has no branch for OvertakeFriend or LeadFriends, so events here never complete
        /// them.
        /// </summary>
        LeadFriends
    }

    public FBQuest(QuestSettings qs)
        : base(qs)
    {
    }

    public FBQuestType Action
    {
        get
        {
            return (FBQuestType)Enum.Parse(typeof(FBQuestType), settings.questParams[0]);
        }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Facebook; }
    }

    public override string[] DefaultParams
    {
        get { return new[] { FBQuestType.Connect.ToString() }; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.FBConnect:
                // done is only ever set here and never cleared, so a later event cannot undo
                // completion.
                if (Action == FBQuestType.Connect)
                    done = true;
                break;
            case QuestActionType.FBPost:
                if (Action == FBQuestType.Post)
                    done = true;
                break;
        }
    }
}
