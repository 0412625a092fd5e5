// The host's part of the Unity stand-in (what Unity's player does): makes the GameStart scene's persistent roots,
// loads level "GameStart", then reads typed commands from standard input (or the file given as argument) and runs
// each, then one frame. Commands: frames N, wait SECONDS, mouse X Y, click X Y, drag X1 Y1 X2 Y2, key NAME[+NAME],
// type TEXT, press COMPONENT METHOD (or OBJECT:TYPE METHOD, or ... MEMBER=VALUE), show, quit; lines starting with #
// are comments. At the end of input it quits.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Both the default for new threads and the current thread use the invariant culture, so
		// "0.5" in a command, and the game's own number parsing and formatting, read the same on
		// any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		// The GameStart scene: SoundCore and Core keep themselves (DontDestroyOnLoad); the level makes GameStart.
		new GameObject("SoundCore").AddComponent<SoundCore>();
		new GameObject("Core").AddComponent<Core>();
		Application.LoadLevel("GameStart");
		Engine.Frame();

		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		// HasQuit is tested before reading, so no line is read after a quit, whether from the game
		// or from the quit command.
		while (!Engine.HasQuit && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line != string.Empty && !line.StartsWith("#"))
			{
				// The whole line is passed as well, because splitting on spaces would lose the
				// spacing inside a typed text.
				Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), line);
			}
		}
		Engine.Quit();
	}

	static void Run(string[] word, string line)
	{
		switch (word[0])
		{
			case "frames":
				// Run always ends with one frame, so N-1 here makes "frames 3" run exactly 3.
				// "frames 0" still runs one.
				Frames(int.Parse(word[1]) - 1);
				break;
			case "wait":
				// Seconds become frames at 60 per second, rounded up. For example, "wait 0.5"
				// gives 29 here plus the closing frame, which is 30.
				Frames((int)Math.Ceiling(float.Parse(word[1]) * 60f) - 1);
				break;
			case "mouse":
				Engine.MouseMove(float.Parse(word[1]), float.Parse(word[2]));
				break;
			case "click":
				Engine.MouseMove(float.Parse(word[1]), float.Parse(word[2]));
				// The button is down for exactly one frame, and the closing frame in Run sees it
				// released.
				Engine.MouseButton(0, true);
				Engine.Frame();
				Engine.MouseButton(0, false);
				break;
			case "drag":
				Engine.MouseMove(float.Parse(word[1]), float.Parse(word[2]));
				Engine.MouseButton(0, true);
				Engine.Frame();
				// The pointer moves in 10 equal steps, one frame each, and the button comes up on
				// the last point.
				for (int i = 1; i <= 10; i++)
				{
					Engine.MouseMove(Step(word[1], word[3], i), Step(word[2], word[4], i));
					Engine.Frame();
				}
				Engine.MouseButton(0, false);
				break;
			case "key":
				string[] names = word[1].Split('+');
				KeyCode[] keys = new KeyCode[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					// IsDefined rejects numbers such as "5", which TryParse would accept as a
					// KeyCode. A bad name returns before any key is pressed and before any frame
					// runs.
					if (!Enum.TryParse(names[i], true, out keys[i]) || !Enum.IsDefined(keys[i]))
					{
						Console.Error.WriteLine("unknown key: " + names[i]);
						return;
					}
				}
				foreach (KeyCode k in keys)
				{
					Engine.Key(k, true);
				}
				Engine.Frame();
				foreach (KeyCode k in keys)
				{
					Engine.Key(k, false);
				}
				break;
			case "type":
				// "type" is 4 characters, so the rest of the raw line is the text, inner spaces
				// included.
				Engine.Type(line.Substring(4).Trim());
				break;
			case "press":
				Press(word[1], word[2]);
				break;
			case "show":
				Show();
				break;
			case "quit":
				Engine.Quit();
				// Quit and unknown commands return without the closing frame.
				return;
			default:
				Console.Error.WriteLine("unknown command: " + line);
				return;
		}
		Engine.Frame();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
		}
	}

	static float Step(string from, string to, int i)
	{
		float a = float.Parse(from);
		// Linear step i of 10. For example, from 0 to 100 at i=3 gives 30.
		return a + (float.Parse(to) - a) * i / 10f;
	}

	// What an EZ GUI control does on a click: the method (private ones too) on the live component of that type, or
	// (OBJECT:TYPE) on the live object of that name. MEMBER=VALUE sets a value instead (a slider's Value). When the
	// scene has objects named after the method and none is active with its control enabled, nothing is called.
	static void Press(string typeName, string methodName)
	{
		Component c = typeName.Contains(':') ? FindOn(typeName) : Engine.FindComponent(typeName);
		if (c != null && methodName.Contains('='))
		{
			string[] set = methodName.Split('=');
			PropertyInfo p = c.GetType().GetProperty(set[0]);
			if (p == null)
			{
				Console.Error.WriteLine("no property " + typeName + "." + set[0]);
				return;
			}
			// Only the first '=' separates the member from the value. The value is converted to
			// the property's type in the invariant culture.
			p.SetValue(c, Convert.ChangeType(set[1], p.PropertyType, CultureInfo.InvariantCulture));
			return;
		}
		// Only parameterless instance methods match. A missing component also ends up here.
		MethodInfo m = c == null ? null : c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m == null)
		{
			Console.Error.WriteLine("no method " + typeName + "." + methodName);
			return;
		}
		// The check applies only when some object is named after the method.
		if (Engine.InScene(methodName) && !Array.Exists(UnityEngine.Object.FindObjectsOfType(typeof(GameObject)), o => Clickable((GameObject)o, methodName)))
		{
			Engine.Print("press " + methodName + ": the button can't be clicked");
			return;
		}
		try
		{
			m.Invoke(c, null);
		}
		catch (TargetInvocationException e)
		{
			// A script exception is reported and the run goes on.
			Console.Error.WriteLine("exception in " + typeName + "." + methodName + ": " + e.InnerException);
		}
	}

	// EZ GUI takes a click only on an active object whose control is enabled; the game names a button's object after
	// the method it calls.
	static bool Clickable(GameObject go, string name)
	{
		AutoSpriteControlBase control = (AutoSpriteControlBase)go.GetComponent(typeof(AutoSpriteControlBase));
		return go.name == name && (control == null || control.controlIsEnabled);
	}

	static Component FindOn(string objectAndType)
	{
		string[] part = objectAndType.Split(':');
		foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
		{
			// Type names are compared without namespace, and the first match wins.
			if (c.name == part[0] && c.GetType().Name == part[1])
			{
				return c;
			}
		}
		return null;
	}

	// The level, the current panel and the texts on screen.
	static void Show()
	{
		Engine.Print("show level " + Application.loadedLevelName);
		foreach (UIPanelManager manager in UnityEngine.Object.FindObjectsOfType(typeof(UIPanelManager)))
		{
			Engine.Print("show panel " + (manager.CurrentPanel == null ? "none" : manager.CurrentPanel.name));
		}
		foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
		{
			string text = c is SpriteText ? ((SpriteText)c).Text : c is AutoSpriteControlBase ? ((AutoSpriteControlBase)c).Text : c is TextMesh ? ((TextMesh)c).text : null;
			if (!string.IsNullOrEmpty(text))
			{
				// CRLF is collapsed first, so each text stays on one output line with no stray \r.
				Engine.Print("show text " + c.name + ": " + text.Replace("\r\n", "\n").Replace("\n", "\\n"));
			}
		}
	}
}
