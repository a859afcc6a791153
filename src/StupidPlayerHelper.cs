/*
 * Watches for player idleness, and after timeForDummy seconds without a tap or finished match,
 * looks for a move that brings a third bottle of one generation to a pair. The hint is shown with
 * a hand and two glows, or performed at once with autoplay. Bottle positions are grouped by
 * generation, pairs in a group are classified by layout, and free cells that could complete each
 * pair are listed. Another bottle of that group that can reach one of those cells is then chosen.
 * The result is kept in hint as the mover, the target cell and the pair.
 */
using UnityEngine;
using System.Collections;

public class StupidPlayerHelper : MonoBehaviour
{
	public bool autoplay;
	/// <summary>
	/// Static, so it gates every instance; while false, any shown help is hidden and no new help
	/// starts.
	/// </summary>
	public static bool isActive = true;
    public GameObject HandPrefab;
    public GameObject GlowPrefab;
    GameObject glowFrom;
    GameObject glowTo;
	/// <summary>
	/// Positions of the current hint as [mover, target cell, pair cell, pair cell], or null when
	/// none was found.
	/// </summary>
	System.Collections.ArrayList hint;
	float lastActivityTime;
	bool helpWasShown;
    /// <summary>
    /// Seconds since the last tap, match end or hint, updated each LateUpdate.
    /// </summary>
    public float timeLeft;

    Vector3 cubeSize = new Vector3(1, 0.2f, 1);

    /// <summary>
    /// Idle seconds before a hint is searched for.
    /// </summary>
    public float timeForDummy = 3;

    // Use this for initialization
    void Start()
    {
        lastActivityTime = Time.time;
        TouchManager.TapEvent += onActivity;
		Game.matchEnded += onMatchEnded;
        helpWasShown = false;
    }

    private void OnDisable()
    {
        TouchManager.TapEvent -= onActivity;
        Game.matchEnded -= onMatchEnded;
    }

	/// <summary>
	/// Any finished match, or a tap through onActivity, hides the hint and restarts the idle timer
	/// so a new hint can follow later.
	/// </summary>
	public void onMatchEnded()
	{
		HideHelp();
		helpWasShown = false;
		lastActivityTime = Time.time;
	}
	
	public void onActivity(object sender, TouchManagerEventArgs e)
	{
		onMatchEnded();
	}

    /// <summary>
    /// Editor view of the hint: a raised line from the mover to the target, and cubes on the pair.
    /// </summary>
    void OnDrawGizmos()
    {
		if (hint == null || !helpWasShown)
			return;

		Vector3 a1 = (Vector3)hint[0];
		Vector3 a2 = (Vector3)hint[1];
		Vector3 b1 = (Vector3)hint[2];
		Vector3 b2 = (Vector3)hint[3];

        Gizmos.DrawLine(a1 + Vector3.up * 0.5f, a2 + Vector3.up * 0.5f);
        Gizmos.DrawCube(b1, cubeSize);
        Gizmos.DrawCube(b2, cubeSize);
    }

	/// <summary>
	/// One list per generation below maxGradeAtLevel, holding the world positions of bottle cells;
	/// the board size comes from Service's last refresh.
	/// </summary>
	System.Collections.ArrayList getListOfAllClasses()
	{
		System.Collections.ArrayList lst = new System.Collections.ArrayList();
		for (int i = 0; i < SingletonMonoBehaviour<Game>.Instance.CurrentLevel.maxGradeAtLevel; i++)
			lst.Add(new System.Collections.ArrayList());

		int size = Service.Size;
		for (int i = 0; i < size; i++)
		{
			for (int j = 0; j < size; j++)
			{
				Cell cell = Grid.instance[i, j];
				if (!cell.isEmpty && cell.element is BottleElement)
					(lst[cell.element.Generation] as System.Collections.ArrayList).Add(cell.transform.position);
			}
		}
		return lst;
	}

