/*
 * Represents one board square: it owns the element standing on it, spawns bottles, creeps and
 * chests from its prefabs as children, and turns taps into moves, chest openings or selection.
 * Blocking a cell also switches its tile in the grid's tile map between broken and default. A
 * creep arrives as a preview with a marker, is born through BornCreep's effect, whose animation
 * event makes it real, and AssignElement moves it between cells.
 */
using UnityEngine;

/// <summary>
/// One board square. elementPrefab holds the bottle (0), creep (1), preview marker (2) and chest (3)
/// prefabs. A previewed cell holds a preview element and the marker object in preview.
/// </summary>
public class Cell : MonoBehaviour, ITouchable
{
	public GameObject[] elementPrefab;
	public GameObject tile;
	public GameObject preview;

	private BasicElement currentElement;
	private bool blocked;
	private readonly Vector3 creepBornFXShift = new Vector3(0f, 0.85f, -0.67f);

	public bool isBlockedForMove { get; set; }
	public bool IsCreepWay { get; set; }
	public bool isCreepPosition { get; set; }

	public BasicElement element
	{
		get { return currentElement; }
		set
		{
			currentElement = value;
			// Setting anything but a creep clears the creep-position mark, so it is also cleared
			// when a creep leaves and the cell is set to null.
			if (!(value is CreepElement))
				isCreepPosition = false;
		}
	}

	public bool isEmpty { get { return element == null; } }
	public bool hasPreview { get { return element != null && element.IsPreview; } }
	public bool HasCreep { get { return element is CreepElement && !element.IsPreview; } }
	/// <summary>
	/// A preview counts as free, so paths may run through predicted cells; broken tiles and creep
	/// ways never do.
	/// </summary>
	public bool IsPassable { get { return (isEmpty || hasPreview) && !isBlocked && !IsCreepWay; } }

	public bool isBlocked
	{
		get { return blocked; }
		set
		{
			blocked = value;
			Pair p = new Pair(gameObject);
			Grid.instance.tileGrid.SetTileType(p.x, p.y, value ? TileType.Broken : TileType.Default);
		}
	}

	public void onTouch()
	{
		if (isEmpty || hasPreview)
		{
			// A tap on an empty or previewed cell only matters while something is selected: the
			// selected element is moved here.
			if (ElementControl.instance.isAnythingSelected())
				ElementControl.instance.selected.Move(this);
		}
		else if (element is Chest)
			((Chest)element).Open();
		else
			element.Select();
	}

	private GameObject Spawn(int prefab)
	{
		GameObject go = Instantiate(elementPrefab[prefab], transform.position, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		return go;
	}

	private void AddPreviewMarker()
	{
		preview = Spawn(2);
	}

	public void CreateElement(int generation)
	{
		BottleElement bottle = Spawn(0).GetComponent<BottleElement>();
		bottle.SetModel(generation);
		element = bottle;
	}

	public void AddElementPreview(int generation)
	{
		CreateElement(generation);
		element.MakePreview();
		AddPreviewMarker();
	}

	public void AddCreep()
	{
		CreepElement creep = Spawn(1).GetComponent<CreepElement>();
		creep.SetPosition(new Pair(gameObject));
		creep.MakePreview();
		element = creep;
		AddPreviewMarker();
	}

	public void BornCreep()
	{
		Destroy(preview);
		GameObject fx = Instantiate(FXContainer.instance.creepStart, transform.position + creepBornFXShift, Quaternion.identity) as GameObject;
		fx.animation.Play("StartCreep");
		Destroy(fx, fx.animation["StartCreep"].length);
	}

	// Animation event of the creep birth FX.
	public void AddCreepPrefab()
	{
		if (element is CreepElement && element.IsPreview)
			((CreepElement)element).MakeNotPreview();
	}

	public void AssignElement(CreepElement creep)
	{
		Cell old = Grid.instance[creep.GetCurrentPosition()];
		// Clears the old cell only if it still holds this creep, so something placed there
		// meanwhile stays.
		if (old != this && old.element == creep)
			old.element = null;
		creep.SetPosition(new Pair(gameObject));
		element = creep;
		isCreepPosition = true;
		creep.transform.parent = transform;
	}

	public void CreateChest(int grade, ChestType type, bool autoOpen)
	{
		Chest chest = Spawn(3).GetComponent<Chest>();
		element = chest;
		chest.CreateChest(grade, type, autoOpen);
	}
}
