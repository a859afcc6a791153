/*
 * Animation hook that buys the linked collection through myCollection.Buy when called.
 */
using UnityEngine;

public class TradeCollectionFX : MonoBehaviour 
{
	public SimpleCollectionController myCollection;
	
	public void TradeCollection()
	{
		myCollection.Buy();
	}
}
