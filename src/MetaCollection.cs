/*
 * Holds an entry's detail count, set in the inspector, and a reached count set by callers; the
 * object's name is its id.
 */
using UnityEngine;

public class MetaCollection : MonoBehaviour
{
	[SerializeField]
	private int detailNum;

	private int reachedDetailNum;

	public string GetId()
	{
		return gameObject.name;
	}

	public int GetDetailNum()
	{
		return detailNum;
	}

	public int GetReachedDetailNum()
	{
		return reachedDetailNum;
	}

	public void SetReachedDetailNum(int num)
	{
		reachedDetailNum = num;
	}
}
