using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PanelControl : MonoBehaviour 
{
	[SerializeField]
	private GameObject target;
	
	[SerializeField]
	private List<UINGUIPanel> myPanels;

	private void Awake()
	{
		DeactivatePanels();
	}

	private void Update()
	{
		if (!Application.isPlaying && target != null)
		{
			myPanels.Clear();

			RecursivelyVisit(target.transform);
			target = null;
		}
	}
	
	private void RecursivelyVisit(Transform node)
	{
		UINGUIPanel panel = node.GetComponent<UINGUIPanel>();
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
		foreach (UINGUIPanel panel in myPanels)
		{
			panel.enabled = true;
		}
	}

	public void DeactivatePanels()
	{
		foreach (UINGUIPanel panel in myPanels)
		{
			panel.enabled = false;
		}
	}
}
