using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part of the game: registers the prefabs and scenes, loads "Menu" and passes the
/// player's typed commands on as touches, one command a line.
/// </summary>
public static class Host
{
	/// <summary>
	/// Each area adds the reset of its own static state when it registers.
	/// </summary>
	public static System.Action ResetStatics;

	public static void Main()
	{
		Setup();
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			System.Console.WriteLine("> " + line.Trim());
			System.Console.Write(Run(line));
		}
	}

	public static void Setup()
	{
		var reset = ResetStatics;
		ResetStatics = null;
		if (reset != null)
			reset();
		Engine.Reset();
		MenuScene.Register();
		FightScene.Register();
		WeaponsSetup.RegisterPrefabs();
		SceneManager.LoadScene("Menu");
	}

	/// <summary>
	/// Runs one command and returns what it prints; the game's log goes out as it happens.
	/// </summary>
	public static string Run(string command)
	{
		string[] p = command.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		string arg = p.Length > 1 ? string.Join(" ", p.Skip(1)) : "";
		switch (p.Length > 0 ? p[0] : "")
		{
			case "click":
				Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => Named(b.transform, arg) && b.enabled);
				if (button == null)
					return "nothing clickable named " + arg + "\n";
				button.onClick.Invoke();
				return "";
			case "down":
			case "up":
				EventTrigger trigger = Object.FindObjectsOfType<EventTrigger>().FirstOrDefault(t => t.gameObject.name == arg && t.enabled);
				if (trigger == null)
					return "no touch area named " + arg + "\n";
				if (p[0] == "down")
					trigger.OnPointerDown(new PointerEventData(null));
				else
					trigger.OnPointerUp(new PointerEventData(null));
				return "";
			case "stick":
				CnControls.SimpleJoystick stick = Object.FindObjectOfType<CnControls.SimpleJoystick>();
				if (stick == null || !stick.enabled)
					return "the stick is not on screen\n";
				stick.Move(ReadVector(p));
				return "";
			case "tilt":
				foreach (var accel in Resources.FindObjectsOfTypeAll<CnControls.AccelerometerControl>())
					accel.Value = ReadVector(p);
				return "";
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return "";
			case "screen":
				return ScreenText();
		}
		return "commands: click NAME, down NAME, up NAME, stick X Y, tilt X Y, wait S, screen\n";
	}

	/// <summary>
	/// A name may be a path from an ancestor, "shop_cell6/shop_popup_money_cell_buy".
	/// </summary>
	static bool Named(Transform t, string path)
	{
		string[] names = path.Split('/');
		for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.gameObject.name != names[i])
				return false;
		return true;
	}

	static Vector2 ReadVector(string[] p)
	{
		return new Vector2(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
	}

	static string ScreenText()
	{
		var sb = new StringBuilder();
		foreach (Text text in Object.FindObjectsOfType<Text>())
			if (text.enabled && !string.IsNullOrEmpty(text.text))
				sb.AppendLine(text.gameObject.name + ": " + text.text.Replace("\n", " | "));
		sb.Append("buttons:");
		foreach (Button b in Object.FindObjectsOfType<Button>())
			sb.Append(" " + b.gameObject.name + (b.enabled ? "" : "(locked)"));
		sb.AppendLine();
		foreach (EventTrigger t in Object.FindObjectsOfType<EventTrigger>())
			if (t.GetComponent<Button>() == null)
				sb.AppendLine("touch area: " + t.gameObject.name + (t.enabled ? "" : "(locked)"));
		if (Dordevel.Popup.IsVisible())
			sb.AppendLine("a popup is open");
		return sb.ToString();
	}
}
