/*
 * Removes a creep in two stages. Delete records the creep and its auto-open flag and runs the
 * callback. A real creep then plays the EndCreep effect, and this destroyer is handed to the
 * effect's controller. A preview is removed at once through DeleteAfterFX. DeleteAfterFX scores
 * the creep, clears its cell, leaves a chest for a real creep and resets the creep spawn cooldown.
 */
using UnityEngine;

public class CreepDestroy : IDestroy
{
    
    private BasicElement element;
    private bool isAutoOpen;
    /// <summary>
    /// Offset from the creep's position at which the end effect is spawned.
    /// </summary>
    private readonly Vector3 fxShift = new Vector3(0f, 0.85f, -0.67f);
    private const string fxAnimationName = "EndCreep";
    
    public void Hit (BasicElement element, float time)
    {
        Hit (element, time, null);
    }
    
    public void Hit (BasicElement element, float time, Callback callback)
    {
        Delete (element, time, callback);
    }
    
    public void Delete (BasicElement element, float time)
    {
        Delete (element, time, null);
    }
    
    public void Delete (BasicElement element, float time, Callback callback)
    {
        this.element = element;
        iTween.Stop (this.element.gameObject);
        isAutoOpen = ((CreepElement)element).GetAutoOpenChest ();
        
        if (callback != null)
            callback ();
        
        Pair p = new Pair (element.gameObject);  
        
        if (!element.IsPreview)
        {
            GameObject fx = Object.Instantiate (FXContainer.instance.creepStart, element.transform.position + fxShift, Quaternion.identity) as GameObject;
            fx.animation.Play (fxAnimationName);
            fx.GetComponent <StartCreepAnimationController> ().SetDestroyer (this);
            // The effect object lives exactly as long as its EndCreep clip.
            Object.Destroy (fx, fx.animation[fxAnimationName].length);
        }
        else
        {
            if (Grid.instance[p].preview != null)
                Object.Destroy (Grid.instance[p].preview);
            
            DeleteAfterFX ();
        }
    }
    
    public void DeleteAfterFX ()
    {
        // The score passes through the score-multiply bonus before it is logged.
        Game.Instance.LogScore (BonusManager.Instance.GetBonusByType (BonusType.SCORE_MULTIPLY).Use (element.ScorePoints));
        
        element.gameObject.collider.enabled = false;
        Pair p = new Pair (element.gameObject);
        
        Grid.instance[p].element = null;
        
        if (!element.IsPreview)
        {
            // The chest grade is two below the level's highest spawn grade, e.g. 6 gives grade 4.
            Grid.instance[p].CreateChest (Game.Instance.CurrentLevel.MaxInstantiateGrade - 2, ChestType.Creep, isAutoOpen);
        }
        Grid.instance.creepHoldSpawnTurnsLeft = Game.Instance.CurrentLevel.creepSpawnAfterDeathCooldown;
        
        Object.Destroy (element.gameObject);//continue to die
    }
}
