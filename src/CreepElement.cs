/*
 * MoveCreeps snapshots the creeps standing on the board into a static queue and MoveComplete works
 * through it: skipping those gone or dying, it starts the first creep that can step and returns,
 * and counts stuck turns for the rest. When the queue runs dry the stored callback runs once.
 * creepsNum counts creeps from birth out of preview to destruction.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A creep walks one cell a turn (CreepOneAPMove) and dies into a chest (CreepDestroy). The creep
/// phase moves the live creeps one after another: each finished move calls the static MoveComplete,
/// which starts the next. A creep that cannot move counts stuck turns; the first one breaks its tile.
/// </summary>
public class CreepElement : BasicElement, IPreviewable
{
	public static int creepsNum;
	public static Pair[] moveMask = { new Pair(0, 1), new Pair(1, 0), new Pair(0, -1), new Pair(-1, 0) };

	private static List<CreepElement> moveQueue = new List<CreepElement>();
	private static Callback movesDone;

	public int scorePoints;
	public CreepAnimationController animationController;
	public int stuckTurns;

	private Pair position;
	private bool autoOpenChest;
	private bool dying;

	public override int ScorePoints { get { return scorePoints; } }

	private void Awake()
	{
		select = new NotSelect();
		move = new CreepOneAPMove();
		destroy = new CreepDestroy();
		animationController = gameObject.AddComponent<CreepAnimationController>();
	}

	private void OnEnable()
	{
		Service.markAutoOpenedChest += MarkAutoOpenChest;
	}

	private void OnDisable()
	{
		Service.markAutoOpenedChest -= MarkAutoOpenChest;
	}

	private void OnDestroy()
	{
		((CreepOneAPMove)move).UnSubscribeEvents();
		// Previews were never counted, so only real creeps decrement creepsNum.
		if (!IsPreview)
			creepsNum--;
	}

	private void MarkAutoOpenChest(bool flag)
	{
		autoOpenChest = flag;
	}

	public bool GetAutoOpenChest()
	{
		return autoOpenChest;
	}

	public Pair GetCurrentPosition()
	{
		return position;
	}

	public void SetPosition(Pair p)
	{
		position = p;
	}

	public void MakeNotPreview()
	{
		MarkNotPreview();
	}

	public override void MarkNotPreview()
	{
		// Makes a second call a no-op, so a creep is counted and logged as born only once.
		if (!IsPreview)
			return;
		base.MarkNotPreview();
		creepsNum++;
		Grid.instance[position].AssignElement(this);
		QuestsManager.LogAction(QuestActionType.CreepBorn);
	}

	public override void Hit(float time)
	{
		if (dying)
			return;
		dying = true;
		if (!IsPreview)
			QuestsManager.LogAction(QuestActionType.CreepDie);
		base.Hit(time);
	}

	private List<Cell> GetFreeNeighbours()
	{
		List<Cell> cells = new List<Cell>();
		foreach (Pair shift in moveMask)
		{
			Pair p = position + shift;
			// Any passable neighbour counts, previewed cells included, unless it is already marked
			// as a creep position.
			if (Service.IsInRange(p) && Grid.instance[p].IsPassable && !Grid.instance[p].isCreepPosition)
				cells.Add(Grid.instance[p]);
		}
		return cells;
	}

	public bool CanGetTargetCellToMove()
	{
		return GetFreeNeighbours().Count > 0;
	}

	public Cell GetTargetCellToMove()
	{
		List<Cell> cells = GetFreeNeighbours();
		// Callers check CanGetTargetCellToMove first; an empty list has no index to pick.
		return cells[Random.Range(0, cells.Count)];
	}

	// Sent by the CreepAnimationController's move tween.
	private void MoveToTargetCompleted()
	{
		((CreepOneAPMove)move).MoveToTargetCompleted();
	}

	public void BlockTileAfterAnimation()
	{
		Grid.instance[position].isBlocked = true;
	}

	private void BreakTile()
	{
		GameObject fx = Instantiate(FXContainer.instance.downCreep, transform.position, Quaternion.identity) as GameObject;
		fx.GetComponent<BlockTileCreepAnimationController>().SetTarget(this);
		fx.animation.Play();
		Destroy(fx, fx.animation.clip.length);
	}

	public static void MoveCreeps(Callback done)
	{
		movesDone = done;
		moveQueue.Clear();
		foreach (Cell c in Grid.instance.grid)
			if (c.HasCreep)
				moveQueue.Add((CreepElement)c.element);
		MoveComplete();
	}

	public static void MoveComplete()
	{
		while (moveQueue.Count > 0)
		{
			CreepElement creep = moveQueue[0];
			moveQueue.RemoveAt(0);
			// Creeps destroyed since the snapshot compare equal to null under Unity's operator and
			// are skipped, as are those already hit.
			if (creep == null || creep.dying)
				continue;
			if (creep.CanGetTargetCellToMove())
			{
				creep.stuckTurns = 0;
				creep.Move(creep.GetTargetCellToMove());
				return;
			}
			// stuckTurns counts consecutive turns without a move; only the first stuck turn breaks
			// the tile, later ones just add up, and a move resets it.
			if (++creep.stuckTurns == 1)
				creep.BreakTile();
		}
		if (movesDone != null)
		{
			// Cleared before calling so a callback that starts another creep phase stores its own
			// callback without it being wiped.
			Callback done = movesDone;
			movesDone = null;
			done();
		}
	}
}
