/*
 * Hits or deletes a BasicElement over a time, with an optional callback.
 */
using UnityEngine;

public interface IDestroy
{
    void Hit(BasicElement element, float time, Callback callback = null);

    void Delete(BasicElement element, float time, Callback callback = null);
}
