/*
 * A click walks up from the parent to the nearest NGLUIGroupBox and asks it to check this box.
 */
using UnityEngine;

public class NGLUICheckBoxElement : MonoBehaviour
{
	public bool isChecked;

	protected void OnClick()
	{
		Transform t = transform.parent;
		while (t.GetComponent<NGLUIGroupBox>() == null)
		{
			t = t.parent;
		}
		t.GetComponent<NGLUIGroupBox>().Check(this);
	}
}
