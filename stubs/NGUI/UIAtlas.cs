// Stands in for NGUI's UIAtlas: the sprite sheet sprites are taken from.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
