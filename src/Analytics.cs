using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Game events; the analytics service is not here, so each event goes to the log.
/// </summary>
public static class Analytics
{
	public static void LogEvent(string name, Dictionary<string, object> values = null)
	{
		string text = "event: " + name;
		if (values != null)
			text += " {" + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)) + "}";
		Debug.Log(text);
	}
}
