/*
 * Tracks progress on collections or metacollections in one of three modes. Any counts every
 * matching event, and WithId counts only events whose id equals the third parameter. All keeps a
 * tally for each collection in gained and reports the smallest tally as progress, so every
 * collection must be gained TargetCount times. The constructor puts a zero for each known
 * collection into gained, so any collection that has never been gained holds the minimum at zero.
 * GetData and SetData carry that table through saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CollectionQuest : CounterQuestBase
{
    public enum CollectionQuestType
    {
        Collection,
        Metacollection
    }

    public enum CollectionGainQuestType
    {
        Any,
        All,
        WithId
    }

    /// <summary>
    /// Maps a collection id to a boxed long gain count. Only All mode reads it.
    /// </summary>
    protected Hashtable gained = new Hashtable();

    public CollectionQuest(QuestSettings qs)
        : base(qs)
    {
        if (GainType == CollectionGainQuestType.All)
        {
            switch (CollectionType)
            {
                case CollectionQuestType.Collection:
                    gained = new Hashtable();
                    // If the manager does not exist yet, the table stays empty, and only
                    // collections seen later in LogAction are tracked.
                    if (SimpleCollectionManager.DoesInstanceExist())
                    {
                        foreach (SimpleCollection col in SimpleCollectionManager.Instance.GetSimpleCollections())
                            gained[col.GetId()] = (long)0;
                    }
                    break;
                case CollectionQuestType.Metacollection:
                    gained = new Hashtable();
                    if (MetaCollectionManager.DoesInstanceExist())
                    {
                        foreach (MetaCollection col in MetaCollectionManager.Instance.GetMetaCollections())
                            gained[col.GetId()] = (long)0;
                    }
                    break;
            }
        }
    }

    public CollectionQuestType CollectionType
    {
        get
        {
            return (CollectionQuestType)Enum.Parse(typeof(CollectionQuestType), settings.questParams[0]);
        }
    }

    public CollectionGainQuestType GainType
    {
        get
        {
            return (CollectionGainQuestType)Enum.Parse(typeof(CollectionGainQuestType), settings.questParams[1]);
        }
    }

    public string Id
    {
        get
        {
            return settings.questParams[2];
        }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Collection; }
    }

    public override string[] DefaultParams
    {
        get { return new [] { CollectionQuestType.Collection.ToString(), CollectionGainQuestType.Any.ToString(), string.Empty }; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        // Returns early for actions other than Collection and Metacollection, and for the kind
        // that does not match CollectionType. For example, a Metacollection event on a Collection
        // quest stops here.
        if ((action != QuestActionType.Collection && action != QuestActionType.Metacollection) ||
            ((action == QuestActionType.Collection && CollectionType == CollectionQuestType.Metacollection) ||
             (action == QuestActionType.Metacollection && CollectionType == CollectionQuestType.Collection)))
            return;

        switch (GainType)
        {
            case CollectionGainQuestType.Any:
                count++;
                break;
            case CollectionGainQuestType.All:
                if (gained.ContainsKey(args[0]))
                {
                    // Tallies are stored as boxed longs, so they must be unboxed as long.
                    var t = (long)gained[args[0]];
                    gained[args[0]] = t + 1;
                }
                else
                {
                    gained.Add(args[0], (long)1);
                }
                break;
            case CollectionGainQuestType.WithId:
                if ((string)args[0] == Id)
                    count++;
                break;
        }
    }

    public override int Progress
    {
        get
        {
            if (GainType == CollectionGainQuestType.All)
            {
                // Starting at Int64.MaxValue lets the first tally become the minimum, and an empty
                // table gives 0. With tallies of 2, 1 and 3 the result is 1. Unlike the base
                // class, this value is not clamped to TargetCount.
                var min = gained.Count == 0 ? 0 : Int64.MaxValue;
                foreach (var value in gained.Values)
                {
                    if ((long)value < min)
                        min = (long)value;
                }
                return (int) min;
            }
            else
                return count;
        }
    }

    public override bool Done
    {
        get
        {
            return Progress >= TargetCount;
        }
    }

    public override Hashtable GetData()
    {
        var hash = base.GetData();
        hash.Add("Gained", gained);
        return hash;
    }

    public override void SetData(Hashtable data)
    {
        base.SetData(data);
        if (data.ContainsKey("Gained"))
        {
            var hash = (Hashtable)data["Gained"];
            // The keys are copied out first because assigning into the Hashtable while enumerating
            // its Keys would invalidate the enumerator. Only ids already in gained are restored,
            // so saved entries for ids the constructor did not add are dropped. Saved tallies are
            // expected to come back as doubles.
            var keys = new object[gained.Keys.Count];
            gained.Keys.CopyTo(keys, 0);
            foreach (var key in keys)
            {
                if (hash.ContainsKey(key))
                    gained[key] = (long)(double)hash[key];
            }
        }
    }
}
