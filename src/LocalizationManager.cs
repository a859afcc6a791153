/*
 * Looks up display texts by key, loading the whole file on the first lookup and falling back to
 * the key itself when no text is found. A missing file leaves an empty table, so every lookup then
 * returns its key.
 */
using System;
using System.Collections.Generic;
using System.IO;

// texts come from Localization.txt beside the assembly: one "key<TAB>text" a line, \n for a line break
public static class LocalizationManager
{
	private static Dictionary<string, string> texts;

	public static string GetText(string key)
	{
		if (texts == null)
		{
			Load(Path.Combine(AppContext.BaseDirectory, "Localization.txt"));
		}

		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// Numeric ids share the same table, e.g. id 12 looks up the key "12".
	/// </summary>
	public static string GetText(int id)
	{
		return GetText(id.ToString());
	}

	private static void Load(string path)
	{
		texts = new Dictionary<string, string>();
		if (!File.Exists(path))
		{
			return;
		}

		foreach (string line in File.ReadAllLines(path))
		{
			int tab = line.IndexOf('\t');
			// tab > 0 skips lines with no tab or an empty key; when a key repeats, its last line
			// wins.
			if (tab > 0)
			{
				texts[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
			}
		}
	}
}
