/*
 * GameObject extension methods for NGUI fades. SetVisible sends visibility changes to a
 * TweenExtensions component, which it finds through MyTweenExtensionsReference and creates
 * together with that reference on first use. ResetVisibleState makes the owning TweenExtensions
 * forget this object's saved state. IsVisible reads widget alpha, and SetColor tweens colors
 * directly.
 */
using UnityEngine;

public static class StaticTweenExtensions
{
	public static void ResetVisibleState(this GameObject self)
	{
		var currentReference = self.GetComponent<MyTweenExtensionsReference>();
		if ((currentReference != null) && (currentReference.myTE != null))
		{
			currentReference.myTE.ResetState(self);
		}
	}
	
	public static bool IsVisible(this GameObject self)
	{
		UIWidget widget = self.GetComponent<UIWidget>();
		if(widget != null)
		{
			// Any alpha above zero counts as visible, including a widget part way through a fade.
			// An object without a UIWidget reports false.
			return widget.color.a > 0f;
		}
		
		return false;
	}
	
	public static void SetColor(this GameObject self, Color toColor, float duration = -1f, bool recursive = true)
	{
		// An inactive or widget-less object gets no tween, but with recursive set its children are
		// still visited.
		if((self.active) && (self.GetComponent<UIWidget>() != null))
		{
			TweenColor.Begin(self, duration, toColor).method = UITweener.Method.EaseIn;
		}
		
		if(recursive)
		{
			foreach(Transform trans in self.transform)
			{
				SetColor(trans.gameObject, toColor, duration, recursive);
			}
		}
	}
	
	public static void SetVisible(this GameObject self, bool showFlag, float duration = -1f, bool recursive = true)
	{
		
		var currentReference = self.GetComponent<MyTweenExtensionsReference>();
		if (currentReference == null) 
		{
			currentReference = self.AddComponent<MyTweenExtensionsReference>();
			currentReference.myTE = self.AddComponent<TweenExtensions>();
		}
		
		TweenExtensions currentTE = currentReference.myTE;
		
		// The recursive variants act on the hierarchy under the TweenExtensions' own transform,
		// which here is self.
		if(showFlag)
		{
			if(recursive)
			{
				currentTE.ShowRecursively(duration);
			}
			else
			{
				currentTE.Show(self, duration);
			}
		}
		else
		{
			if(recursive)
			{
				currentTE.HideRecursively(duration);
			}
			else
			{
				currentTE.Hide(self, duration);		
			}
		}
	}
}
