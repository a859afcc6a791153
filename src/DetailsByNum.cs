/*
 * Serializable pairing of a CollectionDetail with a needed count set in the inspector and a
 * runtime reached count, which callers can add to, subtract from or overwrite.
 */
using System;
using UnityEngine;

[Serializable]
public class DetailsByNum
{
	[SerializeField]
	private CollectionDetail detail;
	[SerializeField]
	private int needlessNum;

	/// <summary>
	/// Not serialized, so every new instance starts at zero.
	/// </summary>
	private int reachedNum;

	public CollectionDetail GetDetail()
	{
		return detail;
	}

	public string GetId()
	{
		return detail.GetId();
	}

	public int GetNeededNum()
	{
		return needlessNum;
	}

	public int GetReachedNum()
	{
		return reachedNum;
	}

	public void AddReachedNum(int num)
	{
		reachedNum += num;
	}

	public void RemReachedNum(int num)
	{
		reachedNum -= num;
	}

	public void SetReachedDetails(int num)
	{
		reachedNum = num;
	}
}
