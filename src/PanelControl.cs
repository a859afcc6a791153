/*
 * Keeps a list of UIPanel components so they can be switched on or off together. In the editor,
 * assigning target makes Update rebuild the list from that object's whole hierarchy. At runtime,
 * Awake disables every listed panel until ActivatePanels is called.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PanelControl : MonoBehaviour 
{
	[SerializeField]
	private GameObject target;
	
	[SerializeField]
	private List<UIPanel> myPanels;

	private void Awake()
	{
		DeactivatePanels();
	}

	private void Update()
	{
		// Runs only outside play mode, and once per assigned target, because target is cleared
		// after the scan.
		if (!Application.isPlaying && target != null)
		{
			myPanels.Clear();

			RecursivelyVisit(target.transform);
			target = null;
		}
	}
	
	private void RecursivelyVisit(Transform node)
	{
		UIPanel panel = node.GetComponent<UIPanel>();
		if (panel != null && !myPanels.Contains(panel))
		{
			myPanels.Add(panel);
		}

		foreach (Transform child in node)
		{
			RecursivelyVisit(child);
		}
	}

	public void ActivatePanels()
	{
		foreach (UIPanel panel in myPanels)
		{
			panel.enabled = true;
		}
	}

	public void DeactivatePanels()
	{
		foreach (UIPanel panel in myPanels)
		{
			panel.enabled = false;
		}
	}
}
