/*
 * Turns a few random bottles into the generation of a chosen bottle, then lets the grid resolve
 * matches. Use reads the chosen cell's generation, picks cells with GetRandomElements and repaints
 * them with a 0.25 s stagger. Each repaint swaps the rendered object and hands the old and new
 * objects to a TransformFXControll effect that draws a line toward the next target. Input stays
 * disabled until WaitAndProcessMatches re-enables it and processes matches. doesMeetRequirements
 * applies the same filter, so callers can check beforehand whether the ability is usable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransformAbility : Ability
{
    public static TransformAbility instance;

    public GameObject TransformFxPrefab;

    public GameObject LineTransformFxPrefab;

    public int level;

/// <summary>
/// Активирует вывод кнопки для теста срабатывани
/// </summary>
    public bool activateDebugButton = false;

    public int maxNumberOfElementsInvolved = 3;

    public float timeBonus = 2.0f;
    public float freezTime = 1f;

    /// <summary>
    /// Set by Use and by the debug button; GetRandomElements excludes this cell and compares
    /// generations against it, so it must be set first.
    /// </summary>
    public Cell selectedCell = null;

    /// <summary>
    /// Computed in Use and read once by the coroutine after its wait.
    /// </summary>
    float waitTime = 0.0f;

	public TransformAbility()
        : base(AbilityType.TRANSFORM)
	{
	}

    void Awake()
    {
        instance = this;
    }

    void OnGUI()
    {
        if (!activateDebugButton)
           return;
        if (GUI.Button(new Rect(200, 100, 100, 50), "Transform Ability"))
           {
            if (!ElementControl.instance.isAnythingSelected())
            {
                return;
            }

            // The selected element's x and z positions are truncated to a grid column and row; the
            // button only records the cell and does not use the ability.
            Vector3 pos = ElementControl.instance.selected.Position;
            selectedCell = Grid.instance[(int)pos.x, (int)pos.z];
           }

    }

	public override void Use(Pair p)
    {
		base.Use(p);

        if (!TutorialControl.isTutorial && !TutorialControl.IsTutorialDone(typeof(TransformAbilityTutorial)))
        {
            TutorialControl.MarkAsDone(typeof(TransformAbilityTutorial));
        }

        AudioController.Play("StartAbilityJoker");

        selectedCell = Grid.instance[p];
        FlurryBinding.logEventWithParameters("Ability Used", "Type", "Transform", false);
        ElementControl.instance.ResetSelection();

        TouchProcessor.inputEnabled = false;

        int grade = selectedCell.element.Generation;
        ArrayList targets = GetRandomElements(maxNumberOfElementsInvolved);

        Vector3 nextVect;
        for(int i = 0; i < targets.Count; i++)
        {
            if(i < targets.Count - 1)
            {
                // Each repaint aims its flow line at the next target, and the last target gets
                // Vector3.up, which RepaintToGeneration treats as having no next cell.
                nextVect = ((Pair)targets[i + 1]).ToVector3();
            }
            else
            {
                nextVect = Vector3.up;
            }
            RepaintToGeneration((Pair)targets[i], nextVect, grade, 0.25f * i);
        }


        Game.MainTimer.AddTime(targets.Count * timeBonusForBottle);
        // The last effect starts at 0.25 × (count − 1) s, and freezTime is added to that: for
        // three targets, 0.5 + 1 = 1.5 s before matches are processed.
        waitTime = 0.25f * (targets.Count - 1) + freezTime;
        // The coroutine is started by name, so this string must match the method name.
        StartCoroutine("WaitAndProcessMatches");
    }


    IEnumerator WaitAndProcessMatches()
    {
        yield return new WaitForSeconds(waitTime);
        print("Process matches!");
        TouchProcessor.inputEnabled = true;
        Service.ProcessMatches(Grid.instance.getGenerationMatrix(), ProcessMatchesType.ABILITY);
    }

    private void RepaintToGeneration(Pair cellPos, Vector3 nextVect,  int toGrade, float timeOffset)
    {
        Cell theCell = Grid.instance[cellPos.x, cellPos.y];

        // The cast holds because GetRandomElements only returns cells whose element type is
        // exactly BottleElement.
        BottleElement bottleElem = (BottleElement)theCell.element;

        GameObject transformFx = (GameObject)Instantiate(TransformFxPrefab, cellPos.ToVector3() + Vector3.up * 0.85f, Quaternion.identity);
        transformFx.transform.parent = transform;

        GameObject existObject = bottleElem.renderedObject;
        // The old object stays under this ability until TransformFXControll.Apply moves it to its
        // own anchor.
        existObject.transform.parent = transform;
        existObject.transform.localRotation = Quaternion.identity;
        existObject.transform.localScale = Vector3.one;
      
        GameObject newObject = Elements.GetElement(toGrade);
        newObject.transform.position = theCell.transform.position;
        newObject.transform.localRotation = Quaternion.identity;
        newObject.transform.localScale = Vector3.one;
        newObject.transform.parent = bottleElem.transform;

        bottleElem.renderedObject = newObject;
        bottleElem.renderedObject.transform.parent = bottleElem.transform;
        bottleElem.Generation = toGrade;
        // The old trail object is destroyed, and a new trail is built for the bottle after its
        // Generation has been set.
        Destroy(bottleElem.Trail.gameObject);
        bottleElem.Trail = ElementTrail.GetTrail(bottleElem);

        TransformFXControll fxControl = transformFx.GetComponent<TransformFXControll>();
        if(nextVect != Vector3.up)
        {
            float flowLen, flowRot;
            GetFlowLenAndRot(cellPos.ToVector3(), nextVect, out flowLen, out flowRot);
            fxControl.SetFlowSettings(flowLen, flowRot);
        }

        fxControl.Apply(newObject, existObject, timeOffset);
    }

    private void GetFlowLenAndRot(Vector3 fromElem, Vector3 toElem, out float flowLen, out float flowRot)
    {
        //get distance
        flowLen = Vector3.Distance(fromElem, toElem);
        // Vector3.Angle is unsigned (0 to 180), so the sign is flipped when the next cell has
        // equal or greater z: from (0,0,0) to (0,0,2) gives length 2 and rotation −90, which turns
        // a +X line toward +Z.
        flowRot = Vector3.Angle(toElem - fromElem, Vector3.right);
        if(fromElem.z <= toElem.z)
        {
            flowRot = -flowRot;
        }
    }

    ArrayList GetRandomElements(int count)
    {
        ArrayList resList = new ArrayList();

        for (int i = 0; i < Grid.instance.size; ++i)
        {
            for (int j = 0; j < Grid.instance.size; ++j)
            {
                // A candidate is any other non-empty cell without a preview whose element is
                // exactly a BottleElement (subclasses fail the type test) and whose generation
                // differs from the chosen one.
                if (Grid.instance[i, j] != selectedCell &&
                    !Grid.instance[i, j].isEmpty && !Grid.instance[i, j].hasPreview
                    && Grid.instance[i, j].element.GetType() == typeof(BottleElement) 
                    && Grid.instance[i, j].element.Generation != selectedCell.element.Generation)
                {
                    resList.Add(new Pair(i, j));
                }
            }
        }

        // Random entries are removed until at most count remain; the survivors keep grid scan
        // order, and fewer than count come back when there are too few candidates.
        while (resList.Count > count)
        {
            int indx = Random.Range(0, resList.Count);
            resList.Remove(resList[indx]);
        }

        return resList;
    }

    public bool doesMeetRequirements(Cell selected)
    {
        int count = maxNumberOfElementsInvolved;
        ArrayList resList = new ArrayList();

        for (int i = 0; i < Grid.instance.size; ++i)
        {
            for (int j = 0; j < Grid.instance.size; ++j)
            {
                if (Grid.instance[i, j] != selected &&
                    !Grid.instance[i, j].isEmpty && !Grid.instance[i, j].hasPreview
                    && Grid.instance[i, j].element.GetType() == typeof(BottleElement)
                    && Grid.instance[i, j].element.Generation != selected.element.Generation)
                {
                    resList.Add(new Pair(i, j));
                }
            }
        }

        while (resList.Count > count)
        {
            int indx = Random.Range(0, resList.Count);
            resList.Remove(resList[indx]);
        }

        // True when at least one cell passes the same filter that Use applies.
        return resList.Count > 0;
    }

    void Start()
    {
        instance = this;
    }
}
