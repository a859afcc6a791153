/*
 * Draws one slot of the element-hierarchy HUD in one of three modes, each starting with Hide so
 * only that mode's parts stay visible. The generation picks the sprite from HUDHierarchy's sprite
 * names and the score label, which is the element score times QuestsManager.ScoreFactor (score 5,
 * factor 2 gives "+10"). Highlight adds a child effect that plays the new-element animation and is
 * destroyed after 5 seconds. ShowHidden shows the locked sprite without a score.
 */
using UnityEngine;

public class HUDHierarchyElement : MonoBehaviour
{
    public UISprite element, glow, locked;
    public UILabel label;
    public GameObject newElementFX;

    public void Show(int generation)
    {
        Hide();

        element.spriteName = HUDHierarchy.Instance.spriteNames[generation];
        label.text = "+" + (Elements.GetScore(generation) * QuestsManager.ScoreFactor).ToString();
        element.gameObject.SetActiveRecursively(true);
        label.gameObject.SetActiveRecursively(true);
    }

    public void Highlight(int generation)
    {
        Hide();
        GameObject newElement = (GameObject)Instantiate(newElementFX);
        label.text = "+" + (Elements.GetScore(generation) * QuestsManager.ScoreFactor).ToString();
        label.gameObject.SetActiveRecursively(true);
        // Parented, then reset to unit scale and zero offset, so the effect sits exactly on this
        // slot.
        newElement.transform.parent = transform;
        newElement.transform.localScale = Vector3.one;
        newElement.transform.localPosition = Vector3.zero;
        newElement.GetComponent<HUDHierarchyFxControl>().Show(generation);
        Destroy(newElement, 5f);
    }

    public void ShowHidden(int generation)
    {
        Hide();
        locked.spriteName = HUDHierarchy.Instance.spriteNames[generation];
        locked.gameObject.SetActiveRecursively(true);
        label.gameObject.SetActiveRecursively(false);
    }

    public void Hide()
    {
        element.gameObject.SetActiveRecursively(false);
        glow.gameObject.SetActiveRecursively(false);
        locked.gameObject.SetActiveRecursively(false);
        label.gameObject.SetActiveRecursively(false);
    }
}
