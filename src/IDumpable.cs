/*
 * Objects that save their state to a Hashtable and restore it from one.
 */
using UnityEngine;
using System.Collections;

public interface IDumpable{
	Hashtable SaveToDump();
	void LoadFromDump(Hashtable dump);
}
