// Stands in for NGUI's UIGrid: lays its active children out in a column, cellHeight apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.active) continue;
			Vector3 pos = child.localPosition;
			pos.y = -cellHeight * index++;
			child.localPosition = pos;
		}
	}

	internal int ActiveCount()
	{
		int count = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.active) count++;
		}
		return count;
	}
}
