// Stands in for the Flurry analytics binding: events go nowhere.
using System.Collections.Generic;

public static class FlurryBinding
{
	/// <summary>
	/// These empty bodies send nothing; the real binding sends events to Flurry.
	/// </summary>
	public static void logEvent(string eventName)
	{
	}

	public static void logEventWithParameters(string eventName, string key, string value)
	{
	}

	public static void logEventWithParameters(string eventName, string key, string value, bool isTimed)
	{
	}

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
	}

	public static void endTimedEvent(string eventName)
	{
	}
}
