/*
 * Picks a random detail from a randomly chosen simple collection.
 */
using UnityEngine;

public class CollectionDetailSpawner : SingletonMonoBehaviour<CollectionDetailSpawner>
{
	public CollectionDetail GetDetail()
	{
		return SimpleCollectionManager.Instance.GetRandomSimpleCollection().GetRandomDetail();
	}
}
