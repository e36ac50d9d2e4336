// The host's command driver: starts the engine on the main menu and runs one typed command at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds no state of its own: every command works through the Host's shared state, so Start must
/// run before the first Run.
/// </summary>
public static class Driver
{
	public static void Start(string prefsPath)
	{
		// The host is cleared first, then the prefs path and the scene builders are set before the
		// main menu is loaded and advanced by one step.
		Host.Reset();
		Host.PrefsPath = prefsPath;
		MenuScene.Register();
		LevelScenes.Register();
		Host.LoadScene("SCN_MainMenu");
		Host.Step();
	}

	// Runs one command; returns what it prints (empty when it prints nothing).
	public static string Run(string command)
	{
		// Null separators split on any whitespace, and the limit of two keeps the argument whole,
		// so "type hello world" gives "type" and "hello world"; a blank command gives no words.
		string[] words = command.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return "";
		}
		string argument = words.Length > 1 ? words[1].Trim() : "";
		// Any exception from a command, such as float.Parse on a bad number, comes back as "error:
		// " text instead of escaping to the caller.
		try
		{
			switch (words[0])
			{
				case "wait":
					Host.Run(Number(argument));
					return "";
				case "tap":
					return Tap(argument);
				case "swipe":
					Swipe();
					return "";
				// The press uses the same default point as tap and stays down while the host runs
				// for the given amount, then it is released.
				case "hold":
					Press(Screen.width * 0.75f, Screen.height * 0.5f);
					Host.Run(Number(argument));
					Release();
					return "";
				case "click":
					return Click(argument);
				case "type":
					Host.Type(argument);
					Host.Step();
					return "";
				case "show":
					return Show();
				case "pref":
					return Pref(argument);
				case "where":
					return Where(argument);
				case "quit":
					return "";
				default:
					return "unknown command: " + words[0] + " (wait, tap, swipe, hold, click, type, show, pref, where, quit)";
			}
		}
		catch (Exception e)
		{
			return "error: " + e.Message;
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Each press or release costs one host step, so the changed mouse state is seen before the
	/// next command runs.
	/// </summary>
	static void Press(float x, float y)
	{
		Host.MousePosition = new Vector2(x, y);
		Host.MouseHeld = true;
		Host.Step();
	}

	static void Release()
	{
		Host.MouseHeld = false;
		Host.Step();
	}

	// A press and release at one point: the middle-right of the screen unless X Y are given.
	static string Tap(string argument)
	{
		// On a 1920x1080 screen the default point is (1440, 540).
		float x = Screen.width * 0.75f;
		float y = Screen.height * 0.5f;
		if (argument.Length > 0)
		{
			string[] xy = argument.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// Anything other than exactly two numbers returns the usage text, and nothing is
			// pressed.
			if (xy.Length != 2)
			{
				return "usage: tap [X Y]";
			}
			x = Number(xy[0]);
			y = Number(xy[1]);
		}
		Press(x, y);
		Release();
		return "";
	}

	// A press that moves right by a tenth of the screen width over three frames, then a release.
	static void Swipe()
	{
		float x = Screen.width * 0.4f;
		float y = Screen.height * 0.5f;
		Press(x, y);
		for (int i = 1; i <= 3; i++)
		{
			// With a width of 1000 the press starts at x = 400 and moves to about 433.3, 466.7 and
			// 500.
			Host.MousePosition = new Vector2(x + Screen.width * 0.1f * i / 3f, y);
			Host.Step();
		}
		Release();
	}

	static string Click(string name)
	{
		// The first active object with the name that carries a control wins; a disabled control
		// returns at once without looking further.
		foreach (GameObject go in Host.SceneObjects)
		{
			if (go.name == name && go.activeInHierarchy)
			{
				AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
				if (control != null)
				{
					if (!control.controlIsEnabled)
					{
						return name + " is disabled";
					}
					control.Click();
					Host.Step();
					return "";
				}
			}
		}
		return "no active control named " + name;
	}

	// The scene, the visible panels with their texts, the menu's screen in view, the items of the
	// scroll lists shown (the snapped one marked) and the labels drawn.
	static string Show()
	{
		StringBuilder text = new StringBuilder("scene " + Application.loadedLevelName);
		// Texts are grouped under their nearest ancestor that has a UIPanelBase; texts with no
		// such ancestor are listed as loose.
		Dictionary<GameObject, List<string>> panelTexts = new Dictionary<GameObject, List<string>>();
		List<GameObject> panels = new List<GameObject>();
		List<string> loose = new List<string>();
		foreach (GameObject go in Host.SceneObjects)
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			UIPanelBase panel = go.GetComponent<UIPanelBase>();
			if (panel != null)
			{
				panels.Add(go);
				// A child text may be met before its panel, and its entry would already have
				// created this key, so the key is only added when it is missing.
				if (!panelTexts.ContainsKey(go))
				{
					panelTexts[go] = new List<string>();
				}
				UIInteractivePanel camera = panel as UIInteractivePanel;
				if (go.name == "Panel_Camera" && camera != null && !string.IsNullOrEmpty(camera.LastTransition))
				{
					text.Append("\nscreen " + camera.LastTransition);
				}
			}
			UIScrollList list = go.GetComponent<UIScrollList>();
			if (list != null)
			{
				List<string> items = new List<string>();
				// Items are read by index from 0 until GetItem returns null, and the snapped item
				// is wrapped in brackets.
				for (IUIListObject item = list.GetItem(0); item != null; item = list.GetItem(item.Index + 1))
				{
					items.Add(item == list.SnappedItem ? "[" + item.name + "]" : item.name);
				}
				text.Append("\nlist " + go.name + ": " + string.Join(", ", items.ToArray()));
			}
			SpriteText spriteText = go.GetComponent<SpriteText>();
			if (spriteText != null)
			{
				Transform owner = go.transform.parent;
				while (owner != null && owner.GetComponent<UIPanelBase>() == null)
				{
					owner = owner.parent;
				}
				string entry = go.name + "=\"" + spriteText.Text + "\"";
				if (owner == null)
				{
					loose.Add(entry);
				}
				else
				{
					if (!panelTexts.ContainsKey(owner.gameObject))
					{
						panelTexts[owner.gameObject] = new List<string>();
					}
					panelTexts[owner.gameObject].Add(entry);
				}
			}
		}
		foreach (GameObject panel in panels)
		{
			text.Append("\npanel " + panel.name);
			// Every panel in the list got a key when it was added, so this lookup always finds
			// one.
			if (panelTexts[panel].Count > 0)
			{
				text.Append(": " + string.Join(", ", panelTexts[panel].ToArray()));
			}
		}
		if (loose.Count > 0)
		{
			text.Append("\ntexts: " + string.Join(", ", loose.ToArray()));
		}
		foreach (string label in Host.Labels)
		{
			text.Append("\nlabel " + label);
		}
		return text.ToString();
	}

