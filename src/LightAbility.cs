/*
 * Strikes the whole row and column through a chosen cell. Use records the target and computes the
 * cells to hit and the distance to each grid edge. It then spawns a cross-shaped trail sized from
 * those distances and glow effects that also hit each cell. 0.2 s later empty cells are refilled
 * and the ability ends through OnFxEnd. CalcSequence must run first, because LightTrail reads
 * sidesLenght and LightGlow reads sequence.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LightAbility : Ability
{
    public static LightAbility instance;

    GameObject targetGO;
    Pair targetPosition;
    [SerializeField]
    GameObject LightingFx;
    List<Pair> sequence;
    /// <summary>
    /// Number of cells from the target to each grid edge, indexed by the Sides values cast to int.
    /// </summary>
    int[] sidesLenght = new int[4];

    public enum Sides
    {
        RIGHT,
        LEFT,
        DOWN,
        UP
    }

    public LightAbility()
        : base(AbilityType.LIGHT)
    {
    }

    void Awake()
    {
        instance = this;
    }

    public override void Use(Pair target, Callback useCallback)
    {
        base.Use(target, useCallback);
        targetGO = Grid.instance[target].gameObject;
        targetPosition = target;
        AudioController.Play("StartAbilityLightning");
        FlurryBinding.logEventWithParameters("Ability Used", "Type", "Lightning", false);
        ElementControl.instance.ResetSelection();
        CalcSequence();
        LightTrail();
        LightGlow();
        AlarmClockFactory.instance.StartTimer(AfterFx, 0.2f);
    }

    void AfterFx()
    {
        Grid.instance.SpawnBottlesOnEmptyGrid();
        OnFxEnd();
    }

    private void CalcSequence()
    {
        // Coordinates are 0-based: on a size 6 grid with the target at (2,4), DOWN is 4, LEFT is
        // 2, RIGHT is 6-3 = 3 and UP is 6-5 = 1.
        sidesLenght[(int)Sides.DOWN] = targetPosition.y;
        sidesLenght[(int)Sides.LEFT] = targetPosition.x;
        sidesLenght[(int)Sides.RIGHT] = Grid.instance.size - (targetPosition.x + 1);
        sidesLenght[(int)Sides.UP] = Grid.instance.size - (targetPosition.y + 1);
        sequence = new List<Pair>();
        // The target goes in first with no element check, and the Contains tests keep it from
        // being added again when the loop crosses its row and column.
        sequence.Add(targetPosition);
        for (int i = 0; i < Grid.instance.size; i++)
        {
            Pair elemToTest = new Pair(targetPosition.x, i);
            // Column and row cells are added alternately, and cells with no element are skipped.
            if (!sequence.Contains(elemToTest) && Grid.instance[elemToTest].element != null)
            {
                sequence.Add(elemToTest);
            }
            elemToTest = new Pair(i, targetPosition.y);
            if (!sequence.Contains(elemToTest) && Grid.instance[elemToTest].element != null)
            {
                sequence.Add(elemToTest);
            }
        }
    }

    private void LightTrail()
    {
        GameObject lightChildObject = Instantiate(LightingFx, targetGO.transform.position + Vector3.up * Service.CellVerticalShift, Quaternion.identity) as GameObject;
        var lightChildData = lightChildObject.GetComponent<LightTrailContainer>();
        lightChildData.SetLenghtToDirection(Sides.DOWN, sidesLenght[(int)Sides.DOWN]);
        lightChildData.SetLenghtToDirection(Sides.LEFT, sidesLenght[(int)Sides.LEFT]);
        lightChildData.SetLenghtToDirection(Sides.RIGHT, sidesLenght[(int)Sides.RIGHT]);
        lightChildData.SetLenghtToDirection(Sides.UP, sidesLenght[(int)Sides.UP]);
        lightChildData.RunLightning();
    }

    private void LightGlow()
    {
        int limit = sequence.Count;
        // One glow object per seven cells, rounded up: 10 cells give 10/7 = 1, plus 1 for the
        // remainder 3, so two glows.
        int lightGlowCount = limit / 7;
        limit = limit % 7;
        if (limit > 0) lightGlowCount++;
        GameObject[] lightGlow = new GameObject[lightGlowCount];
        for (int i = 0; i < lightGlowCount; i++)
        {
            lightGlow[i] = Instantiate(FXContainer.instance.LightningGlow) as GameObject;
            lightGlow[i].transform.position = Vector3.zero;

            Debug.Log("Light" + i);
        }
        for (int i = 0; i < lightGlowCount; i++)
        {
            Destroy(lightGlow[i], 1.0f);
            GameObject []glowChildren = lightGlow[i].GetComponent<LightGlowContainer>().Children;
            for (int j = 0; j < 7; j++)
            {
                int index = i * 7 + j;
                // Glow children past the end of the sequence are hidden; with 10 cells the second
                // glow hides children 3 to 6.
                if (index > sequence.Count - 1)
                {
                    glowChildren[j].active = false;
                }
                else
                {
                    glowChildren[j].transform.position = Grid.instance[sequence[index]].transform.position + Vector3.up * 0.8f;
                    glowChildren[j].transform.Rotate(-25, 0, 0);
                    // Each cell is hit here while its glow is placed, so every LightGlowContainer
                    // must hold at least seven children.
                    HitElement(sequence[index]);
                }
            }
        }
    }
}
