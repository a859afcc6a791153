// Stands in for NGUI's UITexture: a widget drawing a material.
using UnityEngine;

public class UITexture : UIWidget
{
	public Material material;
}