	static string Pref(string key)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return key + " is not set";
		}
		// Saved as an int, a float or a string: the getter of another type gives its default.
		int number = PlayerPrefs.GetInt(key, int.MinValue);
		if (number != int.MinValue)
		{
			return key + " = " + number;
		}
		float real = PlayerPrefs.GetFloat(key, float.NaN);
		if (!float.IsNaN(real))
		{
			// The invariant culture keeps the decimal point as '.', whatever the machine's locale.
			return key + " = " + real.ToString(CultureInfo.InvariantCulture);
		}
		return key + " = " + PlayerPrefs.GetString(key);
	}

	static string Where(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Host.SceneObjects)
		{
			// The first match is kept and is replaced only when it is inactive and a later one is
			// active, so among several active objects the first wins.
			if (go.name == name && (found == null || (!found.activeInHierarchy && go.activeInHierarchy)))
			{
				found = go;
			}
		}
		if (found == null)
		{
			return "no object named " + name;
		}
		Vector3 p = found.transform.position;
		// "0.##" keeps at most two decimals and drops trailing zeros: 12.5 prints as "12.5" and
		// 3.0 as "3".
		return string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.##}, {2:0.##}, {3:0.##}){4}", name, p.x, p.y, p.z, found.activeInHierarchy ? "" : " (inactive)");
	}
}
