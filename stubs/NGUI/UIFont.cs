// Stands in for NGUI's UIFont: a fixed-width font, each visible character one unit wide, each line one unit high.
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont
{
	static readonly Regex symbol = new Regex(@"\[(?:[0-9A-Fa-f]{6}|-)\]");

	internal static string StripSymbols(string text)
	{
		return symbol.Replace(text, string.Empty);
	}

	/// <summary>
	/// NGUI measures glyph widths, but here each character left after stripping colour tags (when
	/// encoding) counts as one, so "ab\n[FF0000]cde" gives (3, 2).
	/// </summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		float width = 0f;
		foreach (string line in lines)
		{
			width = Mathf.Max(width, (encoding ? StripSymbols(line) : line).Length);
		}
		return new Vector2(width, lines.Length);
	}

	// Word-wraps text so that no line shows more than lineWidth characters (0: no wrapping).
	internal string WrapText(string text, int lineWidth)
	{
		if (lineWidth <= 0) return text;
		StringBuilder result = new StringBuilder();
		foreach (string paragraph in text.Split('\n'))
		{
			if (result.Length > 0) result.Append('\n');
			string line = null;
			foreach (string word in paragraph.Split(' '))
			{
				if (line == null || StripSymbols(line + " " + word).Length <= lineWidth)
				{
					line = line == null ? word : line + " " + word;
				}
				else
				{
					result.Append(line).Append('\n');
					line = word;
				}
				while (StripSymbols(line).Length > lineWidth)
				{
					int cut = Cut(line, lineWidth);
					result.Append(line, 0, cut).Append('\n');
					line = line.Substring(cut);
				}
			}
			result.Append(line);
		}
		return result.ToString();
	}

	static int Cut(string text, int width)
	{
		int shown = 0, i = 0;
		while (i < text.Length && shown < width)
		{
			Match m = symbol.Match(text, i);
			if (m.Success && m.Index == i) i += m.Length;
			else { i++; shown++; }
		}
		return i;
	}
}
