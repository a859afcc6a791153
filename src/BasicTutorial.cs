using UnityEngine;

// moves the player makes one after another: the bottle at from[i] goes to to[i]
public class BasicTutorial : Tutorial
{
	public Pair[] from;
	public Pair[] to;

	int step;

	public override void Begin()
	{
		step = 0;
		PointAt(from[step]);
	}

	// called after a bottle is selected and after a move completes
	public override void Hook()
	{
		if (ElementControl.instance.isAnythingSelected())
		{
			PointAt(new Pair(ElementControl.instance.selected.gameObject).Equals(from[step]) ? to[step] : from[step]);
			return;
		}
		BasicElement element = Grid.instance[to[step]].element;
		if (element is BottleElement && !element.IsPreview)
		{
			step++;
			if (step == from.Length)
			{
				Finish();
				return;
			}
		}
		PointAt(from[step]);
	}
}
