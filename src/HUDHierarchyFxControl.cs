/*
 * Puts the generation's textures from two parallel arrays on the element and glow renderers, then
 * plays "NewElement".
 */
using UnityEngine;

public class HUDHierarchyFxControl : MonoBehaviour
{
    public Texture[] textureBase, glowBase;
    public Renderer Element, Glow;
    public Animation anim;

    public void Show(int generation)
    {
        Element.material.mainTexture = textureBase[generation];
        Glow.material.mainTexture = glowBase[generation];
        anim.Play("NewElement");
    }
}
