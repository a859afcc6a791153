/// <summary>
/// Lets a key be written as "Key".Localized(), which forwards to LocalizationManager.GetText.
/// </summary>
public static class LocalizationExtentions
{
	public static string Localized(this string key)
	{
		return LocalizationManager.GetText(key);
	}
}
