using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Text helpers for TextMesh labels: set text and alpha, measure, wrap and clamp.
/// Sizes are in the label's local units. A glyph of the label font is fontPixelSize pixels at a
/// tenth of a unit per pixel, times characterSize; full-width (CJK) characters are one em wide,
/// the others half an em, and a line is one em high.
/// </summary>
public static class TextControl
{
	private const float fontPixelSize = 40f;
	private const string ellipsis = "...";

	public static void SetText(this TextMesh tm, string text)
	{
		if (tm == null)
			return;
		tm.text = text ?? string.Empty;
	}

	public static void SetAlpha(TextMesh tm, float a)
	{
		if (tm == null)
			return;
		Color c = tm.color;
		tm.color = new Color(c.r, c.g, c.b, a);
	}

	/// <summary>
	/// Width of the widest line and the height of all lines.
	/// </summary>
	public static Vector2 GetSize(TextMesh tm)
	{
		if (tm == null || string.IsNullOrEmpty(tm.text))
			return Vector2.zero;
		string[] lines = tm.text.Split('\n');
		float w = 0f;
		foreach (string line in lines)
		{
			w = Mathf.Max(w, LineWidth(tm, line));
		}
		return new Vector2(w, lines.Length * Em(tm));
	}

	/// <summary>
	/// Breaks text into lines no wider than maxWidth: Latin words stay whole and break at spaces,
	/// full-width characters may break anywhere, a word longer than a line breaks by character.
	/// Line breaks already in the text are kept.
	/// </summary>
	public static string WrapText(TextMesh tm, string text, float maxWidth)
	{
		return Wrap(tm, text, maxWidth, false);
	}

	/// <summary>
	/// Breaks text into lines no wider than maxWidth at any character.
	/// </summary>
	public static string WrapText_SpaceBase(TextMesh tm, string text, float maxWidth)
	{
		return Wrap(tm, text, maxWidth, true);
	}

	/// <summary>
	/// Shortens each line of the label's text that is wider than maxWidth, ending it with "...".
	/// </summary>
	public static void ClampText(TextMesh tm, float maxWidth)
	{
		if (tm == null || string.IsNullOrEmpty(tm.text) || maxWidth <= 0f)
			return;
		string[] lines = tm.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			if (LineWidth(tm, lines[i]) <= maxWidth)
				continue;
			string line = lines[i];
			while (line.Length > 0 && LineWidth(tm, line + ellipsis) > maxWidth)
			{
				line = line.Substring(0, line.Length - 1);
			}
			lines[i] = line + ellipsis;
		}
		tm.text = string.Join("\n", lines);
	}

	private static float Em(TextMesh tm)
	{
		return tm.characterSize * fontPixelSize * 0.1f;
	}

	private static bool IsWide(char c)
	{
		return c >= 0x1100 && (c <= 0x115F || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
			|| (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6));
	}

	private static float CharWidth(TextMesh tm, char c)
	{
		return IsWide(c) ? Em(tm) : Em(tm) * 0.5f;
	}

	private static float LineWidth(TextMesh tm, string line)
	{
		float w = 0f;
		foreach (char c in line)
		{
			w += CharWidth(tm, c);
		}
		return w;
	}

	private static string Wrap(TextMesh tm, string text, float maxWidth, bool anyCharacter)
	{
		if (tm == null || string.IsNullOrEmpty(text) || maxWidth <= 0f)
			return text ?? string.Empty;

		List<string> result = new List<string>();
		foreach (string paragraph in text.Split('\n'))
		{
			StringBuilder line = new StringBuilder();
			float lineWidth = 0f;
			foreach (string token in Tokens(paragraph, anyCharacter))
			{
				float tokenWidth = LineWidth(tm, token);
				if (lineWidth + tokenWidth <= maxWidth)
				{
					line.Append(token);
					lineWidth += tokenWidth;
					continue;
				}
				if (token == " ")
				{
					// A space at the break is dropped.
					result.Add(line.ToString());
					line.Length = 0;
					lineWidth = 0f;
					continue;
				}
				if (line.Length > 0)
				{
					result.Add(line.ToString().TrimEnd(' '));
					line.Length = 0;
					lineWidth = 0f;
				}
				if (tokenWidth <= maxWidth)
				{
					line.Append(token);
					lineWidth = tokenWidth;
					continue;
				}
				// A word wider than a line is broken by character.
				foreach (char c in token)
				{
					float w = CharWidth(tm, c);
					if (line.Length > 0 && lineWidth + w > maxWidth)
					{
						result.Add(line.ToString());
						line.Length = 0;
						lineWidth = 0f;
					}
					line.Append(c);
					lineWidth += w;
				}
			}
			result.Add(line.ToString());
		}
		return string.Join("\n", result.ToArray());
	}

	/// <summary>
	/// Splits a line into the pieces a break may fall between: single characters, or Latin words,
	/// single spaces and single full-width characters.
	/// </summary>
	private static IEnumerable<string> Tokens(string line, bool anyCharacter)
	{
		StringBuilder word = new StringBuilder();
		foreach (char c in line)
		{
			if (!anyCharacter && c != ' ' && !IsWide(c))
			{
				word.Append(c);
				continue;
			}
			if (word.Length > 0)
			{
				yield return word.ToString();
				word.Length = 0;
			}
			yield return c.ToString();
		}
		if (word.Length > 0)
		{
			yield return word.ToString();
		}
	}
}
