/*
 * A collection of details, each with a needed count and a reached count, tied to one bonus.
 * AddReachedDetail raises counts and fires DetailAdded and the static collectionComplete event.
 * CompleteColletions counts how many full sets exist, and BuyCollection spends one set for a bonus
 * level or coins. The id is the game object's name, set in Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SimpleCollection : MonoBehaviour
{
    
    private string id;
    [SerializeField]
    private string title;
    [SerializeField]
    private int spawnChance;
    [SerializeField]
    private List<DetailsByNum> details;
    [SerializeField]
    private Bonus bonus;
    
    public event EventHandler DetailAdded;
    public static event Action<SimpleCollection> collectionComplete;
    
    
    private void Awake ()
    {
        // GetId returns null until Awake has run.
        id = gameObject.name;
    }
    
    public string GetId ()
    {
        return id;
    }
    
    public string GetTitle ()
    {
        return title;
    }
    
    public string GetBonusIcon ()
    {
        return bonus.GetBonusIconName ();
    }
    
    public bool HasDetail (CollectionDetail detail)
    {
        foreach (DetailsByNum detailByNum in details)
        {
            if (detailByNum.GetDetail () == detail)
            {
                return true;
            }
        }
        return false;
    }
    
    public List<DetailsByNum> GetDetailsByNum ()
    {
        return details;
    }
    
    public DetailsByNum GetDetailByNumByDetail (CollectionDetail detail)
    {
        foreach (DetailsByNum detailsByNum in details)
        {
            if (detail.Equals (detailsByNum.GetDetail () ))
            {
                return detailsByNum;
            }
        }
        return null;
    }
    
    public int GetNeededNumByDetail (CollectionDetail detail)
    {
        DetailsByNum detailByNum = GetDetailByNumByDetail (detail);
        
        if (detailByNum != null)
            return detailByNum.GetNeededNum ();
        
        // -1 signals that the detail is not part of this collection.
        return -1;
    }
    
    public int GetReachedNumByDetail (CollectionDetail detail)
    {
        DetailsByNum detailByNum = GetDetailByNumByDetail (detail);
        
        if (detailByNum != null)
        {
            return detailByNum.GetReachedNum ();
        }
        
        return -1;
    }
    
    public int GetSpawnChance ()
    {
        return spawnChance;
    }
    
    public CollectionDetail GetRandomDetail ()
    {
        // Weights come from each detail's own spawn chance, listed in the same order as details,
        // so the index maps straight back.
        int index = Service.GetRandomIndexFromWeightList (GetDetailSpawnChances ());
        
        Debug.Log ("index : " + index);
        
        return details[index].GetDetail ();
    }
    
    private List<int> GetDetailSpawnChances ()
    {
        List<int> detailSpawnChances = new List<int>();
        
        foreach (DetailsByNum detailByNum in details) 
        {
            detailSpawnChances.Add (detailByNum.GetDetail ().GetSpawnChance ());
        }
        
        return detailSpawnChances;
    }
    
    public void AddReachedDetail (CollectionDetail detail, int num)
    {
        DetailsByNum detailByNum = GetDetailByNumByDetail (detail);
        
        // A detail outside this collection is ignored, and no event fires.
        if (detailByNum != null)
        {
            detailByNum.AddReachedNum (num);
            
            if (DetailAdded != null)
            {
                DetailAdded (this, EventArgs.Empty);
            }
            
            // Fires on every add while at least one full set exists, not only the first time.
            if (CompleteColletions () > 0 && collectionComplete != null)
            {
                collectionComplete (this);
            }
        }
    }
    
    public void AddReachedDetail (CollectionDetail detail)
    {
        AddReachedDetail (detail, 1);
    }
    
    public int CompleteColletions ()
    {
        // The number of full sets is the smallest reached / needed ratio across details, using
        // integer division. Needed 2 and 3 with reached 5 and 3 give 2 and 1, so the result is 1.
        // This needs at least one detail and needed counts above zero.
        int reachedNum = details[0].GetReachedNum () / details[0].GetNeededNum ();
        
        for (int i = 1; i < details.Count; i++)
        {
            int currentReachedNum = details[i].GetReachedNum () / details[i].GetNeededNum ();
            
            if (reachedNum > currentReachedNum)
            {
                reachedNum = currentReachedNum;
            }
        }
        
        return reachedNum;
    }
    
    //Bonus getters
    public BonusType GetBonusType ()
    {
        return bonus.GetBonusType ();
    }
    
    public string GetBonusInfo ()
    {
        return bonus.GetInfo ();
    }
    
    public string GetFullBonus ()
    {
        return bonus.GetFullParam ();
    }
    
    public string GetBonusLevel ()
    {
        return bonus.GetLevel ();
    }
    
    public int GetBonusLimit ()
    {
        return bonus.GetLimit ();
    }
    
    public int GetBonusCoins ()
    {
        return bonus.GetCoins ();
    }
    
    public bool CanBuyCollection ()
    {
        return CompleteColletions () > 0;
    }
    
    public int GetLevel ()
    {
        return BonusManager.Instance.GetBonusLevelByType (bonus.GetBonusType ());
    }
    
    public bool IsBonusBuy ()
    {
        // True while the bonus level is below its limit.
        return BonusManager.Instance.GetBonusLevelByType (bonus.GetBonusType ()) < bonus.GetLimit ();
    }
    
    public void BuyCollection ()
    {
        Debug.Log ("Buy " + title + " collection");
        
        foreach (DetailsByNum detailByNum in details)
        {
            // Spends one set by subtracting each needed count from its reached count; this method
            // does not test CanBuyCollection itself.
            detailByNum.RemReachedNum (detailByNum.GetNeededNum ());
        }
        
        if (IsBonusBuy ())
        {
            // Below the limit the bonus gains a level and is used once; at the limit, the bonus
            // coins are granted instead.
            BonusManager.Instance.AddBonus (bonus.GetBonusType ());
            BonusManager.Instance.UseBonusOnce (bonus.GetBonusType ());
        }
        else
        {
            ProfileManager.Instance.AddAndSaveCoins (bonus.GetCoins (), false);
        }
        
        ProfileManager.Instance.SaveDetails ();
        ProfileManager.Instance.SaveBonus ();
        
        QuestsManager.LogAction (QuestActionType.Collection, new object[] { id });
    }
}
