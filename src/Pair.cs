/*
 * Integer grid coordinate taken from a world position's x and z, with value equality.
 */
using UnityEngine;

[System.Serializable]
public class Pair
{
	public int x;
	public int y;

	public Pair(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// Rounds each axis, so (2.6, 5, -1.4) becomes (3, -1); ToVector3 later puts y at 0.
	/// </summary>
	public Pair(Vector3 position) : this(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.z))
	{
	}

	public Pair(GameObject go) : this(go.transform.position)
	{
	}

	public static Pair operator +(Pair a, Pair b)
	{
		return new Pair(a.x + b.x, a.y + b.y);
	}

	public Vector3 ToVector3()
	{
		return new Vector3(x, 0, y);
	}

	public override bool Equals(object obj)
	{
		Pair p = obj as Pair;
		return p != null && p.x == x && p.y == y;
	}

	public override int GetHashCode()
	{
		// Equal pairs hash alike; for example (1, 2) gives 397 ^ 2 = 399.
		return x * 397 ^ y;
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
