/*
 * Looks up the Tab components under this object anew on each call; GetTab gives the first with the
 * name, or null.
 */
using UnityEngine;

public class TabsContainer : SingletonMonoBehaviour<TabsContainer>
{
	public Tab[] Tabs
	{
		get { return GetComponentsInChildren<Tab>(); }
	}

	public bool TabExists(string name)
	{
		return GetTab(name) != null;
	}

	public Tab GetTab(string name)
	{
		foreach (Tab tab in Tabs)
		{
			if (tab.name == name)
			{
				return tab;
			}
		}
		return null;
	}
}
