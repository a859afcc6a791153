using UnityEngine;

// shows a bottle that can reach a free side of a creep on the board while the creep's other sides
// (its pattern) count as taken, then that side; a bottle there ends it
public class CreepTutorial : Tutorial
{
	Pair from, target;

	public override void Begin()
	{
		from = target = null;
		foreach (Cell cell in Grid.instance.grid)
		{
			// a creep, also one whose birth FX still plays when the turn ends (its preview marker is gone)
			if (cell.element is CreepElement && cell.preview == null && Find(new Pair(cell.gameObject)))
				break;
		}
		PointAt(from);
	}

	bool Find(Pair creep)
	{
		for (int i = 0; i < sides.Length; i++)
		{
			Pair side = creep + sides[i];
			if (!Service.IsInRange(side) || !IsFree(Grid.instance[side]))
				continue;
			Pair[] others = { sides[(i + 1) % sides.Length], sides[(i + 2) % sides.Length], sides[(i + 3) % sides.Length] };
			CreepTutorialPattern pattern = new CreepTutorialPattern { delta1 = others[0], delta2 = others[1], delta3 = others[2],
				d1offboard = !Service.IsInRange(creep + others[0]), d2offboard = !Service.IsInRange(creep + others[1]), d3offboard = !Service.IsInRange(creep + others[2]) };
			foreach (Cell cell in Grid.instance.grid)
			{
				Pair p = new Pair(cell.gameObject);
				if (IsBottle(cell) && !IsSide(p, creep) && Service.PathExistsWithPreviewsForCreepTutorial(p.x, p.y, side.x, side.y, creep, pattern))
				{
					from = p;
					target = side;
					return true;
				}
			}
		}
		return false;
	}

	// a bottle beside the creep already helps to hold it
	static bool IsSide(Pair p, Pair creep)
	{
		return Mathf.Abs(p.x - creep.x) + Mathf.Abs(p.y - creep.y) == 1;
	}

	public override void Hook()
	{
		if (ElementControl.instance.isAnythingSelected())
		{
			PointAt(new Pair(ElementControl.instance.selected.gameObject).Equals(from) ? target : from);
			return;
		}
		if (target != null && Grid.instance[target].element is BottleElement)
		{
			Finish();
			return;
		}
		BeginAfterTurn();
	}
}
