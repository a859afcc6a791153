/*
 * Handles two separate goals chosen by the first parameter. ClearField completes through the
 * inherited done flag on the first ClearField event. FlipCell counts CellFlip events in flipsCount
 * and overrides Progress, Done and GetData to measure that count against TargetCount.
 */
using System;
using System.Collections;

public class OtherQuest : OneActionQuestBase
{
    public enum OtherQuestType
    {
        ClearField,
        FlipCell
    }

    protected int flipsCount;

    public OtherQuest(QuestSettings qs)
        : base(qs)
    {
        flipsCount = 0;
    }

    public OtherQuestType Action
    {
        get
        {
            return (OtherQuestType)Enum.Parse(typeof(OtherQuestType), settings.questParams[0]);
        }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Other; }
    }

    public override string[] DefaultParams
    {
        get { return new[] { OtherQuestType.ClearField.ToString() }; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.CellFlip:
                if (Action == OtherQuestType.FlipCell)
                    flipsCount++;
                break;
            case QuestActionType.ClearField:
                if (Action == OtherQuestType.ClearField)
                    done = true;
                break;
        }
    }

    public override int Progress
    {
        get
        {
            // In FlipCell mode, progress is the raw flip count without clamping, so 15 flips
            // against a target of 10 reports 15.
            if (Action == OtherQuestType.FlipCell)
                return flipsCount;
            else
                return base.Progress;
        }
    }

    public override bool Done
    {
        get
        {
            if (Action == OtherQuestType.FlipCell)
                return flipsCount >= TargetCount;
            else
                return base.Done;
        }
    }

    public override Hashtable GetData()
    {
        if (Action == OtherQuestType.FlipCell)
        {
            var hash = base.GetData();
            // FlipsCount is saved only in FlipCell mode. SetData reads it in both modes, with 0d
            // as the default argument, and expects a double.
            hash.Add("FlipsCount", flipsCount);
            return hash;
        }
        else
            return base.GetData();
    }

    public override void SetData(Hashtable data)
    {
        flipsCount = (int)(double)QuestsExtentions.TryGetValue(data, "FlipsCount", 0d);
        base.SetData(data);
    }
}
