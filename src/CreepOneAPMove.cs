/*
 * Moves one creep piece one cell per move. Move picks and marks the target cell, swaps out any
 * preview element there and starts the creep's rotation. MoveToTargetCompleted then snaps the
 * piece to the grid, and MoveComplete registers the creep in its new cell, puts the swapped
 * element back at the start cell and runs matching. CanMove caches whether the creep can step
 * anywhere in state, and RefreshState clears that cache on every turn and creep refresh event.
 * startPoint, targetPoint and element are set only by Move, so Move must come before the
 * completion calls.
 */
using UnityEngine;

public class CreepOneAPMove : IMove
{
	private Pair startPoint;
	private Pair targetPoint;
	private CreepElement element;
	/// <summary>
	/// Cached result of CanMove; NOT_CHEKED makes the next CanMove call scan the neighbours again.
	/// </summary>
	private MoveableState state;
	private bool swapPreview;
	private bool isCreepSwap;
	private int swapGeneration;
	private GameObject swapPreviewGO;

	/// <summary>
	/// Keeps SubscribeEvents and UnSubscribeEvents paired; a second call of either only logs an
	/// error and changes nothing.
	/// </summary>
	private bool isSubscribed;
	
	public CreepOneAPMove()
	{
		SubscribeEvents();
	}

	void SubscribeEvents()
	{
		if (isSubscribed)
		{
			Debug.LogError("Is subscribed");
			return;
		}
		
		isSubscribed = true;
		
		Game.turn += RefreshState;
		Game.tryDieCreepsRefresh += RefreshState;
	}

	public void UnSubscribeEvents()
	{
		if (!isSubscribed)
		{
			Debug.LogError("Isn't subscribed");
			return;
		}
		
		isSubscribed = false;
		
		Game.turn -= RefreshState;
		Game.tryDieCreepsRefresh -= RefreshState;
	}

	/// <summary>
	/// When the target cell shows a preview, this saves its element's generation, its preview
	/// object and whether it is a creep, then deletes that element so the moving creep can take the
	/// cell. EndSwapPreview later rebuilds it in the cell the creep left.
	/// </summary>
	void StartSwapPreview()
	{
		swapPreview = Grid.instance[targetPoint].hasPreview;
		if (!swapPreview) return;

		swapGeneration = Grid.instance[targetPoint].element.Generation;
		swapPreviewGO = Grid.instance[targetPoint].preview;
		
		isCreepSwap = Grid.instance[targetPoint].element is CreepElement;

		Grid.instance[targetPoint].element.Delete(0f);
		Grid.instance[targetPoint].element = null;
	}
	
	/// <summary>
	/// Recreates the saved element in the start cell and makes the creep the target cell's element.
	/// Matching and creep deaths are then checked because the board has changed.
	/// </summary>
	void EndSwapPreview()
	{
		if (!swapPreview) return;

		GameObject.Destroy(swapPreviewGO);

		if (isCreepSwap) 
		{
			Grid.instance[startPoint].AddCreep();
			((CreepElement)Grid.instance[startPoint].element).MakeNotPreview();
		}
		else 
		{
			Grid.instance[startPoint].CreateElement(swapGeneration);
			Grid.instance[startPoint].element.MarkNotPreview();
		}
		
		Grid.instance[targetPoint].element = element;
		
		Game.Instance.TryMatch();
		Game.Instance.TryDieCreeps();
	}


	public void Move(BasicElement element, Cell target)
	{
		// If the target is already marked as a creep way, the creep picks its own target instead;
		// if it can't, the move ends at once through CreepElement.MoveComplete and no state is
		// set.
		if(Grid.instance[new Pair(target.gameObject)].IsCreepWay){
			if((element as CreepElement).CanGetTargetCellToMove()){
				target = (element as CreepElement).GetTargetCellToMove();
			} else {
				CreepElement.MoveComplete();
				return;
			}
		}
		
		this.element = (element as CreepElement);
		startPoint = new Pair(element.gameObject);
		targetPoint = new Pair(target.gameObject);

		// Marking the cell now means a later Move aimed at the same cell takes the branch above
		// and asks its creep for another target.
		Grid.instance[targetPoint].IsCreepWay = true;

		// Unparented so the piece's world position no longer follows its parent while it moves.
		element.gameObject.transform.parent = null;
		
		StartSwapPreview();
		
		((CreepElement)element).animationController.RotateToTarget(startPoint, targetPoint);
	}

	
	public void MoveToTargetCompleted(){
		element.animationController.MoveComplete();
		// X and Z are rounded so the piece lands exactly on a cell (for example 2.97 becomes 3);
		// the height is kept.
		element.transform.position = new Vector3(Mathf.RoundToInt(element.transform.position.x), element.transform.position.y, Mathf.RoundToInt(element.transform.position.z));
		
		Grid.instance[startPoint].isCreepPosition = false;
		
		MoveComplete(targetPoint);
	}

	public void MoveComplete(Pair current)
	{
		//назначение новой регистрации позции
		Grid.instance[targetPoint].AssignElement(element);

		element.LastModifiedTurn = Game.Instance.currentTurn;
		
		EndSwapPreview();

		// The creep now stands elsewhere, so the cached movability is cleared.
		RefreshState();

		CreepElement.MoveComplete();
	}

	public void RefreshState()
	{
		state = MoveableState.NOT_CHEKED;
	}

	/// <summary>
	/// Checks the cells given by moveMask in two passes: first for a passable cell with no creep on
	/// it, then for a neighbour holding a creep position or a creep that can move itself. While the
	/// scan runs the state is PROGRESS, so a nested call returns false instead of scanning again.
	/// The answer stays cached until RefreshState.
	/// </summary>
	public bool CanMove(BasicElement element)
	{
		if (state == MoveableState.NOT_CHEKED) state = MoveableState.PROGRESS;
		else return state == MoveableState.MOVEABLE;


		Pair cur = ((CreepElement)element).GetCurrentPosition();
		
		for (int i = 0; i < CreepElement.moveMask.Length; i++)
		{
			Pair target = cur + CreepElement.moveMask[i];
			// Offsets that fall off the board are skipped.
			if (!Service.IsInRange(target)) continue;

			if (Grid.instance[target].IsPassable && 
					!Grid.instance[target].isCreepPosition)
			{
				Debug.Log("Target : "+target);
				state = MoveableState.MOVEABLE;
				return true;
			}
		}


		for (int i = 0; i < CreepElement.moveMask.Length; i++)
		{
			Pair target = cur + CreepElement.moveMask[i];
			if (!Service.IsInRange(target)) continue;
			
			CreepElement neighbourCreep = Grid.instance[target].element as CreepElement;
			
			// A neighbour marked as a creep position counts as movable even when its element is
			// not a CreepElement.
			if (Grid.instance[target].isCreepPosition)
			{
				state = MoveableState.MOVEABLE;
				return true;
			}
			
			if (neighbourCreep == null) continue;

			if (neighbourCreep.CanMove())
			{
				state = MoveableState.MOVEABLE;
				return true;
			}
		}


		// Reached only when no neighbour qualified in either pass.
		state = MoveableState.NOT_MOVEABLE;
		return false;	
	}
}
