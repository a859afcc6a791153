// Stands in for NGUI's UIDraggablePanel: scrolls the clipped panel on its GameObject over the grid under it.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public enum ShowCondition { Always, OnlyIfNeeded, Never }

	public Vector3 scale = new Vector3(1f, 1f, 0f);
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;

	bool placed;
	float startY;
	float clipCentre;

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	// Moves the content so that y (0 start, 1 end) of its overflow is scrolled past; the clip stays in place.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 pos = transform.localPosition;
		if (!placed)
		{
			placed = true;
			startY = pos.y;
			clipCentre = pos.y + panel.clipRange.y;
		}
		if (scale.y == 0f) return;
		UIGrid grid = GetComponentInChildren<UIGrid>();
		float content = grid != null ? grid.ActiveCount() * grid.cellHeight : 0f;
		float amount = y > 0f ? Mathf.Min(y, 1f) : 0f;
		pos.y = startY + amount * Mathf.Max(0f, content - panel.clipRange.w);
		transform.localPosition = pos;
		Vector4 clip = panel.clipRange;
		clip.y = clipCentre - pos.y;
		panel.clipRange = clip;
	}
}
