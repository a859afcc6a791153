using UnityEngine;

// moves the player makes one after another; each is taken from the board as it stands: a bottle
// that can move to a free cell beside the most bottles (and previews) of its generation
public class BasicTutorial : Tutorial
{
	public int moves = 2;

	int step;
	Pair from, to;

	public override void Begin()
	{
		from = to = null;
		int best = -1;
		foreach (Cell bottle in Grid.instance.grid)
		{
			if (!IsBottle(bottle))
				continue;
			foreach (Cell cell in Grid.instance.grid)
			{
				int alike = Alike(cell, bottle);
				if (alike > best && IsFree(cell) && Service.PathExists(bottle.transform.position, cell.transform.position))
				{
					best = alike;
					from = new Pair(bottle.gameObject);
					to = new Pair(cell.gameObject);
				}
			}
		}
		PointAt(from);
	}

	// bottles and previews of the mover's generation beside the cell, the mover left out
	static int Alike(Cell cell, Cell mover)
	{
		int count = 0;
		Pair p = new Pair(cell.gameObject);
		foreach (Pair side in sides)
		{
			Pair n = p + side;
			if (Service.IsInRange(n) && Grid.instance[n] != mover
				&& Grid.instance[n].element is BottleElement && Grid.instance[n].element.Generation == mover.element.Generation)
				count++;
		}
		return count;
	}

	// called after a bottle is selected and after a move completes
	public override void Hook()
	{
		if (ElementControl.instance.isAnythingSelected())
		{
			PointAt(new Pair(ElementControl.instance.selected.gameObject).Equals(from) ? to : from);
			return;
		}
		if (to != null && Grid.instance[to].element is BottleElement)
		{
			step++;
			if (step == moves)
			{
				Finish();
				return;
			}
		}
		BeginAfterTurn();
	}
}
