/*
 * Implements an ability that merges every bottle of the tapped bottle's generation into that
 * bottle. Use collects the matching bottles from the grid, clears their cells and flies each one
 * along a curved path to the tapped cell. launchFx then spawns an effect that swaps the head's
 * model for the next generation, or for a chest at the top grade. Touch input stays off from Use
 * until GravityFXControl.FinishAnimation turns it back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Gravity ability.
/// </summary>
public class GravityAbility : Ability
{
	public GravityAbility() : base(AbilityType.GRAVITY) {	}
	
	private void Awake()
	{
		instance = this;
	}

	#region implemented abstract members of Ability

	public override void Use (Pair p)
	{
		base.Use (p);

		// Using the ability outside the tutorial marks its tutorial as done.
		if(!TutorialControl.isTutorial && !TutorialControl.IsTutorialDone(typeof(GravityAbilityTutorial)))
		{
			TutorialControl.MarkAsDone(typeof(GravityAbilityTutorial));
		}

		AudioController.Play("StartAbilityFavorite");

		FlurryBinding.logEventWithParameters("Ability Used",
		                                     "Type", "Gravity", false);

		ElementControl.instance.ResetSelection();
		TouchProcessor.inputEnabled = false;
		// The generation is read from the tapped cell before anything changes, and it decides
		// which bottles are gathered.
		int generation = Grid.instance[p].element.Generation;
		((BottleElement)Grid.instance[p].element).SetUnFrozen(1.2f);
		List<Pair> list = getListOfElementsAffected (generation);
		// The scan also finds the tapped bottle itself, so its entry is dropped here and added
		// back as the +1 in the quest count.
		list.Remove (p);
		Pair head = p;
		QuestsManager.LogAction (QuestActionType.Match, generation, list.Count + 1);
		// Only the other bottles earn time, so with 4 gathered bottles the bonus is 4 *
		// timeBonusForBottle.
		Game.MainTimer.AddTime(timeBonusForBottle * list.Count);
		MoveByPaths(head, list, generation);
		
		launchFx (head);
	}


	#endregion

	public List<Pair> getListOfElementsAffected(int generation){
		List<Pair> newList = new List<Pair> ();
		for(int i = 0; i < Grid.instance.size; i++){
			for(int j = 0; j < Grid.instance.size; j++){
				// Only non-empty cells without a preview that hold a BottleElement of exactly this
				// generation qualify, and each one found is unfrozen as it is added.
				if ( !Grid.instance[i,j].isEmpty && !Grid.instance[i,j].hasPreview && Grid.instance [i, j].element.GetType () == typeof(BottleElement) && Grid.instance [i, j].element.Generation == generation) {
					((BottleElement)Grid.instance [i, j].element).SetUnFrozen(unFrozenElementTime);
					newList.Add (new Pair (Grid.instance [i, j].element.gameObject));
				}
				}
			}
		return newList;
	}

	public float unFrozenElementTime;

	void checkListElementQuantity(List<Pair> list){
		// Trims from the end until the count is within the cap for the current level.
		while (list.Count > maxNumberOfElementsInvolved [level]) {
						list.RemoveAt (list.Count - 1);
				}
	}

	public static GravityAbility instance;
	public GameObject fx;
	public int level;
	public int[] maxNumberOfElementsInvolved;
	public GravityFXControl fxControl;
	public float fxLength = 1.25f;

	/// <summary>
	/// Builds a four-point curve from a to b that bulges sideways in the XZ plane. For example,
	/// a=(0,0,0) and b=(2,0,0) give the points (1,0.15,1) and (1.7,0.105,0.7) between them.
	/// </summary>
	Vector3[] getPath(Vector3 a, Vector3 b){
		Vector3 direction = b - a;
		float magnitude = direction.magnitude * 0.5f;
		direction.Normalize ();
		
		Vector3 center = a + direction * magnitude;
		Vector3 rotated = new Vector3 (-direction.z, 0, direction.x);
		Vector3[] path =
			new Vector3[]{
				a,
				center + rotated * magnitude + Vector3.up * magnitude * 0.15f,
				center + (rotated + direction) * magnitude * 0.7f + Vector3.up * magnitude * 0.7f * 0.15f,
				b
			};
		// Only the two middle points are clamped so they stay within the distance from cell [3,3]
		// to the corner cell [0,0].
		Vector3 gravityCenter = Grid.instance [3, 3].transform.position;
		float maxDistance =(Grid.instance[0,0].transform.position - gravityCenter).magnitude; 
		for (int i = 1; i < 3; i++) {
			if((path[i] - gravityCenter).magnitude > maxDistance)
				path[i] = gravityCenter + (path[i] - gravityCenter).normalized * maxDistance;
		}
		return path;
	}

	void MoveByPaths(Pair head, List<Pair> list, int generation){
		ArrayList trails = new ArrayList();
		foreach (Pair p in list) {
						attachTrail (p, generation);
			moveElements (p, Grid.instance [head].element.renderedObject.transform.position, generation);
						// Each cell must still hold its element here, because the trail, tween,
						// delayed destroy and trail lookup all reach it through the grid. Clearing
						// the cell comes last.
						Destroy (Grid.instance [p].element.gameObject, fxLength);
			ElementTrail trail = Grid.instance[p].element.GetComponent<BottleElement>().renderedObject.GetComponentInChildren<ElementTrail>();
			trails.Add(trail);
						Grid.instance[p].element = null;
				}

		// Trail emission stops at 70% of the flight so the trails can fade before the elements
		// arrive.
		this.gameObject.InvokeWithDelay(fxLength * 0.7f, 
		                                delegate {
				foreach (ElementTrail t in trails)
				{
					t.emiter.emit = false;
				}
		});
	}

	private void attachTrail(Pair p, int generation){
		GameObject trailPrefab = Elements.GetTrail (generation);
				GameObject trail = Instantiate (trailPrefab,
										 Grid.instance[p].element.renderedObject.transform.position,
										 Quaternion.identity) as GameObject;
		trail.transform.parent = Grid.instance[p].element.renderedObject.transform;
		trail.transform.localPosition = Vector3.zero;
		// The trail's lifetime is the fx animation clip length, not fxLength.
		Destroy (trail, fx.animation.clip.length);
		}

	private void moveElements(Pair p, Vector3 gracityCenter, int generation){
		Vector3[] path = getPath (Grid.instance[p].element.renderedObject.transform.position,  gracityCenter);
		iTween.MoveTo (Grid.instance[p].element.renderedObject, 
					   iTween.Hash ("path", path, 
						            "time", fxLength,
		                            "easetype", iTween.EaseType.easeInOutExpo,
						            "looptype", iTween.LoopType.none));
		// Shrinking runs on a fixed 1 second, separate from the fxLength flight time.
		iTween.ScaleTo (Grid.instance[p].element.renderedObject,
					    iTween.Hash ("scale", Vector3.zero,
						             "time", 1f,
									 "easetype", iTween.EaseType.easeInCubic));
	}

  
	private void launchFx(Pair head){

		GameObject fxObject = (GameObject)Instantiate (fx, Grid.instance[head].element.transform.position + new Vector3(0,0.1f,0), Quaternion.identity);
		fxControl = fxObject.GetComponent<GravityFXControl> ();

		// The head's current model is taken off the element and handed to the effect, which
		// disposes of it when the animation finishes.
		GameObject childCurrent = Grid.instance[head.x, head.y].element.renderedObject;
		Grid.instance[head.x, head.y].element.renderedObject = null;

		fxControl.SetCurrentElementChild (childCurrent);

		// At the grade just below MaxInstantiateGrade, the head bottle is replaced by a chest. The
		// cell is passed on so FinishAnimation can place the chest in the grid.
		if(Grid.instance[head].element.GetComponent<BottleElement>().Generation == Game.Instance.CurrentLevel.MaxInstantiateGrade - 1){
			Destroy(Grid.instance[head].element.gameObject);
			Chest newChest = ((GameObject)Instantiate(Grid.instance[head].elementPrefab[3], Grid.instance[head].transform.position, Quaternion.identity)).GetComponent<Chest>();
			newChest.CreateChest(Game.Instance.CurrentLevel.MaxInstantiateGrade - 1, ChestType.Default, false);
			fxControl.SetHeadElement(newChest.gameObject);
			fxControl.SetNextElementChild(newChest.renderedObject);
			fxControl.cell = new Pair(head.x , head.y);
		}
		else{ fxControl.SetHeadElement (Grid.instance [head].element.gameObject);
				// Otherwise the head keeps its element and moves up one generation, and the model
				// for that new generation becomes the effect's next child.
				Grid.instance[head].element.GetComponent<BottleElement>().Generation++;
				GameObject child = Elements.GetElement (Grid.instance[head].element.GetComponent<BottleElement>().Generation );
				child.transform.position = Grid.instance [head].element.transform.position;
				child.transform.localRotation = Quaternion.identity;
				child.transform.localScale = Vector3.one;
				fxControl.SetNextElementChild (child);
			}
		fxObject.animation.Play ("Gravitation");
	}
}
