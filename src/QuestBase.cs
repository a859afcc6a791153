/*
 * Defines the common base for quests. Each quest reads its name, icon, set position, cost, award
 * and target from a QuestSettings object, while subclasses supply progress, completion and action
 * handling. CreateBase picks the concrete subclass from the settings' base type, and the
 * constructor makes sure the settings hold a parameter array of the length that subclass expects.
 * A quest counts as complete once it is done or bought. Buying spends coins, marks the award as
 * gained and refreshes the quest and shop UI. GetData and SetData store and restore the two
 * purchase flags through a Hashtable.
 */
using System.Collections;
using System;
using UnityEngine;

public abstract class QuestBase : IComparable
{
    public static int MaxInstGrade
    {
        get { return Game.Instance.CurrentLevel.MaxInstantiateGrade; }
    }

    public static int CreepsCount
    {
        get { return CreepElement.creepsNum; }
    }

    public virtual string Name
    {
        get
        {
            return settings.GetName();
        }
    }

    public virtual string ProgressString
    {
        get
        {
            return string.Format("({0}/{1})", Progress, TargetCount);
        }
    }

    public virtual string ProgressStringShort
    {
        get
        {
            // Targets above 10000 show only the raw target. Smaller targets show progress over
            // target in short form. Once complete, the target stands in for progress, so a quest
            // bought at 3 of 50 displays the same as one actually finished.
            return TargetCount > 10000 ? TargetCount.ToString() : string.Format(
								"{0}/{1}",
								(Complete ? HUDTools.ShortFormatCount(TargetCount) : HUDTools.ShortFormatCount(Progress)),
								HUDTools.ShortFormatCount(TargetCount));
        }
    }

    public string Icon
    {
        get
        {
            return settings.icon;
        }
    }

    public int QuestSet
    {
        get
        {
            return settings.questSet.setId;
        }
    }

    public int IdInSet
    {
        get
        {
            return settings.questSet.idInSet;
        }
    }

    public int Cost
    {
        get
        {
            // The configured cost goes through the quest-sale bonus's Use, so the price charged
            // can differ from settings.cost.
            return BonusManager.Instance.GetBonusByType(BonusType.QUEST_ABILITY_SALE).Use(settings.cost);
        }
    }

    public int Award
    {
        get
        {
            return settings.award;
        }
    }

    public int TargetCount
    {
        get
        {
            return settings.targetCount;
        }
    }

    public string SettingsUID
    {
        get
        {
            return settings.GetUID();
        }
    }

    public bool Bought { get; protected set; }

    public bool AwardGained { get; protected set; }

    public bool Complete
    {
        get
        {
            // A bought quest counts as complete even while Done is still false.
            return Done || Bought;
        }
    }

    public  virtual bool NeedPopup { get { return true; }}

    /// <summary>
    /// Subclasses can override this to react to changes other than a different Progress value.
    /// </summary>
    public virtual bool Changed(int oldProgress)
    {
        return oldProgress != Progress;
    }
    
    public virtual bool AwaysCheck { get { return false; }}

    /// <summary>
    /// A fake buy sets both flags without charging coins or touching any UI. Otherwise the current
    /// bonus-adjusted Cost is charged.
    /// </summary>
    public bool Buy(bool fakeBuy = false)
    {
        if(fakeBuy)
        {
            Bought = true;
            AwardGained = true;
            return true;
        }
        else
            return Buy(Cost);
    }

    /// <summary>
    /// The charge happens only when coins cover newCost; 100 coins against a cost of 100 succeeds
    /// and leaves 0. On failure, nothing changes and the method returns false. Setting AwardGained
    /// here means a later MakeAward pays nothing for a bought quest.
    /// </summary>
    public virtual bool Buy(int newCost)
    {
        int coins = ProfileManager.Instance.GetCoins();

        if (coins >= newCost)
        {
            Bought = true;
            AwardGained = true;

            AudioController.Play("ButtonTap");

            ProfileManager.Instance.AddAndSaveCoins(-newCost, false);
            Debug.Log("Enough money!");

            QuestsManager.LogAction(QuestActionType.QuestBought, this);

            // обновляем кол-во золота
            ShopManager.Instance.RefreshGold();

            // When the bought quest is the current one, the manager reselects via
            // SetCurrentQuestFirst.
            if (this == QuestsManager.Instance.CurrentQuest)
                QuestsManager.Instance.SetCurrentQuestFirst();

            if (QuestsManager.Instance.CurrentSetCheck(this))
                QuestsManager.Instance.gameObject.InvokeWithDelay(TabbedWindow.Instance.GetComponent<BRASALIATweeningPosition>().duration, ShopManager.Instance.RefreshGold);

            QuestsManager.UpdateUI();

            return true;
        }
        Debug.Log("Not Enough money!");
        return false;
    }

