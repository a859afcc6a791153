// Stands in for NGUI's UIPanel: draws the widgets under it inside clipRange.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// Clip centre (x, y) and size (z, w) in the panel's local units.
	public Vector4 clipRange;
}
