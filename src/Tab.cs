using System.Collections.Generic;
using UnityEngine;

// A page of the TabbedWindow, found by its object name; only the active tab shows its children.
// Showing turns on only the children that hiding turned off, so what the tab's content hid stays hidden.
public class Tab : MonoBehaviour
{
	public bool isTabActive { get; private set; }

	private List<GameObject> hiddenByTab = new List<GameObject>();

	public virtual void SetActivated(bool flag)
	{
		isTabActive = flag;

		if (flag)
		{
			foreach (GameObject child in hiddenByTab)
			{
				child.active = true;
			}
			hiddenByTab.Clear();
			return;
		}
		foreach (Transform child in transform)
		{
			if (child.gameObject.active)
			{
				hiddenByTab.Add(child.gameObject);
				child.gameObject.active = false;
			}
		}
	}
}
