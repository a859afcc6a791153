/*
 * Serializable data: three Pair offsets, each paired with its own bool flag.
 */
using System;

[Serializable]
public class CreepTutorialPattern
{
	public Pair delta1, delta2, delta3;
	public bool d1offboard, d2offboard, d3offboard;
}
