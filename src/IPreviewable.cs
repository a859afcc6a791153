/*
 * Objects that can switch into and out of a preview state.
 */
using UnityEngine;

public interface IPreviewable
{
    void MakePreview();

    void MakeNotPreview();
}
