// Stands in for NGUI's UIWidget: the base of the drawn widgets, holding colour and pivot.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	public Transform cachedTransform { get { return transform; } }

	// Drawn: enabled, active, not transparent and its nearest panel enabled.
	public bool isVisible
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy || color.a <= 0f) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel panel = t.GetComponent<UIPanel>();
				if (panel != null) return panel.enabled;
			}
			return true;
		}
	}
}
