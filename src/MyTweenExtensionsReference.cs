/*
 * Holds a public TweenExtensions reference on a scene object.
 */
using UnityEngine;

public class MyTweenExtensionsReference : MonoBehaviour
{
	public TweenExtensions myTE;
}
