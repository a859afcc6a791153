/*
 * Animation event receiver for creep birth and death. TimeToBornCreep adds a creep prefab in the
 * cell 0.67 units ahead on Z. TimeToDieCreep hands over to the destroyer, which SetDestroyer must
 * have set first.
 */
using UnityEngine;

public class StartCreepAnimationController : MonoBehaviour 
{
	private CreepDestroy destroyer;
	
	public void TimeToBornCreep()
	{
		Debug.Log("Time to born creep");
		Pair pos = new Pair(gameObject.transform.position + new Vector3(0,0,0.67f));
		Grid.instance[pos].AddCreepPrefab();
	}
	
	public void TimeToDieCreep()
	{
		Debug.Log("Time to die creep");
		destroyer.DeleteAfterFX();
	}

	public void SetDestroyer(CreepDestroy destroyer)
	{
		Debug.Log("Set destroyer");
		this.destroyer = destroyer;
	}
}