	/// <summary>
	/// Lists candidate cells near the pair for the given layout type and keeps only those in range
	/// that are empty or previewed. Types 5 and 6 (diagonal neighbours) yield the other two corners
	/// of their 2x2 square, so (1,2) and (2,1) give (1,1) and (2,2).
	/// </summary>
	System.Collections.ArrayList getMatchPositions(Vector3 v1, Vector3 v2, int matchType)
	{
		System.Collections.ArrayList res = new System.Collections.ArrayList();

		switch (matchType)
		{
			case 1:
				res.Add(v2 + new Vector3(0, 0, 1));
				res.Add(v2 + new Vector3(1, 0, 0));
				res.Add(v2 + new Vector3(-1, 0, 0));

				res.Add(v1 + new Vector3(1, 0, 0));
				res.Add(v1 + new Vector3(-1, 0, 0));
				res.Add(v1 + new Vector3(0, 0, -1));
				break;
			case 2:
				res.Add(v2 + new Vector3(0, 0, -1));
				break;
			case 3:
				res.Add(v2 + new Vector3(1, 0, 0));
				res.Add(v2 + new Vector3(0, 0, 1));
				res.Add(v2 + new Vector3(0, 0, -1));

				res.Add(v1 + new Vector3(0, 0, 1));
				res.Add(v1 + new Vector3(0, 0, -1));
				res.Add(v1 + new Vector3(-1, 0, 0));
				break;
			case 4:
				res.Add(v1 + new Vector3(1, 0, 0));
				break;
			case 5:
				res.Add(new Vector3(Mathf.Min(v1.x, v2.x), 0, Mathf.Min(v1.z, v2.z)));
				res.Add(new Vector3(Mathf.Max(v1.x, v2.x), 0, Mathf.Max(v1.z, v2.z)));
				break;
			case 6:
				res.Add(new Vector3(Mathf.Max(v1.x, v2.x), 0, Mathf.Min(v1.z, v2.z)));
				res.Add(new Vector3(Mathf.Min(v1.x, v2.x), 0, Mathf.Max(v1.z, v2.z)));
				break;
			default:
				break;
		}

		System.Collections.ArrayList final = new System.Collections.ArrayList();

		foreach (Vector3 v in res)
		{
			if (isCellFree(v))
				final.Add(v);
		}

		return final;
	}

	bool isCellFree(Vector3 p)
	{
		if (p.x < 0 || p.z < 0 || p.x > Service.Size - 1 || p.z > Service.Size - 1)
			return false;
		Cell cell = Grid.instance[(int)p.x, (int)p.z];
		return cell.isEmpty || cell.hasPreview;
	}

	/// <summary>
	/// Orders the pair by distance from the origin so b is the farther one. Same x with a z gap of
	/// 1 or 2 gives 1 or 2; same z with an x gap of 1 or 2 gives 3 or 4. Anti-diagonal neighbours
	/// give 5, diagonal neighbours give 6, and anything else gives 0, so (2,3) and (2,5) give 2.
	/// </summary>
	int checkForCombination(Vector3 a, Vector3 b)
	{
		if (a.magnitude > b.magnitude)
			return checkForCombination(b, a);

		if (a.x == b.x)
		{
			if (b.z - a.z == 2)
				return 2;
			if (b.z - a.z == 1)
				return 1;
			return 0;
		}
		
		if (a.z == b.z)
		{
			if (b.x - a.x == 2)
				return 4;
			if (b.x - a.x == 1)
				return 3;
			return 0;
		}

		if (a.x + a.z == b.x + b.z && Mathf.Abs(a.x - b.x) == 1)
			return 5;

		if (b.x - a.x == 1 && b.z - a.z == 1)
			return 6;
		return 0;
	}

	/// <summary>
	/// Tries each other bottle of the generation, skipping the pair itself, frozen bottles and
	/// previewed cells. A fresh passability flood runs from each one, and the first candidate cell
	/// it reaches gives [mover, target, pair, pair]. Null means no bottle can reach any candidate.
	/// </summary>
	System.Collections.ArrayList getComplimentForMatch(System.Collections.ArrayList classList,
											System.Collections.ArrayList matchPoints,
											Vector3 except1, Vector3 except2)
	{
		foreach (Vector3 v in classList)
		{
			if (v == except1 || v == except2 ||
				(Grid.instance[(int)v.x, (int)v.z].element as BottleElement).isFrozen ||
				Grid.instance[(int)v.x, (int)v.z].hasPreview)
				continue;
			bool[,] matrix = Service.PassabilityMatrix(v);
			foreach (Vector3 matchCell in matchPoints)
			{
				if (matrix[(int)matchCell.x, (int)matchCell.z])
					return new System.Collections.ArrayList() { v, matchCell, except1, except2};
			}
		}
		return null;
	}


