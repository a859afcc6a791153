using UnityEngine;

// A page of the TabbedWindow, found by its object name; only the active tab shows its children.
public class Tab : MonoBehaviour
{
	public bool isTabActive { get; private set; }

	public virtual void SetActivated(bool flag)
	{
		isTabActive = flag;

		foreach (Transform child in transform)
		{
			child.gameObject.SetActiveRecursively(flag);
		}
	}
}
