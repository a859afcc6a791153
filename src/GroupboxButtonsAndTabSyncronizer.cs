/*
 * Lets only one side of a group box be clickable at a time. The box's checkbox elements lose their
 * colliders and this object's collider turns on when a group button fires. The reverse happens
 * when the tabbed window finishes moving.
 */
using UnityEngine;

public class GroupboxButtonsAndTabSyncronizer : MonoBehaviour {

	private NGLUIGroupBox groupBox;
    // Use this for initialization
    void Start() {
        groupBox = GetComponent<NGLUIGroupBox>();
		collider.enabled = false;
		
		TabbedWindow.Instance.WindowMoveEnd += OnMoveEnd;
		groupBox.ButtonTrigger += OnButtonTrigger;
	}

	void OnButtonTrigger(object sender, System.EventArgs e)
	{
		ElementSetEnabled(false);
	}

	void OnMoveEnd(object sender, System.EventArgs e)
	{
		ElementSetEnabled(true);
	}
	
	void ElementSetEnabled(bool flag)
	{
		foreach (NGLUICheckBoxElement element in groupBox.GroupElements) 
		{
			element.collider.enabled = flag;
		}
		
		// The own collider is always the opposite of the elements' colliders, so a tap lands on
		// exactly one of them.
		collider.enabled = !flag;
	}
	
	void OnDisable()
	{
		if (groupBox != null)
		{
			groupBox.ButtonTrigger -= OnButtonTrigger;
		}
	}
}
