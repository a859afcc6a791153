/*
 * Forwards an animation event to the creep given by SetTarget, which must be called first, so that
 * creep blocks its tile.
 */
using UnityEngine;

public class BlockTileCreepAnimationController : MonoBehaviour
{
    private CreepElement element;
    
    public void TimeToBlockTile ()
    {
        element.BlockTileAfterAnimation ();
    }
    
    public void SetTarget (CreepElement element)
    {
        this.element = element;
    }
}
