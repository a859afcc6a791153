/*
 * Plain data holder pairing a remaining turn count with an integer array.
 */
using UnityEngine;

public class Penalty {
	public int turnsLeft;
	public int[] penalty;
}