	/// <summary>
	/// Picks a random generation, gathers pairs with at least one free candidate cell, and tries
	/// them in order. A generation that yields no move is removed, so the loop ends with a hint or
	/// with hint null once every generation is tried.
	/// </summary>
	void findObjectsForMatch()
	{
		// list of arrays of bottles
		System.Collections.ArrayList lstOfAllClasses = getListOfAllClasses();
		System.Collections.ArrayList currFirstClass;
		System.Collections.ArrayList candidatePairs;
		hint = null;

		while (lstOfAllClasses.Count > 0 && hint == null)
		{
				currFirstClass = lstOfAllClasses[Random.Range(0, lstOfAllClasses.Count)] as System.Collections.ArrayList;
				candidatePairs = new System.Collections.ArrayList();

		    	for (int i0 = 0; i0 < currFirstClass.Count; i0++)
	    		{
	    			for (int j0 = i0 + 1; j0 < currFirstClass.Count; j0++)
					{
						int matchType = checkForCombination((Vector3)currFirstClass[i0], (Vector3)currFirstClass[j0]);
						if (matchType != 0)
						{
							System.Collections.ArrayList candidate = new System.Collections.ArrayList();
							candidate.Add(getMatchPositions((Vector3)currFirstClass[i0], 
															   (Vector3)currFirstClass[j0], matchType));
							if ((candidate[0] as System.Collections.ArrayList).Count > 0)
							{
								candidate.Add(currFirstClass[i0]);
								candidate.Add(currFirstClass[j0]);
								candidatePairs.Add(candidate);
							}
						}
					}
			}
           	if (candidatePairs.Count > 0)
           	{
           		
           		foreach (System.Collections.ArrayList candidate in candidatePairs)
           		{
           			System.Collections.ArrayList possibleMatch = getComplimentForMatch(currFirstClass,
           																			(System.Collections.ArrayList)candidate[0],
           																			(Vector3)candidate[1], (Vector3)candidate[2]);
           			if (possibleMatch == null)
						continue;
           			hint = possibleMatch;
           			return;
           		}
			}
           
           lstOfAllClasses.Remove(currFirstClass);
        }
	}

	/// <summary>
	/// Computes a hint for the gizmo view only; unlike the idle path, it does not call PlayHelp.
	/// </summary>
	public void GiveHelp()
	{
		lastActivityTime = Time.time;
		helpWasShown = true;
		findObjectsForMatch();
	}

	/// <summary>
	/// With autoplay, the mover is selected and moved to the target at once and the idle timer
	/// restarts. Otherwise, any iTween on the hand is removed before the hand is placed on the
	/// mover and glows are spawned slightly above both cells.
	/// </summary>
	void PlayHelp()
	{
		if (hint == null)
			return;

		Vector3 v1 = (Vector3)hint[0];
		Vector3 v2 = (Vector3)hint[1];
        Cell cell2 = Grid.instance[(int)v2.x, (int)v2.z];
        Cell cell1 = Grid.instance[(int)v1.x, (int)v1.z];
		
		if (autoplay)
		{
			cell1.element.Select();
			cell1.element.Move(cell2);
			helpWasShown = false;
			lastActivityTime = Time.time;
			return;
		}
		
		iTween hand = HandPrefab.GetComponent<iTween>();
		if (hand != null)
			Destroy(hand);
        AudioController.Play("GirlHi");
        HandPrefab.transform.position = v1;
        HandPrefab.SetActiveRecursively(true);
        glowFrom = Instantiate(GlowPrefab, v1 + Vector3.up * Service.CellVerticalShift, Quaternion.identity) as GameObject;
        glowTo = Instantiate(GlowPrefab, v2 + Vector3.up * Service.CellVerticalShift, Quaternion.identity) as GameObject;

	}
	void HideHelp()
	{
		// Does nothing unless help is marked shown.
		if (!helpWasShown)
			return;
        HandPrefab.SetActiveRecursively(false);
        Destroy(glowTo);
        Destroy(glowFrom);
	}

    // Update is called once per frame
    void LateUpdate()
    {
        timeLeft = Time.time - lastActivityTime;

		if (!isActive && helpWasShown)
			HideHelp();

		// No hint during a tutorial, while one is shown, before timeForDummy idle seconds, or when
		// help or input is disabled.
		if (TutorialControl.isTutorial || helpWasShown ||
			Time.time - lastActivityTime < timeForDummy ||
			!isActive || !TouchProcessor.inputEnabled)
			return;
		
		// Set before searching, so even when no move is found the search runs only once per idle
		// period until a tap or match end resets it.
		helpWasShown = true;
		
		findObjectsForMatch ();
        
        PlayHelp();
    }
}
