/*
 * Base class for quests that a single event completes, tracked in a done flag that is saved under
 * "Done".
 */
using System.Collections;

public abstract class OneActionQuestBase : QuestBase
{
    protected bool done;

    public OneActionQuestBase(QuestSettings qs)
        : base(qs)
    {
    }

    public override bool Done
    {
        get
        {
            return done;
        }
    }

    public override int Progress
    {
        get
        {
            // Progress is all or nothing. It reads the virtual Done, so a subclass that overrides
            // Done also decides this value.
            return Done ? TargetCount : 0;
        }
    }

    public override Hashtable GetData()
    {
        var hash = base.GetData();
        hash.Add("Done", done);
        return hash;
    }

    public override void SetData(Hashtable data)
    {
        done = (bool)QuestsExtentions.TryGetValue(data, "Done", false);
        base.SetData(data);
    }
}
