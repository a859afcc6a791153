/*
 * Single-method contract for objects that show an effect on request.
 */
using UnityEngine;

public interface IReachedFX {
	
	void ShowFX();

}
