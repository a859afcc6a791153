/*
 * Shows the generation ladder window. Generations up to the profile's highest unlocked one are
 * drawn normally and the rest hidden. The HUD fades only when the window first opens; later Show
 * calls just redraw the entries. Unlock records a higher generation, then reopens and redraws the
 * ladder.
 */
using UnityEngine;

public class HUDHierarchy : SingletonMonoBehaviour<HUDHierarchy>
{
	// both indexed by generation
	public string[] spriteNames;
	public HUDHierarchyElement[] elements;
	public GameObject window;
	[HideInInspector]
	public bool isShowing;

	public void Show()
	{
		if (!isShowing)
		{
			window.SetActiveRecursively(true);
			isShowing = true;
			GameGUIOrientationControl.Instance.HideHUDToAlpha();
		}
		int maxUnlocked = ProfileManager.Instance.GetMaxGradeUnlockedElement();
		for (int generation = 0; generation < elements.Length; generation++)
		{
			if (generation <= maxUnlocked)
			{
				elements[generation].Show(generation);
			}
			else
			{
				elements[generation].ShowHidden(generation);
			}
		}
	}

	// opens the ladder with the newly reached generation highlighted
	public void Unlock(int generation)
	{
		// Example: with generation 2 unlocked, Unlock(2) does nothing, while Unlock(3) saves 3,
		// redraws the ladder and highlights entry 3. Generations beyond the elements array are
		// ignored.
		if (generation <= ProfileManager.Instance.GetMaxGradeUnlockedElement() || generation >= elements.Length)
		{
			return;
		}
		ProfileManager.Instance.SetMaxGradeUnlockedElement(generation);
		Show();
		elements[generation].Highlight(generation);
	}

	public void Hide()
	{
		window.SetActiveRecursively(false);
		isShowing = false;
		GameGUIOrientationControl.Instance.ShowHUDFromAlpha();
	}
}
