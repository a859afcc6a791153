/*
 * Tracks progress through an ordered list of meta collections, one of which is current. Each
 * AddDetail adds one to the current collection, and when its count equals its total the next
 * collection becomes current. The last collection stays current. A stats reset zeroes every
 * collection and returns to the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MetaCollectionManager : SingletonMonoBehaviour<MetaCollectionManager>
{
    [SerializeField]
    private List<MetaCollection> metaCollections;
    
    private int currentMetaCollectionNum = 0;
    
    protected override void Awake ()
    {
        base.Awake ();
        ProfileManager.Instance.StatsIsReset += OnStatsReset;
    }
    
    private void OnDestroy ()
    {
        ProfileManager.Instance.StatsIsReset -= OnStatsReset;
    }
    
    private void OnStatsReset (object sender, System.EventArgs e)
    {
        foreach (MetaCollection collection in metaCollections)
            collection.SetReachedDetailNum (0);
        currentMetaCollectionNum = 0;
    }
    
    private void Start ()
    {
        ProfileManager.Instance.LoadMetaCollection ();
        // After saved progress loads, skips collections that are already full, stopping at the
        // last one.
        while (currentMetaCollectionNum + 1 < metaCollections.Count && GetCurrentMetaCollection ().GetReachedDetailNum () >= GetCurrentMetaCollection ().GetDetailNum ())
            currentMetaCollectionNum++;
    }
    
    public List<MetaCollection> GetMetaCollections ()
    {
        return metaCollections;
    }
    
    public MetaCollection GetCurrentMetaCollection ()
    {
        return metaCollections[currentMetaCollectionNum];
    }
    
    public void CompleteMetaCollection ()
    {
        Debug.Log ("Complete Meta Collection");
        if (currentMetaCollectionNum + 1 < metaCollections.Count)
        {
            currentMetaCollectionNum++;
        }
    }
    
    public void AddDetail ()
    {
        MetaCollection metaCollection = metaCollections[currentMetaCollectionNum];
        metaCollection.SetReachedDetailNum (metaCollection.GetReachedDetailNum () + 1);
        
        // The test is equality, not at-least, so only the call that reaches the total exactly
        // moves to the next collection.
        if (metaCollection.GetReachedDetailNum () == metaCollection.GetDetailNum ())
        {
            CompleteMetaCollection ();
        }
    }
}
