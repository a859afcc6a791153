using UnityEngine;

/// <summary>
/// Per-generation registry: bottle models (instances carrying a PoolObject), trail prefabs and
/// score values.
/// </summary>
public class Elements : MonoBehaviour
{
	private static Elements instance;

	public GameObject[] models;
	public GameObject[] trails;
	public int[] scores;

	private void Awake()
	{
		instance = this;
	}

	public static GameObject GetElement(int generation)
	{
		GameObject go = Instantiate(instance.models[generation]) as GameObject;
		if (go.GetComponent<PoolObject>() == null)
			go.AddComponent<PoolObject>();
		return go;
	}

	public static GameObject GetTrail(int generation)
	{
		return instance.trails[generation];
	}

	public static int GetScore(int generation)
	{
		return instance.scores[generation];
	}
}
