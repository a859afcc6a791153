using System;
using System.Collections.Generic;
using UnityEngine;

// A radio group of the check boxes below it; a click on an unchecked one checks it alone and raises ButtonTrigger with it as sender.
public class NGLUIGroupBox : MonoBehaviour
{
	public event EventHandler ButtonTrigger;

	private NGLUICheckBoxElement[] elements;

	public IEnumerable<NGLUICheckBoxElement> GroupElements
	{
		get { return Elements; }
	}

	private NGLUICheckBoxElement[] Elements
	{
		get
		{
			if (elements == null)
			{
				elements = GetComponentsInChildren<NGLUICheckBoxElement>();
			}
			return elements;
		}
	}

	public int IndexOf(NGLUICheckBoxElement element)
	{
		return Array.IndexOf(Elements, element);
	}

	public void SetChecked(int index)
	{
		for (int i = 0; i < Elements.Length; i++)
		{
			Elements[i].isChecked = i == index;
		}
	}

	public void Check(NGLUICheckBoxElement element)
	{
		if (element.isChecked)
		{
			return;
		}

		SetChecked(IndexOf(element));

		if (ButtonTrigger != null)
		{
			ButtonTrigger(element, EventArgs.Empty);
		}
	}
}
