using UnityEngine;
using System.Collections.Generic;

public class MetaCollectionManager : SingletonMonoBehaviour<MetaCollectionManager>
{
    [SerializeField]
    private List<MetaCollection> metaCollections;
    
    private int currentMetaCollectionNum = 0;
    
    private void Start ()
    {
        ProfileManager.Instance.LoadMetaCollection ();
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
        
        if (metaCollection.GetReachedDetailNum () == metaCollection.GetDetailNum ())
        {
            CompleteMetaCollection ();
        }
    }
}
