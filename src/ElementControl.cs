using UnityEngine;

/// <summary>
/// Holds the one selected element. Select only records it (the element's ISelect calls it);
/// ResetSelection deselects it through its ISelect.
/// </summary>
public class ElementControl : MonoBehaviour
{
	public static ElementControl instance;

	public BasicElement selected;

	private void Awake()
	{
		instance = this;
	}

	public void Select(BasicElement element)
	{
		selected = element;
	}

	public bool isAnythingSelected()
	{
		return selected != null;
	}

	public void ResetSelection()
	{
		if (selected != null)
			selected.Deselect();
		selected = null;
	}
}
