/*
 * Holds the models an ability effect swaps between and finishes the swap. currentElement holds the
 * outgoing model and nextElement holds the replacement. In FinishAnimation the old model is
 * returned through PoolObject and the new one moves onto the head. A chest head is also written
 * into the stored cell. Input is then re-enabled and matches are processed again.
 */
using UnityEngine;

public class GravityFXControl : MonoBehaviour {

	public Transform currentElement;
	public Transform nextElement;
	public Transform headElement;
	public Pair cell;

	public void SetCurrentElementChild(GameObject obj){
		obj.transform.parent = currentElement;
	}

	public void SetNextElementChild(GameObject obj){
		obj.transform.parent = nextElement;
	}

	public void SetHeadElement(GameObject obj){
		headElement = obj.transform;
	}

	void FinishAnimation(){
		currentElement.GetChild (0).gameObject.GetComponent<PoolObject> ().DestroySelf ();
		GameObject nextModel = nextElement.GetChild (0).gameObject;
		nextModel.transform.parent = null;
		nextModel.transform.parent = headElement;
		// cell is set only when the head is a chest, so it is read only in that branch.
		if (headElement.GetComponent<BottleElement> () != null) {
				headElement.GetComponent<BottleElement> ().renderedObject = nextModel;
		} else {
			nextModel.transform.parent = headElement;
			headElement.GetComponent<Chest>().renderedObject = nextModel;
			Grid.instance[cell].element = headElement.GetComponent<BasicElement>();
		}
		TouchProcessor.inputEnabled = true;
		Service.ProcessMatches (Grid.instance.getGenerationMatrix (), ProcessMatchesType.ABILITY);
		Destroy (this.gameObject, 1f);
		}
}
