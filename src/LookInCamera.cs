/*
 * Turns the object every LateUpdate to face the main camera, then applies fixed world-space turns
 * picked by forwardAxis; plusZ adds none.
 */
using UnityEngine;
//this script make the object don look in camera (by unit's y axis)

public class LookInCamera : MonoBehaviour {
	
	public		enum 		AdvancedAxis 	{ plusX, minusX, plusY, minusY, plusZ, minusZ }
	public 		AdvancedAxis 				forwardAxis = AdvancedAxis.plusZ;
	
	/// <summary>
	/// The turns apply in the order written, and order matters because rotations don't commute.
	/// </summary>
	Transform rotateToAdvancedAxis(AdvancedAxis ax, Transform tr)
	{
		switch (ax) {
		case AdvancedAxis.plusX:
			tr.Rotate(Vector3.up, 90f, Space.World);
			tr.Rotate(Vector3.right, 90f, Space.World);			
			break;
		case AdvancedAxis.minusX:
			tr.Rotate(Vector3.up, -90f, Space.World);
			break;
		case AdvancedAxis.plusY:
			tr.Rotate(Vector3.up, -90f, Space.World);
			tr.Rotate(Vector3.forward, -90f, Space.World);
			break;
		case AdvancedAxis.minusY:
			tr.Rotate(Vector3.right, -90f, Space.World);
			break;
		case AdvancedAxis.plusZ:
			break;
		case AdvancedAxis.minusZ:
			tr.Rotate(Vector3.up, -180f, Space.World);
			tr.Rotate(Vector3.forward, 90f, Space.World);
			break;
		}
		return tr;
	}
	
	void LateUpdate()
	{
		
		// self is the same Transform as this.transform, not a copy, so LookAt and the extra
		// turns act on the object directly and the final assignment just writes that rotation
		// back.
		Transform self = this.transform;
		self.LookAt(Camera.mainCamera.transform.position);
		
		transform.rotation = rotateToAdvancedAxis(forwardAxis, self).rotation;		
		
	}
	
	
}
