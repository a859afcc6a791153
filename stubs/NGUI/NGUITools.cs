// Stands in for NGUI's NGUITools: the colour encoding used in label markup.
using UnityEngine;

public static class NGUITools
{
	public static string EncodeColor(Color c)
	{
		return string.Format("{0:X2}{1:X2}{2:X2}", Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f), Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f), Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f));
	}
}
