/*
 * Inspector-set data for a collection detail; its ID is the object's name and its title comes back
 * localized.
 */
using UnityEngine;

public class CollectionDetail : MonoBehaviour
{
	[SerializeField]
	private string icon;
	[SerializeField]
	private string title;
	[SerializeField]
	private int spawnChance;

	public string GetId()
	{
		return gameObject.name;
	}

	public string GetIcon()
	{
		return icon;
	}

	public string GetTitle()
	{
		return title.Localized();
	}

	public int GetSpawnChance()
	{
		return spawnChance;
	}
}
