/*
 * Singleton whose isShowing reports whether its panel GameObject is active.
 */
using UnityEngine;

public class HUDCollectionControl : SingletonMonoBehaviour<HUDCollectionControl>
{
	public GameObject panel;

	public bool isShowing
	{
		get { return panel.active; }
	}
}
