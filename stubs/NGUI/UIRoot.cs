// Stands in for NGUI's UIRoot: the top of a UI tree, with the virtual screen height it lays out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// Virtual UI height; 0 uses the screen height.
	public int manualHeight;
}
