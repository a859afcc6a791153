/*
 * Selection behaviour for elements that can't be selected: Select only spawns the NotSelectFX
 * effect above the element and destroys it after 0.8 seconds, and Deselect does nothing.
 */
using UnityEngine;

public class NotSelect : ISelect 
{

	public void Select (BasicElement element)
	{
		GameObject.Destroy(GameObject.Instantiate(FXContainer.instance.NotSelectFX,element.Position + Vector3.up * Service.CellVerticalShift, Quaternion.identity), .8f);
	}

	public void Deselect (BasicElement element)
	{
	}
}
