// Stands in for NGUI's UIScrollBar: 0 shows the start of the list on its GameObject, 1 its end.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	float mValue;

	public float scrollValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
			if (panel != null) panel.SetDragAmount(0f, mValue, false);
		}
	}
}
