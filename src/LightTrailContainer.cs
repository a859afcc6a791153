using UnityEngine;

public class LightTrailContainer : MonoBehaviour
{
	// one arm per LightAbility.Sides, stretched along its local z by the cell count
	public Transform[] arms;
	public float lifeTime = 1f;

	int[] lengths = new int[4];

	public void SetLenghtToDirection(LightAbility.Sides side, int cells)
	{
		lengths[(int)side] = cells;
		Vector3 scale = arms[(int)side].localScale;
		scale.z = cells;
		arms[(int)side].localScale = scale;
	}

	public void RunLightning()
	{
		for (int i = 0; i < arms.Length; i++)
		{
			arms[i].gameObject.SetActiveRecursively(lengths[i] > 0);
		}
		Destroy(gameObject, lifeTime);
	}
}
