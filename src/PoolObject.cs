/*
 * Lets an object destroy its own GameObject through a method call.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
	public void DestroySelf()
	{
		Destroy(gameObject);
	}
}
