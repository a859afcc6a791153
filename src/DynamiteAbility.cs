/*
 * Clears a block of grid cells with a dynamite blast and rewards the player with extra time. Both
 * entry points play the blast sound, start a delayed vibration, shake the camera, mark the
 * dynamite tutorial done outside tutorial mode and clear the selection. They then fill the shared
 * sequence field before HitSequence walks it. Use builds a square around the tapped cell and
 * reports through base.Use and analytics, while UseAsLastChance builds a fixed block and places
 * the effect at a set position. HitSequence hits each cell, adds time, refills empty cells and
 * ends the ability.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamiteAbility : Ability
{
    /// <summary>
    /// Assigned in Awake, so the instance awakened last is the one reached through this field.
    /// </summary>
    public static DynamiteAbility instance;  
    readonly Vector3 shakeAmplitude = new Vector3(0.118f, 0.16f, 0.139f);

    [SerializeField]
    GameObject dinamiteFX;


    const int sequenceSide = 1; // 3 x 3
    const float hitElementTimeOut = 0.13f;
    const float hitElementTime = 0.04f;
    const float fxTime = 2.3f;
    const float shakeTime = 0.263f;
    const float vibrateTime = 0.15f;


    /// <summary>
    /// Rebuilt by each Calc method and read by HitSequence, so a Calc call must come before every
    /// HitSequence call.
    /// </summary>
    List<Pair> sequence;
	
	public DynamiteAbility() : base(AbilityType.DYNAMIT)
	{
	}
	
	void Awake()
    {
        instance = this;
    }


    public void UseAsLastChance()
    {
        AudioController.Play("StartAbilityBlast");
        // The vibration fires vibrateTime (0.15 s) later through a timer, not at once.
        AlarmClockFactory.instance.StartTimer(Vibrate, vibrateTime);
        iTween.ShakePosition(Camera.mainCamera.gameObject, shakeAmplitude, shakeTime);

        if (!TutorialControl.isTutorial && !TutorialControl.IsTutorialDone(typeof(DynamiteAbilityTutorial)))
        {
            TutorialControl.MarkAsDone(typeof(DynamiteAbilityTutorial));
        }

        ElementControl.instance.ResetSelection();
        CalcLastChanceSequence();
        // The effect sits at a fixed spot rather than on a target and is destroyed after fxTime,
        // 2.3 s.
        Destroy(Instantiate(dinamiteFX, new Vector3(2.5f, 0.5f, 2.5f), Quaternion.Euler(0, 180, 0)), fxTime);
        HitSequence();
    }

	
	void Vibrate()
	{
        Handheld.Vibrate();
	}
	
	public override void Use(Pair target, Callback useCallback)
    {
        base.Use(target, useCallback);

        AlarmClockFactory.instance.StartTimer(Vibrate, vibrateTime);
        iTween.ShakePosition(Camera.mainCamera.gameObject, shakeAmplitude, shakeTime);

        if (!TutorialControl.isTutorial && !TutorialControl.IsTutorialDone(typeof(DynamiteAbilityTutorial)))
        {
            TutorialControl.MarkAsDone(typeof(DynamiteAbilityTutorial));
        }

        GameObject go = Grid.instance[target].gameObject;
        AudioController.Play("StartAbilityBlast");
        FlurryBinding.logEventWithParameters("Ability Used", "Type", "Dynamite", false);
        ElementControl.instance.ResetSelection();
        CalcSequence(go);
        Destroy(Instantiate(dinamiteFX, go.transform.position + 0.5f * Vector3.up, Quaternion.Euler(0, 180, 0)), fxTime);
        HitSequence();
    }

    void CalcLastChanceSequence()
    {
        sequence = new List<Pair>();
        // i and j run from 1 to 4, giving at most 16 cells, (1,1) through (4,4), and any cell that
        // Service.IsInRange rejects is left out.
        for (int i = 1; i < 5; i++)
        {
            for (int j = 1; j < 5; j++)
            {
                var cell = new Pair(i, j);
                if(Service.IsInRange(cell))
                {
                    sequence.Add(cell);
                }
            }
        }
    }

    void CalcSequence(GameObject _target)
    {
        sequence = new List<Pair>();
        Pair target = new Pair(_target);
        // With sequenceSide 1 the offsets run from -1 to 1, so up to nine cells centred on the
        // target; cells rejected by Service.IsInRange are skipped, so the list can be shorter.
        for (int i = -sequenceSide; i < sequenceSide + 1; i++)
        {
            for (int j = -sequenceSide; j < sequenceSide + 1; j++)
            {
                Pair cell = new Pair(target.x + i, target.y + j);
                if(Service.IsInRange(cell))
                {
                    sequence.Add(cell);
                }
            }
        }
    }

    void HitSequence()
    {
        int bottlesHit = 0;
        foreach (var cell in sequence)
        {
            // The cell is checked before HitElement runs on it, so the count reflects the grid as
            // it was before the blast.
            if (!Grid.instance.grid[cell.x, cell.y].isEmpty)
            {
                bottlesHit++;
            }
            HitElement(cell);
        }


        // The bonus scales with filled cells: five filled cells in the block add five times
        // timeBonusForBottle.
        Game.MainTimer.AddTime(bottlesHit * timeBonusForBottle);
        Grid.instance.SpawnBottlesOnEmptyGrid();
        OnFxEnd();
    }
}
