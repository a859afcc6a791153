// Stands in for NGUI's UIAnchor: keeps its transform pinned to a screen edge or corner.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;

	/// <summary>
	/// Unlike NGUI, which works through a UI camera, this stub sets local x and y from the UIRoot
	/// height and screen aspect.
	/// </summary>
	void Update()
	{
		float halfHeight = Screen.height / 2f;
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UIRoot root = t.GetComponent<UIRoot>();
			if (root != null)
			{
				if (root.manualHeight > 0) halfHeight = root.manualHeight / 2f;
				break;
			}
		}
		float halfWidth = halfHeight * Screen.width / Screen.height;
		string where = side.ToString();
		Vector3 pos = transform.localPosition;
		pos.x = where.EndsWith("Left") ? -halfWidth : where.EndsWith("Right") ? halfWidth : 0f;
		pos.y = where.StartsWith("Top") ? halfHeight : where.StartsWith("Bottom") ? -halfHeight : 0f;
		transform.localPosition = pos;
	}
}
