using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The square board: size x size cells made from cellPrefab at world (x, 0, y), so world x/z are the
/// grid indices. grid[x, y] and both indexers give the same cells.
/// </summary>
public class Grid : MonoBehaviour
{
	public static Grid instance;

	public int size = 6;
	public Cell cellPrefab;
	public GameObject denyPlanePrefab;
	public TileGrid tileGrid;
	public Cell[,] grid;
	public int creepHoldSpawnTurnsLeft;

	private List<GameObject> denyPlanes = new List<GameObject>();

	private void Awake()
	{
		instance = this;
		grid = new Cell[size, size];
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++)
			{
				GameObject go = Instantiate(cellPrefab.gameObject, new Vector3(x, 0, y), Quaternion.identity) as GameObject;
				go.name = "Cell" + x + "_" + y;
				go.transform.parent = transform;
				grid[x, y] = go.GetComponent<Cell>();
			}
		tileGrid.Build(size);
	}

	public Cell this[int x, int y]
	{
		get { return grid[x, y]; }
	}

	public Cell this[Pair p]
	{
		get { return grid[p.x, p.y]; }
	}

	// Gives every cell the up/down FX that a bottle's move plays on its target cell.
	public void AddCellFX()
	{
		foreach (Cell c in grid)
		{
			GameObject fx = Instantiate(FXContainer.instance.CellUpDown, c.transform.position, Quaternion.identity) as GameObject;
			fx.transform.parent = c.transform;
		}
	}

	public static bool IsGridFull()
	{
		foreach (Cell c in instance.grid)
			if ((c.isEmpty || c.hasPreview) && !c.isBlocked)
				return false;
		return true;
	}

	public static bool IsAnyChestOnGrid()
	{
		foreach (Cell c in instance.grid)
			if (c.element is Chest)
				return true;
		return false;
	}

	public static bool IsAnyCreepOnGrid()
	{
		foreach (Cell c in instance.grid)
			if (c.element is CreepElement)
				return true;
		return false;
	}

	public List<Cell> GetFreeCells()
	{
		List<Cell> cells = new List<Cell>();
		foreach (Cell c in grid)
			if (c.isEmpty && !c.isBlocked)
				cells.Add(c);
		return cells;
	}

	public Cell GetRandomFreeCell()
	{
		List<Cell> cells = GetFreeCells();
		return cells.Count == 0 ? null : cells[Random.Range(0, cells.Count)];
	}

	/// <summary>
	/// Generation of every real bottle, -1 elsewhere.
	/// </summary>
	public int[,] getGenerationMatrix()
	{
		int[,] m = new int[size, size];
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++)
				m[x, y] = grid[x, y].element is BottleElement && !grid[x, y].hasPreview ? grid[x, y].element.Generation : -1;
		return m;
	}

	/// <summary>
	/// Marks every free cell that the selected element cannot reach.
	/// </summary>
	public void DrawDenyPlanes()
	{
		HideDenyPlanes();
		bool[,] reachable = Service.PassabilityMatrix(ElementControl.instance.selected.Position);
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++)
				if (!reachable[x, y] && grid[x, y].IsPassable)
					denyPlanes.Add(Instantiate(denyPlanePrefab, grid[x, y].transform.position + Vector3.up * Service.CellVerticalShift, Quaternion.identity) as GameObject);
	}

	public void HideDenyPlanes()
	{
		foreach (GameObject plane in denyPlanes)
			Destroy(plane);
		denyPlanes.Clear();
	}

	/// <summary>
	/// When no bottle, creep or chest is left (previews aside), the field counts as cleared and the
	/// board is refilled as at the start of a level.
	/// </summary>
	public void SpawnBottlesOnEmptyGrid()
	{
		foreach (Cell c in grid)
			if (!c.isEmpty && !c.hasPreview)
				return;
		QuestsManager.LogAction(QuestActionType.ClearField);
		Game.Instance.FillBoard();
	}
}
