/*
 * Owns every simple collection and routes collected details to them. ReachedDetail offers a detail
 * to each collection; only collections that contain it count it. It then saves progress and adds
 * one to the current meta collection. The class also picks weighted random collections, looks
 * collections up by id or by detail, and tracks the glow effects shown on purchase so they can be
 * cleared together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleCollectionManager : SingletonMonoBehaviour<SimpleCollectionManager>
{
    [SerializeField]
	private List<SimpleCollection> simpleCollections;
    
    public GameObject glowOnBuyPrefab;
    
    ArrayList glowsList = new ArrayList();
    
    protected override void Awake ()
    {
        base.Awake ();
        ProfileManager.Instance.StatsIsReset += OnStatsReset;
    }
    
    private void OnDestroy ()
    {
        ProfileManager.Instance.StatsIsReset -= OnStatsReset;
    }
    
    /// <summary>
    /// A stats reset zeroes the reached count of every detail in every collection.
    /// </summary>
    private void OnStatsReset (object sender, System.EventArgs e)
    {
        foreach (SimpleCollection collection in simpleCollections)
            foreach (DetailsByNum detail in collection.GetDetailsByNum ())
                detail.SetReachedDetails (0);
    }
    
    public List<SimpleCollection> GetSimpleCollections ()
    {
        return simpleCollections;
    }
    
    public SimpleCollection GetCollectionById (string id)
    {
        foreach (SimpleCollection collection in simpleCollections)
        {
            if (collection.GetId () == id)
            {
                return collection;
            }
        }
        // null when no collection has this id.
        return null;
    }
    
    public SimpleCollection GetCollectionByDetail (CollectionDetail detail)
    {
        Debug.Log (detail.GetId ());
        foreach (SimpleCollection collection in simpleCollections)
        {
            if (collection.HasDetail (detail))
            {
                return collection;
            }
        }
        // A detail that belongs to no collection logs an error and gives null.
        Debug.LogError ("no such collection");
        return null;
    }
    
    public SimpleCollection GetRandomSimpleCollection ()
    {
        // Weighted by each collection's spawn chance, in list order.
        int index = Service.GetRandomIndexFromWeightList (GetSimpleCollectionSpawnChances ());
        
        return simpleCollections[index];
    }
    
    public bool SomeCollectionComplete ()
    {
        foreach (SimpleCollection simpleCollection in simpleCollections)
        {
            if (simpleCollection.CompleteColletions () > 0)
            {
                return true;
            }
        }
        return false;
    }
    
    private List<int> GetSimpleCollectionSpawnChances ()
    {
        List<int> simpleCollectionSpawnChances = new List<int>();
        
        foreach (SimpleCollection simpleCollection in simpleCollections) 
        {
            simpleCollectionSpawnChances.Add (simpleCollection.GetSpawnChance ());
        }
        
        return simpleCollectionSpawnChances;
    }
    
    public void ReachedDetail (CollectionDetail detail, int num = 1)
    {
        if (detail == null)
        {
            return;
        }
        
        AudioController.Play ("ChestCollection");
        
        Debug.Log ("Reached Detail : " + detail.GetTitle ());
        
        foreach (SimpleCollection simpleCollection in simpleCollections)
        {
            simpleCollection.AddReachedDetail (detail, num);
        }
        
        ProfileManager.Instance.SaveDetails ();
        // Meta progress rises by one per call, whatever num is.
        MetaCollectionManager.Instance.AddDetail ();
        ProfileManager.Instance.SaveMetaCollection ();
    }
    
    public void DestroyAllGlows ()
    {
        foreach (GameObject glow in glowsList)
        {
            // Glows that have already destroyed themselves compare equal to null and are skipped.
            if (glow != null)
                Destroy (glow);
        }
        glowsList.Clear ();
    }
    
    public void ShowGlow (Vector3 pos, Transform glowParent)
    {
        GameObject glow = (GameObject)Instantiate (glowOnBuyPrefab, pos, Quaternion.identity);
        glow.transform.parent = glowParent;
        // Scale is set after parenting, so the glow has unit scale relative to its new parent.
        glow.transform.localScale = Vector3.one;
        glow.GetComponentInChildren <AnimationCallbacker> ().PlayAndDestroy ();
        glowsList.Add (glow);
    }
}
