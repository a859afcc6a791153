/*
 * Moves a BasicElement to a Cell, checks movability, and handles move completion.
 */
using UnityEngine;

public interface IMove 
{
    void Move(BasicElement element, Cell target);
    void MoveComplete(Pair current);

    bool CanMove(BasicElement element);
}
