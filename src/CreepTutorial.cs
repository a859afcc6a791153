using UnityEngine;

// shows a bottle that can reach the cell at targetDelta from the creep's cell while the pattern
// cells around the creep count as taken, then that cell
public class CreepTutorial : Tutorial
{
	public Pair creep;
	public Pair targetDelta;
	public CreepTutorialPattern pattern;

	Pair target;

	public override void Begin()
	{
		target = creep + targetDelta;
		for (int x = 0; x < Grid.instance.size; x++)
		{
			for (int y = 0; y < Grid.instance.size; y++)
			{
				BasicElement element = Grid.instance[x, y].element;
				if (element is BottleElement && !element.IsPreview && Service.PathExistsWithPreviewsForCreepTutorial(x, y, target.x, target.y, creep, pattern))
				{
					PointAt(new Pair(x, y));
					return;
				}
			}
		}
	}

	public override void Hook()
	{
		if (ElementControl.instance.isAnythingSelected())
		{
			PointAt(target);
			return;
		}
		BasicElement element = Grid.instance[target].element;
		if (element is BottleElement && !element.IsPreview)
		{
			Finish();
			return;
		}
		Begin();
	}
}
