/*
 * Runs a countdown that starts when the game is opened. On GameOpened, count is set to TargetCount
 * seconds and a game timer is created, started and subscribed. Each timer tick sends a Tick action
 * carrying this quest through QuestsManager.LogAction, and the Tick case lowers count only for
 * that same instance. timeChanged lets Changed report each tick exactly once.
 */
using UnityEngine;

public class TimeQuest : CounterQuestBase
{
    protected IGameTimerInstance timer;
    protected bool timeChanged;

    public TimeQuest(QuestSettings qs) : base(qs)
    {
    }

    public override QuestBaseType BaseType
    {
        get
        {
            return QuestBaseType.Time;
        }
    }

    public override string ProgressString
    {
        get
        {
            return timer != null && timer.isEnabled ? "(" + GetTimeFormat(count) + ")" : string.Empty;
        }
    }

    public override string Name
    {
        get
        {
            return settings.name.Localized().Replace("{0}", GetTimeFormat(settings.targetCount));
        }
    }

    public override bool NeedPopup
    {
        get
        {
            return Bought;
        }
    }

    public override bool Changed(int oldProgress)
    {
        if (timeChanged)
        {
            timeChanged = false;
            return true;
        }
        return false;
    }

    public override string[] DefaultParams
    {
        get { return new string[0]; }
    }

    public override bool Done
    {
        get
        {
            // Before GameOpened the timer is null, so a zero count alone does not complete the
            // quest.
            return AwardGained || timer != null && count == 0;
        }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.GameOpened:
                count = this.TargetCount;
                timer = GameTimer.CreateTimer();
                timer.StartTimer(count);
                timer.Tick += OnTick;
                break;
            case QuestActionType.Tick:
                if (args[0] == this)
                    count--;
                break;
        }
    }

    protected void OnTick(object sender, int leftTime)
    {
        // leftTime is not read, because the remaining time is tracked in count. On the first tick
        // after count reaches 0, the handler unsubscribes itself.
        if (count > 0)
        {
            timeChanged = true;

            QuestsManager.LogAction(QuestActionType.Tick, this);
        }
        else
        {
            timer.Tick -= OnTick;
        }
    }

    /// <summary>
    /// Formats seconds as mm:ss with two-digit padding, so 125 gives "02:05". Minutes are not
    /// carried into hours, so 3600 gives "60:00".
    /// </summary>
    public static string GetTimeFormat(int seconds)
    {
        string text = string.Empty;
        if (seconds / 60 < 10)
            text += "0" + seconds / 60;
        else
            text += (seconds / 60).ToString();
        text += ":";
        if (seconds % 60 < 10)
            text += "0" + seconds % 60;
        else
            text += (seconds % 60).ToString();
        return text;
    }
}