    /// <summary>
    /// The AwardGained flag makes the award pay out at most once, and never after a purchase.
    /// </summary>
    public virtual void MakeAward()
    {
        if (AwardGained)
            return;
        ProfileManager.Instance.AddAndSaveCoins(Award, true);
        AwardGained = true;
    }
    protected QuestSettings settings;

    public QuestBase(QuestSettings settings)
    {
        this.settings = settings;
        // DefaultParams is evaluated here, before the subclass constructor body runs, so it must
        // not depend on fields that body assigns.
        if (settings.questParams == null || settings.questParams.Length != DefaultParams.Length)
        {
            settings.questParams = DefaultParams;
        }
        Bought = false;
        AwardGained = false;
    }

    /// <summary>
    /// Returns null for None, which also clears the settings' parameters, and for unhandled types,
    /// which log a warning. Callers must handle null.
    /// </summary>
    public static QuestBase CreateBase(QuestSettings qs)
    {
        switch (qs.questBaseType)
        {
            case QuestBaseType.Match:
                return new MatchQuest(qs);
            case QuestBaseType.Chest:
                return new ChestQuest(qs);
            case QuestBaseType.Money:
                return new MoneyQuest(qs);
            case QuestBaseType.Ability:
                return new AbilityQuest(qs);
            case QuestBaseType.ReachGrade:
                return new ReachGradeQuest(qs);
            case QuestBaseType.Turns:
                return new TurnsQuest(qs);
            case QuestBaseType.Creeps:
                return new CreepsQuest(qs);
            case QuestBaseType.Combo:
                return new ComboQuest(qs);
            case QuestBaseType.Facebook:
                return new FBQuest(qs);
            case QuestBaseType.Score:
                return new ScoreQuest(qs);
            case QuestBaseType.Shop:
                return new ShopQuest(qs);
            case QuestBaseType.Collection:
                return new CollectionQuest(qs);
            case QuestBaseType.Time:
                return new TimeQuest(qs);
            case QuestBaseType.Other:
                return new OtherQuest(qs);
            case QuestBaseType.None:
                qs.questParams = null;
                return null;
            default:
                Debug.LogWarning("Not implemented quest base type create: " + qs.questBaseType);
                return null;
        }
    }

    public abstract QuestBaseType BaseType { get; }
    public abstract string[] DefaultParams { get; }

    public abstract bool Done { get; }
    public abstract int Progress { get; }
    public abstract void LogAction(QuestActionType action, params object[] args);
    
    int IComparable.CompareTo(object obj)
    {
        if (!(obj is QuestBase))
            return 0;
        // Ordering uses the set id only. Quests in the same set, and non-quest objects, compare as
        // equal.
        return QuestSet.CompareTo((obj as QuestBase).QuestSet);
    }

    public virtual Hashtable GetData()
    {
        Hashtable data = new Hashtable();
        data.Add("Bought", Bought);
        data.Add("AwardGained", AwardGained);
        return data;
    }

    public virtual void SetData(Hashtable data)
    {
        // Missing keys fall back to false. Values that are present are cast straight to bool.
        Bought = (bool)data.TryGetValue("Bought", false);
        AwardGained = (bool)data.TryGetValue("AwardGained", false);
    }
}

    public static class QuestsExtentions
    {
        /// <summary>
        /// The default is returned only when the key is absent. A key that is present returns its
        /// stored value, even if that value is null.
        /// </summary>
        public static object TryGetValue(this Hashtable table, object key, object defaultValue)
        {
            if (table.ContainsKey(key))
                return table[key];
            return defaultValue;
        }
    }
