/*
 * Fades NGUI widgets in a hierarchy in and out and turns their BoxColliders on or off to match.
 * Before the first change, each widget's target alpha is recorded so Show can restore it later.
 * MyTweenExtensionsReference records which TweenExtensions owns an object, and when a different
 * one touches it, the saved alpha moves across. ResetState makes the component forget an object,
 * so the next call records its alpha again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TweenExtensions : MonoBehaviour
{
	/// <summary>
	/// Holds the alpha that Show restores for each widget object, recorded once, at the first Show
	/// or Hide.
	/// </summary>
	protected Dictionary<GameObject, float> alpfaValues =  new Dictionary<GameObject, float>();
	protected List<GameObject> gameOblects = new List<GameObject>();
	
	protected delegate void FloatDelegate(GameObject go, float duration);
	
	public void ShowRecursively(float duration)
	{
		RecursivelyVisit(transform, duration, new FloatDelegate(Show));
	}
	
	public void HideRecursively(float duration)
	{
		RecursivelyVisit(transform, duration, new FloatDelegate(Hide));
	}
	
	public void Show(GameObject go, float duration)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		if(widget != null)
		{
			if(!alpfaValues.ContainsKey(go))
			{
				SaveCurrAlpfaValue(go);
			}
			
			// Show keeps the widget's current RGB and restores only the saved alpha.
			Color endColor = new Color(widget.color.r, widget.color.g, widget.color.b, alpfaValues[go]);
			
			// An inactive object gets the final color set directly instead of a tween.
			if(go.active)
			{
				TweenColor.Begin(go, duration, endColor).method = UITweener.Method.EaseIn;
			}
			else
			{
				widget.color = endColor;
			}
		}
		else
		{
			if(!gameOblects.Contains(go))
			{
				SaveGameObject(go);
			}
		}
		
		BoxCollider collider = go.GetComponent<BoxCollider>();
		if(collider != null)
		{
			collider.enabled = true;
		}
	}
	
	public void Hide(GameObject go, float duration)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		if(widget != null)
		{
			if(!alpfaValues.ContainsKey(go))
			{
				SaveCurrAlpfaValue(go);
			}
			
			Color endColor = new Color(widget.color.r, widget.color.g, widget.color.b, 0f);
			
			if(go.active)
			{
				TweenColor.Begin(go, duration, endColor).method = UITweener.Method.EaseIn;
			}
			else
			{
				widget.color = endColor;
			}
		}
		else
		{
			if(!gameOblects.Contains(go))
			{
				SaveGameObject(go);
			}
		}
		
		BoxCollider collider = go.GetComponent<BoxCollider>();
		if(collider != null)
		{
			collider.enabled = false;
		}
	}
	
	public void ResetState(GameObject go)
	{
		alpfaValues.Remove(go);
		gameOblects.Remove(go);
	}
	
	protected void SaveCurrAlpfaValue(GameObject go)
	{
		if(!CheckForAnyTweenEx(go))
		{
			TweenColor color = go.GetComponent<TweenColor>();
			// If a color tween is enabled, its target alpha is saved rather than the current one.
			// For example, a widget at 0.4 fading to 1 saves 1.
			alpfaValues.Add(go, ((color != null) && (color.enabled)) ? color.to.a : go.GetComponent<UIWidget>().color.a);
		}
	}
	
	protected void SaveGameObject(GameObject go)
	{
		gameOblects.Add(go);		
	}
	
	protected bool CheckForAnyTweenEx(GameObject go)
	{
		var currentReference = go.GetComponent<MyTweenExtensionsReference>();
		if(currentReference == null)
		{
			currentReference = go.AddComponent<MyTweenExtensionsReference>();
		}
		
		TweenExtensions lastTE = currentReference.myTE;
		// Claims the object for this component before checking the previous owner.
		currentReference.myTE = this;
		
		if((lastTE != null) && (lastTE != this))
		{
			if(lastTE.alpfaValues.ContainsKey(go))
			{
				// Moves the saved alpha over and returns true, so SaveCurrAlpfaValue skips its own
				// Add, which would throw on a duplicate key.
				alpfaValues.Add(go, lastTE.alpfaValues[go]);
				lastTE.ResetState(go);
				
				return true;
			}
		}

		return false;
	}
	
	protected void RecursivelyVisit(Transform node, float duration, FloatDelegate toDo)
	{
		// Pre-order visit: the node itself, including the root, is handled before its children.
		toDo(node.gameObject, duration);

		foreach (Transform child in node)
		{
			RecursivelyVisit(child, duration, toDo);
		}
	}
}
