/*
 * Switches the chest's tint between red and blue by setting _TintColor on the renderer's second
 * material, which must exist.
 */
using UnityEngine;
public class ColorChest : MonoBehaviour {
	
	public  Color  blueColor;
	public  Color  redColor;
	public  Renderer  render;
	public void SetRedColor(){
		render.materials[1].SetColor("_TintColor", redColor);
	}
	public void SetBlueColor(){
		render.materials[1].SetColor("_TintColor", blueColor);
	}
}
