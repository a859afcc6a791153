/*
 * Begins at most one tutorial per scene: after the first frame and any running turn, the first
 * listed tutorial not yet done. Done marks persist in PlayerPrefs under "Tutorial_" plus the class
 * name, so renaming a tutorial class makes it run again. The static members work through the
 * instance set in Awake, which must exist before they are called.
 */
using UnityEngine;
using System;
using System.Collections;

public class TutorialControl : MonoBehaviour
{
	public static bool isTutorial;
	public static Tutorial currentTutorial;

	static TutorialControl instance;

	// the first one not done yet runs when the scene starts
	public Tutorial[] tutorials;
	public GameObject hand;
	public GameObject hand2D;
	public Vector3 handShift = Vector3.up;

	void Awake()
	{
		instance = this;
		isTutorial = false;
		currentTutorial = null;
	}

	void Start()
	{
		StartCoroutine(BeginFirst());
	}

	IEnumerator BeginFirst()
	{
		// once the board is filled
		do
		{
			yield return null;
		}
		while (Game.Instance.turnProccess);
		foreach (Tutorial tutorial in tutorials)
		{
			if (!IsTutorialDone(tutorial.GetType()))
			{
				isTutorial = true;
				currentTutorial = tutorial;
				tutorial.Begin();
				yield break;
			}
		}
	}

	public static void CallCurrentHook()
	{
		currentTutorial.Hook();
	}

	public static bool IsTutorialDone(Type tutorial)
	{
		// GetInt gives 0 for a missing key, so a tutorial never finished reads as not done.
		return PlayerPrefs.GetInt("Tutorial_" + tutorial.Name) == 1;
	}

	public static void MarkAsDone(Type tutorial)
	{
		PlayerPrefs.SetInt("Tutorial_" + tutorial.Name, 1);
	}

	public static void Finish(Tutorial tutorial)
	{
		MarkAsDone(tutorial.GetType());
		isTutorial = false;
		currentTutorial = null;
		instance.hand.SetActiveRecursively(false);
		instance.hand2D.SetActiveRecursively(false);
	}

	public static void ShowHand(Vector3 position)
	{
		instance.hand.transform.position = position + instance.handShift;
		instance.hand.SetActiveRecursively(true);
	}

	public static void HideHand()
	{
		instance.hand.SetActiveRecursively(false);
	}

	public static void ShowHand2D(Transform target)
	{
		instance.hand2D.transform.position = target.position;
		instance.hand2D.SetActiveRecursively(true);
	}
}
