using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// English texts by key, from the key=value file Resources/strings; an unknown key gives the key
/// back.
/// </summary>
public static class Localizator
{
	static Dictionary<string, string> strings;

	public static string s(string key)
	{
		if (strings == null)
		{
			strings = new Dictionary<string, string>();
			TextAsset file = Resources.Load("strings") as TextAsset;
			foreach (string line in file.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
		string value;
		return strings.TryGetValue(key, out value) ? value : key;
	}
}
