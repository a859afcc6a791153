/*
 * Items that expose a name and a text for localization.
 */
using UnityEngine;

public interface ILocalizationItem 
{
    string GetName();
    string GetText();
}
