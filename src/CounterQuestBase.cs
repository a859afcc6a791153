/*
 * Base class for quests that raise an integer count toward TargetCount and save it under "Count".
 */
using System.Collections;
using UnityEngine;

public abstract class CounterQuestBase : QuestBase
{
    protected int count;

    public CounterQuestBase(QuestSettings qs)
        : base(qs)
    {
        count = 0;
    }

    public override bool Done
    {
        get
        {
            return count >= TargetCount;
        }
    }

    public override int Progress
    {
        get
        {
            // Clamps the count to the range 0 to TargetCount for display, so a count of 12 with a
            // target of 10 gives 10. Done compares the raw count instead.
            return Mathf.Min(Mathf.Max(count, 0), TargetCount);
        }
    }

    public override Hashtable GetData()
    {
        var hash = base.GetData();
        hash.Add("Count", Mathf.Max(count, 0));
        return hash;
    }

    public override void SetData(Hashtable data)
    {
        base.SetData(data);
        // The stored value is unboxed as a double and then truncated to an int.
        count = (int)(double)QuestsExtentions.TryGetValue(data, "Count", 0d);
    }
}
