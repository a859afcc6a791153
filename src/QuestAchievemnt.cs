/*
 * Links a quest to a platform achievement. Once the wrapped quest reports Complete, UpdateProgress
 * sends 100 percent for the achievement id through Unity's Social API. notified records whether
 * that report succeeded, so a failed report is sent again on the next UpdateProgress call.
 * notified is saved alongside the quest's own data.
 */
using System.Collections;
using UnityEngine;

public class QuestAchievemnt
{
    protected QuestAchievementSettings settings;

    public QuestBase questBase;
    public bool notified;
    protected string forcedName;
    protected string forcedDescription;

    public QuestAchievemnt(QuestAchievementSettings settings)
    {
        this.settings = settings;
        this.questBase = settings.questBase;
    }

    /// <summary>
    /// Setting a name or description overrides the derived text, and setting null brings the
    /// derived text back.
    /// </summary>
    public string Name
    {
        get
        {
            return forcedName ?? questBase.Name;
        }
        set
        {
            forcedName = value;
        }
    }

    public string Description
    {
        get
        {
            return forcedDescription ?? settings.GetDescription();
        }
        set
        {
            forcedDescription = value;
        }
    }

    public string SettingsUID
    {
        get
        {
            return questBase.SettingsUID;
        }
    }

    public string AchievementID
    {
        get
        {
            return settings.id;
        }
    }

    public void UpdateProgress()
    {
        if (!notified && questBase.Complete)
        {
            Social.ReportProgress(AchievementID, 100f, success =>
                {
                    Debug.Log("Report progress " + Name);
                    notified = success;
                 });
        }
    }

    public Hashtable GetData()
    {
        Hashtable hash = new Hashtable();
        hash.Add("Base", questBase.GetData());
        hash.Add("Notified", notified);
        return hash;
    }

    public void SetData(Hashtable data)
    {
        // The data must contain "Base", because it is cast directly, while "Notified" goes through
        // a default argument.
        questBase.SetData((Hashtable)data["Base"]);
        notified = (bool)QuestsExtentions.TryGetValue(data, "Notified", false);
    }
}
