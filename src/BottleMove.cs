/*
 * Moves a bottle along a free path to a target cell. Move checks that the target is unblocked and
 * reachable, reserves it and calls MoveCallback. MoveCallback clears the origin cell, deals with
 * any preview on the target, starts a glow trail and tweens the bottle along a BFS path. When the
 * path ends, iTween sends "MoveComplete" by name to the bottle's game object, and MoveComplete
 * seats the bottle, frees the reservation and advances the turn. The element and target fields
 * carry one move between these calls, and a new Move overwrites them.
 */
using UnityEngine;

public class BottleMove : IMove
{
    private BasicElement element;
    private Cell target;
    private MonoBehaviour mb;
    
    public void Move (BasicElement e, Cell t)
    {
        // A cell already reserved by another move is ignored silently, with no sound.
        if (t.isBlockedForMove)
        {
            return;
        }
        
        element = e;
        target = t;
        
        if (Service.PathExists (element.Position, target.transform.position))
        {
            AudioController.Play ("MoveTap");
            Game.Instance.turnProccess = true;
            // Reserves the target so no other move can choose it while this bottle travels;
            // MoveComplete clears the flag.
            target.isBlockedForMove = true;
            
            ((BottleElement)element).SetUnTouchable ();
            
            MoveCallback ();
        }
        else
        {
            // With no path, only the refusal sounds play and nothing is reserved.
            AudioController.Play ("CantMoveTap");
            AudioController.Play ("GirlCannot");
        }
        
    }
    
    /// <summary>
    /// Detaches the bottle from its origin cell. If the target holds a preview, that preview moves
    /// to the origin cell: a creep preview becomes a creep there, and any other becomes a preview
    /// of the same generation. The target's preview objects are then removed.
    /// </summary>
    private void Swap ()
    {
        Pair p = new Pair (target.gameObject);
        Pair pElement = new Pair (element.gameObject);
        
        Grid.instance[pElement.x, pElement.y].element = null;
        element.gameObject.transform.parent = null;

        if (Grid.instance[p.x, p.y].hasPreview)
        {
            if (target.element is CreepElement)
            {
                Grid.instance[pElement.x, pElement.y].AddCreep ();
                Object.Destroy (Grid.instance[p.x, p.y].preview);
                Object.Destroy (Grid.instance[p.x, p.y].element.gameObject);
                Grid.instance[p.x, p.y].element = null;
            }
            else
            {
                Grid.instance[pElement.x, pElement.y].AddElementPreview
                    (Grid.instance[p.x, p.y].element.Generation);
                Object.Destroy (Grid.instance[p.x, p.y].preview);
                Grid.instance[p.x, p.y].element.Delete (0);
                Grid.instance[p.x, p.y].element = null;
            }
        }

    }
    
    public void MoveCallback ()
    {
        Pair current = new Pair (target.gameObject);
        
        AudioController.Play ("Moving", 1f, 0.273f);
        
        ElementControl.instance.ResetSelection ();
        iTween.Stop (element.gameObject);
        Swap ();
        
        Vector3 [] path = Service.BFS_Path (element.Position, target.transform.position);
        
        // Hides the target cell's tile while the bottle travels; MoveComplete shows it again.
        Grid.instance.tileGrid.SetCellVisible (target.transform.position, false);
        target.tile.active = true;
        
        // The glow prefab is indexed by the bottle's generation, so SimpleGlow needs one entry per
        // generation in play.
        GameObject trail = (GameObject)Object.Instantiate (GlowContainer.instance.SimpleGlow[element.Generation], target.transform.position + Vector3.up * Service.CellVerticalShift, Quaternion.identity);
        
        Transform cellUpDown = target.transform.FindChild ("CellUpDown(Clone)");
        
        trail.transform.parent = cellUpDown.FindChild ("BoomMain");
        
        if (!cellUpDown.animation.isPlaying)
        {
            cellUpDown.animation.Play ();
        }
        
        ((BottleElement)element).Trail.Activate ();
        
        // Speed is fixed, so a longer path takes longer. The target Pair is passed to the
        // completion handler as its parameter.
        iTween.MoveTo (element.gameObject, iTween.Hash (
                                                       "path", path,
                                                       "speed", 20f,
                                                       "oncomplete", "MoveComplete",
                                                       "oncompletetarget", element.gameObject,
                                                       "oncompleteparams", current,
                                                       "easetype", iTween.EaseType.linear,
                                                       "looptype", iTween.LoopType.none));
    }
    
    public void MoveComplete (Pair current)
    {
        Grid.instance[current.x, current.y].isBlockedForMove = false;
        
        ((BottleElement)element).SetTouchable ();
        iTween.Stop (element.gameObject);
        
        // A preview still in the target cell is deleted before the bottle takes its place.
        if (Grid.instance[current].element != null && Grid.instance[current].element.IsPreview)
        {
            Grid.instance[current].element.Delete (0);
        }
        
        Grid.instance.tileGrid.SetCellVisible (current.x, current.y, true);
        Grid.instance[current.x, current.y].tile.active = false;
        
        Grid.instance[current].element = element;
        element.gameObject.transform.parent = Grid.instance[current].transform;
        ((BottleElement)element).Trail.DeactivateWithDelay ();
        
        if (TutorialControl.isTutorial)
        {
            if (TutorialControl.currentTutorial is BasicTutorial || TutorialControl.currentTutorial is CreepTutorial)
            {
                TutorialControl.CallCurrentHook ();
            }
        }
        
        // Stamps the bottle two turns ahead of the current turn, e.g. turn 5 gives 7.
        element.LastModifiedTurn = Game.Instance.currentTurn + 2;
        // The turn advances only after the bottle is seated and the grid is updated.
        Game.Instance.Turn ();
    }
    
    public bool CanMove (BasicElement element)
    {
        return true;
    }
}
