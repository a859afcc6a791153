/*
 * Select plays a sound, registers the element with ElementControl, spawns a selection effect above
 * it and draws the deny planes. Deselect plays the effect's end clip, destroys the effect when
 * that clip finishes and hides the planes. The selectFX field links the two calls, so Deselect
 * does nothing if Select never ran.
 */
using UnityEngine;

public class SimpleBottleSelect : ISelect 
{
	private GameObject selectFX;

	public void Select (BasicElement element)
	{	
		AudioController.Play("SelectFigure");
		ElementControl.instance.Select (element);
		
		selectFX = GameObject.Instantiate(FXContainer.instance.SelectFX,element.Position + Vector3.up * Service.CellVerticalShift, Quaternion.identity) as GameObject;
		
		selectFX.animation.Play("Select_Start_A");
		
		Grid.instance.DrawDenyPlanes();
		if (TutorialControl.isTutorial) 
		{
			// During the basic and creep tutorials, selecting calls the current tutorial's hook.
			if(TutorialControl.currentTutorial is BasicTutorial || TutorialControl.currentTutorial is CreepTutorial)
				TutorialControl.CallCurrentHook();
		}

	}


	public void Deselect (BasicElement element)
	{
		if (selectFX == null) return;
		
		iTween.Stop(element.gameObject);
		iTween.Stop(element.renderedObject);
	
		selectFX.animation.Play("Select_End_A");
		
		// The effect lives exactly as long as the Select_End_A clip.
		GameObject.Destroy(selectFX, selectFX.animation["Select_End_A"].length);
		
		Grid.instance.HideDenyPlanes();
	}


}
