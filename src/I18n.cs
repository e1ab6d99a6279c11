using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translated strings, read at first use from the English strings file in Resources (key=text, one a line);
/// an unknown key comes back as itself.
/// </summary>
public static class I18n
{
	private static Dictionary<string, string> strings;

	public static string GetString(string key)
	{
		if (strings == null)
		{
			strings = new Dictionary<string, string>();
			TextAsset file = (TextAsset)Resources.Load("I18n/en", typeof(TextAsset));
			foreach (string line in file.text.Split('\n'))
			{
				int split = line.IndexOf('=');
				if (split > 0) strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
			}
		}
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}
}
