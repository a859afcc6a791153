// Stands in for NGUI's UIPanel (renamed UINGUIPanel here): draws the widgets under it inside clipRange.
using UnityEngine;

public class UINGUIPanel : MonoBehaviour
{
	// Clip centre (x, y) and size (z, w) in the panel's local units.
	public Vector4 clipRange;
}
