// Stands in for the AudioController sound plug-in: plays nothing, keeps the volume of each category.
using System.Collections.Generic;

public static class AudioController
{
	static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

	public static void Play(string audioId)
	{
	}

	public static void Play(string audioId, float volume, float delay)
	{
	}

	public static void SetCategoryVolume(string category, float volume)
	{
		categoryVolumes[category] = volume;
	}

	public static float GetCategoryVolume(string category)
	{
		float volume;
		return categoryVolumes.TryGetValue(category, out volume) ? volume : 1f;
	}
}
