/*
 * Removes a bottle from the board. It runs the optional callback, deselects the bottle and turns
 * off its collider, then shrinks it to nothing over the given time. Its grid cell and preview are
 * freed at once, and the bottle's own destroy time bonus is added to the main timer. Hit and
 * Delete behave the same.
 */
using UnityEngine;

public class BottleDestroy : IDestroy
{
    public float timeBonus = 0.2f;

    public void Hit(BasicElement element, float time)
    {
        Hit(element, time, null);
    }
    public void Hit(BasicElement element, float time, Callback callback)
    {
        Delete(element, time, callback);
    }

    public void Delete(BasicElement element, float time)
    {
        Delete(element, time, null);
    }
    public void Delete(BasicElement element, float time, Callback callback)
    {
        if (callback != null)
            callback();
        element.Deselect();
        element.gameObject.collider.enabled = false;
        iTween.ScaleTo(element.gameObject, Vector3.zero, time);
        Pair p = new Pair(element.gameObject);
        Grid.instance[p].element = null;
        Game.MainTimer.AddTime(((BottleElement)element).timeBonusForDestroy);

        if(Grid.instance[p].preview != null)
            Object.Destroy(Grid.instance[p].preview);

        // Destruction waits the same time as the scale tween, so the shrink finishes first.
        Object.Destroy(element.gameObject, time);//продовжуємо вмирати
    }
}
