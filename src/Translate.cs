using System;
using System.Collections.Generic;
using Game;

/// <summary>
/// Looks up the display text of a key in RuntimeData.translationDict and fills its placeholders.
/// </summary>
public static class Translate
{
	/// <summary>
	/// args are placeholder / value pairs, e.g. T("dialog.x", "@name", "Bob", "@num", 3).
	/// A key missing from the dictionary comes back as the key itself. Longer placeholders are
	/// replaced first, so "@num" does not eat the start of "@num1". A trailing odd argument is
	/// ignored.
	/// </summary>
	public static string T(string key, params object[] args)
	{
		if (key == null)
		{
			return string.Empty;
		}

		string text;
		if (!RuntimeData.translationDict.TryGetValue(key, out text) || text == null)
		{
			text = key;
		}

		if (args == null || args.Length < 2)
		{
			return text;
		}

		List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string placeholder = Convert.ToString(args[i]);
			if (!string.IsNullOrEmpty(placeholder))
			{
				pairs.Add(new KeyValuePair<string, string>(placeholder, Convert.ToString(args[i + 1])));
			}
		}
		// Stable sort, longest placeholder first.
		pairs.Sort((a, b) => b.Key.Length.CompareTo(a.Key.Length));
		for (int i = 0; i < pairs.Count; i++)
		{
			text = text.Replace(pairs[i].Key, pairs[i].Value);
		}
		return text;
	}

	/// <summary>
	/// Cash is counted in units of ten thousand: 25 gives "25" + T("keyword.tenThousand").
	/// </summary>
	public static string CurrencyStr(int amount)
	{
		return amount + T("keyword.tenThousand");
	}
}
