using UnityEngine;

/// <summary>
/// The board floor: one tile per cell at the cell's position. A tile can be hidden (while a bottle
/// travels to its cell) or shown broken.
/// </summary>
public class TileGrid : MonoBehaviour
{
	public GameObject tilePrefab;
	public GameObject brokenTilePrefab;

	private GameObject[,] tiles;
	private GameObject[,] brokenTiles;

	public void Build(int size)
	{
		tiles = new GameObject[size, size];
		brokenTiles = new GameObject[size, size];
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++)
			{
				tiles[x, y] = Instantiate(tilePrefab, new Vector3(x, 0, y), Quaternion.identity) as GameObject;
				tiles[x, y].transform.parent = transform;
			}
	}

	public void SetCellVisible(int x, int y, bool visible)
	{
		tiles[x, y].active = visible;
	}

	public void SetCellVisible(Vector3 worldPos, bool visible)
	{
		Pair p = new Pair(worldPos);
		SetCellVisible(p.x, p.y, visible);
	}

	public void SetTileType(int x, int y, TileType type)
	{
		if (brokenTiles[x, y] != null)
			Destroy(brokenTiles[x, y]);
		if (type == TileType.Broken)
		{
			brokenTiles[x, y] = Instantiate(brokenTilePrefab, new Vector3(x, 0, y), Quaternion.identity) as GameObject;
			brokenTiles[x, y].transform.parent = transform;
		}
	}
}
