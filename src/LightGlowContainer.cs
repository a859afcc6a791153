/*
 * Holds an inspector-filled array of child GameObjects and has no logic of its own.
 */
using UnityEngine;

public class LightGlowContainer : MonoBehaviour
{
	public GameObject[] Children;
}
