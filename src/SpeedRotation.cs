/*
 * Spins the object endlessly with a looping, linear iTween RotateAdd of amount degrees at the
 * given speed. hack makes it spin around Z instead of Y.
 */
using UnityEngine;

//свободное вращение с заданной скоростью

public class SpeedRotation : MonoBehaviour {
	
	public float	amount;
	public float	speed;
	public bool 	hack;
	
	// Use this for initialization
	void Start () {
		// Only the axis differs between the two branches.
		if (hack) {
			iTween.RotateAdd( gameObject, iTween.Hash( "amount", Vector3.forward*amount, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
		}
			else
			iTween.RotateAdd( gameObject, iTween.Hash( "amount", Vector3.up*amount, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
