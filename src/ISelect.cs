/*
 * Selects and deselects a BasicElement on request.
 */
using UnityEngine;

public interface ISelect 
{
    void Select(BasicElement element);

    void Deselect(BasicElement element);
}
