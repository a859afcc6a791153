/*
 * Creates NGUI tooltips: confirm dialogs, simple balloons and image tooltips. Each is made by
 * configuring the shared prefab, instantiating a copy and placing it at the origin of
 * nguiTooltipsPanel with unit scale. Confirm buttons send their method names to messagesTarget and
 * destroy the dialog on click. Image tooltips can first send the pause message to messagesTarget.
 * Balloons are found by the "Baloon" tag, so new ones can replace open ones without repeating the
 * same text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TooltipsWrapper : SingletonMonoBehaviour<TooltipsWrapper>{
	
	public GameObject messagesTarget;
	
	public string pauseMethodName;
	public string unpauseMethodName;
	
	public UIConfirmDialog confirmTooltipPrefab;
	public UISimpleBaloon simpleTooltipPrefab;
	public UIImageTooltip imageTooltipPrefab;
	
	public UIPanel nguiTooltipsPanel;
	
	public void ConfirmTooltip(string tipText, string leftButtonMethodName, string rightButtonMethodName, int maxTextWidth){
		CloseActiveBaloons();
		// The text is applied to the prefab itself before copying, so the instance inherits it and
		// the prefab keeps the last text used.
		confirmTooltipPrefab.InitWithText(tipText, maxTextWidth);		
		
		UIConfirmDialog tip = Instantiate(confirmTooltipPrefab) as UIConfirmDialog;
		tip.transform.parent = nguiTooltipsPanel.transform;
		tip.transform.localScale = Vector3.one;
		tip.transform.localPosition = Vector3.zero;
		
		// The right method name goes to the yes button and the left one to the no button. The
		// shortcut methods below pass null for the left one.
		tip.yesButton.functionName = rightButtonMethodName;
		tip.noButton.functionName = leftButtonMethodName;
		
		tip.yesButton.target = messagesTarget;
		tip.noButton.target = messagesTarget;
		
		// CloseWindow receives the clicked button and destroys its parent, so the buttons must be
		// direct children of the dialog root.
		UIEventListener.Get(tip.yesButton.gameObject).onClick += CloseWindow;	
		UIEventListener.Get(tip.noButton.gameObject).onClick += CloseWindow;	
	}
	
	public void SimpleBaloon(string tipText, int maxTextWidth){
		simpleTooltipPrefab.InitWithText(tipText, maxTextWidth);
		
		UISimpleBaloon tip = Instantiate(simpleTooltipPrefab) as UISimpleBaloon;
		
		tip.transform.parent = nguiTooltipsPanel.transform;
		tip.transform.localScale = Vector3.one;
		tip.transform.localPosition = Vector3.zero;
	}
	
	
	public void ImageTooltip(string textKey, string imageKey, bool needPause = true, int maxWidth = 700){
		if(needPause){
			// The pause message is sent before the tooltip exists, and needPause is copied to the
			// instance as well as being passed to the prefab setup.
			messagesTarget.SendMessage(pauseMethodName);			
		}
		imageTooltipPrefab.InitWithTextAndImage(textKey,imageKey, maxWidth, needPause);
		
		UIImageTooltip tip = Instantiate(imageTooltipPrefab) as UIImageTooltip;
		tip.needPause = needPause;
		tip.transform.parent = nguiTooltipsPanel.transform;
		tip.transform.localScale = Vector3.one;
		tip.transform.localPosition = Vector3.zero;
		
	}
	
	
	/// <summary>
	/// Only "TEMP" is recognised, and it does nothing; any other name logs a warning.
	/// </summary>
	public void CreateTooltip(string tooltipName){
		switch (tooltipName)
		{
		case "TEMP":
			break;
		default:
			Debug.LogWarning("There are no tooltip with this name(" + tooltipName + ").");
			break;
		}
	}	
	
	public void DestroyOtherAndCreateTooltip(string tooltipText){
		// Every open balloon that is not already closing gets closed. A new balloon is created
		// only if none shows the same localized text. With two balloons open, one matching, both
		// close and sameCount is 1, so no new balloon appears and a repeat call toggles the
		// message off.
		GameObject[] baloons = GameObject.FindGameObjectsWithTag("Baloon");
		int sameCount = 0;
		if(baloons.Length == 0){
			SimpleBaloon(LocalizationManager.GetText(tooltipText), 700);
		}else{
			for(int i = 0; i < baloons.Length; i++){
				// Every object tagged "Baloon" must carry a UISimpleBaloon, or the text check
				// dereferences null.
				UISimpleBaloon baloon = baloons[i].GetComponent<UISimpleBaloon>();
				if(baloon.textLabel.text.Equals(LocalizationManager.GetText(tooltipText))){
					sameCount++;
				}
				// Balloons already closing are skipped so Close is not called on them twice.
				if(!baloon.IsClosing){
					baloon.Close();
				}
			}
			if(sameCount == 0){
				SimpleBaloon(LocalizationManager.GetText(tooltipText), 700);
			}
		}
	}
	
	public void CloseActiveBaloons(){
		GameObject[] baloons = GameObject.FindGameObjectsWithTag("Baloon");
		for(int i = 0; i < baloons.Length; i++){
			UISimpleBaloon baloon = baloons[i].GetComponent<UISimpleBaloon>();
			if(!baloon.IsClosing){
				baloon.Close();
			}
		}
	}
	
	private void CloseWindow(GameObject go){
		AudioController.Play("ButtonClick");
		Destroy(go.transform.parent.gameObject);
	}
	
	public void LockedFreeplayTooltip(){
		AudioController.Play("ErrorClick");
		// The argument is a localization key, passed as a string and resolved inside
		// DestroyOtherAndCreateTooltip.
		DestroyOtherAndCreateTooltip("66");
	}
	
	public void LockedCastleTooltip(){
		AudioController.Play("ErrorClick");
		DestroyOtherAndCreateTooltip("65");
	}
	
	public void ResetProfile(){
		AudioController.Play("ButtonClick");
		// On confirm, "ResetProfile" is sent as a message to messagesTarget; the dialog closes
		// either way.
		ConfirmTooltip(LocalizationManager.GetText(13), null, "ResetProfile", 650);
	}
	
	public void FaceBookPost(){
		AudioController.Play("ButtonClick");
		ConfirmTooltip(LocalizationManager.GetText(12), null, "PostAboutThisGame", 550);
	}
	
	public void Buy(){
		AudioController.Play("ButtonClick");		
		ConfirmTooltip(LocalizationManager.GetText(63), null, "PayModeBtn", 400);
	}
	
	public void ShowDescriptionTooltip(){
		StartCoroutine(CheckModeAndViewTooltip());
	}
	
	IEnumerator CheckModeAndViewTooltip(){
	  yield return new WaitForSeconds(0.15f);
		yield return null;
	}
}
