/*
 * Objects that react to a touch through one parameterless callback.
 */
using UnityEngine;

public interface ITouchable 
{
    void onTouch();
}
