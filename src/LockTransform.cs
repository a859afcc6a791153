/*
 * In every LateUpdate, also in edit mode, the chosen Euler angles are overwritten with fixed
 * values and the others are kept. This holds the object's rotation on the locked axes whatever
 * else turns it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LockTransform : MonoBehaviour 
{
	public bool lockX = false;
	public bool lockY = false;
	public bool lockZ = false;
	public float x = 0f;
	public float y = 0f;
	public float z = 0f;
	
	private Vector3 rotVector = new Vector3();
	
	void LateUpdate () 
	{	
		rotVector.x = lockX ? x : transform.eulerAngles.x;
		rotVector.y = lockY ? y : transform.eulerAngles.y;
		rotVector.z = lockZ ? z : transform.eulerAngles.z;
		
		transform.eulerAngles = rotVector;
	}
}
