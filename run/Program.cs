// The start: a console program doing Unity's part. It creates Futile and Main as the scene would, runs the
// player loop of the UnityEngine stand-in, and plays the script read from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Play(Console.In, Console.Out);
	}

	/// <summary>
	/// Reads the whole script before the first frame, keeping only trimmed lines that are neither
	/// blank nor starting with #. Commands then run from memory and stop once a frame sets
	/// PlayerLoop.quitting.
	/// </summary>
	public static void Play(TextReader script, TextWriter screen)
	{
		List<string> lines = new List<string>();
		string line;
		while ((line = script.ReadLine()) != null)
		{
			if (line.Trim().Length > 0 && !line.Trim().StartsWith("#"))
			{
				lines.Add(line.Trim());
			}
		}

		// Controllers plugged in at start
		int first = 0;
		// An optional first line "pads 2" gives two joystick names. They are set before the Create
		// calls below, whose Awake and Start run at once.
		if (lines.Count > 0 && lines[0].StartsWith("pads "))
		{
			string[] pads = new string[int.Parse(lines[0].Substring(5))];
			for (int i = 0; i < pads.Length; i++)
			{
				pads[i] = "Controller (XBOX 360 For Windows)";
			}
			Input.SetJoystickNames(pads);
			first = 1;
		}

		// A desktop has a documents folder, where Main keeps config.txt
		Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);

		// Create runs Awake and Start immediately, so Futile's have finished before Main's begin.
		PlayerLoop.Create<Futile>();
		PlayerLoop.Create<global::Main>();

		for (int i = first; i < lines.Count && !PlayerLoop.quitting; i++)
		{
			// Words are split on spaces with w[0] as the command. A command missing one of its
			// arguments throws when w is indexed.
			string[] w = lines[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "wait": Frames(Seconds(w[1])); break;
				// A press takes two frames. In the first the key is held, so a down check against
				// the previous frame sees it. In the second it is released, so the next press
				// counts as new.
				case "press": Input.SetKey(w[1], true); Frames(1); Input.SetKey(w[1], false); Frames(1); break;
				// "hold Space 0.5" holds for 30 frames, then releases for one more.
				case "hold": Input.SetKey(w[1], true); Frames(Seconds(w[2])); Input.SetKey(w[1], false); Frames(1); break;
				case "mouse": Mouse(F(w[1]), F(w[2])); Frames(1); break;
				case "click": Click("Mouse0", F(w[1]), F(w[2])); break;
				case "rclick": Click("Mouse1", F(w[1]), F(w[2])); break;
				case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
				case "button":
					Input.SetKey("Joystick" + w[1] + "Button" + w[2], true); Frames(1);
					Input.SetKey("Joystick" + w[1] + "Button" + w[2], false); Frames(1);
					break;
				// "axis 1 2 -1" sets "Joy1 Axis 2" to -1, and the value stays until another axis
				// command changes it.
				case "axis": Input.SetAxis("Joy" + w[1] + " Axis " + w[2], F(w[3])); Frames(1); break;
				case "screen": Screen_Print(screen); break;
				case "prefs": Prefs_Print(screen, w); break;
				case "quit": PlayerLoop.Quit(); break;
				default: throw new ArgumentException("unknown command: " + lines[i]);
			}
		}

		// The end of the input quits as closing the window does
		PlayerLoop.Quit();
		screen.Flush();
	}

	private static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Rounds to whole frames at 60 a second: 0.25 gives 15, 0.01 gives 1, and 0.005 gives 0.
	/// </summary>
	private static int Seconds(string s)
	{
		return (int)Math.Round(F(s) * 60f);
	}

	/// <summary>
	/// Stops early once a frame asks to quit, since Application.Quit only sets the flag. It then
	/// runs PlayerLoop.Quit, which calls OnApplicationQuit and saves prefs only the first time.
	/// </summary>
	private static void Frames(int count)
	{
		for (int i = 0; i < count && !PlayerLoop.quitting; i++)
		{
			PlayerLoop.Frame();
		}
		if (PlayerLoop.quitting)
		{
			PlayerLoop.Quit();
		}
	}

	// Stage point (0,0 in the middle, y up) to Unity's screen pixels
	private static void Mouse(float x, float y)
	{
		// With displayScale 1 on 1920x1080, stage point (100, -50) becomes pixel (1060, 490).
		Input.SetMousePosition(new Vector3(x * Futile.displayScale + Screen.width / 2f, y * Futile.displayScale + Screen.height / 2f, 0));
	}

	private static void Click(string button, float x, float y)
	{
		Mouse(x, y);
		Input.SetKey(button, true);
		Frames(1);
		Input.SetKey(button, false);
		Frames(1);
	}

	/// <summary>
	/// Presses at the start, moves in ten equal steps with a frame each, and releases at the end,
	/// 12 frames in all.
	/// </summary>
	private static void Drag(float x1, float y1, float x2, float y2)
	{
		Mouse(x1, y1);
		Input.SetKey("Mouse0", true);
		Frames(1);
		for (int i = 1; i <= 10; i++)
		{
			Mouse(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
			Frames(1);
		}
		Input.SetKey("Mouse0", false);
		Frames(1);
	}

	// The sounds printed by an earlier screen
	private static int _soundsSeen;

	// What a player would see: the page, the visible labels and buttons top to bottom, the sound
	private static void Screen_Print(TextWriter screen)
	{
		string page = "";
		// The page name comes from the last CPage among the stage's direct children, and stays
		// empty when there is none.
		for (int i = 0; i < Futile.stage.GetChildCount(); i++)
		{
			if (Futile.stage.GetChildAt(i) is CPage)
			{
				page = Futile.stage.GetChildAt(i).GetType().Name;
			}
		}
		screen.WriteLine("page: " + page);

		List<KeyValuePair<Vector2, string>> seen = new List<KeyValuePair<Vector2, string>>();
		Screen_Collect(Futile.stage, 1f, seen);
		// Higher y comes first, then smaller x within a row. Only exactly equal y values count as
		// one row.
		seen.Sort((a, b) => a.Key.y != b.Key.y ? b.Key.y.CompareTo(a.Key.y) : a.Key.x.CompareTo(b.Key.x));
		foreach (KeyValuePair<Vector2, string> s in seen)
		{
			screen.WriteLine(s.Value + " at " + Math.Round(s.Key.x) + " " + Math.Round(s.Key.y));
		}

		screen.WriteLine("music: " + (FSoundManager.musicName == "" ? "none" : FSoundManager.musicName) +
			" | sound " + (FSoundManager.isSoundMuted ? "muted" : "on") + " | music " + (FSoundManager.isMusicMuted ? "muted" : "on"));
		// Only sounds played since the previous screen command are printed, each name once.
		List<string> sounds = FSoundManager.soundsPlayed.GetRange(_soundsSeen, FSoundManager.soundsPlayed.Count - _soundsSeen);
		_soundsSeen = FSoundManager.soundsPlayed.Count;
		screen.WriteLine("sounds: " + (sounds.Count == 0 ? "none" : string.Join(", ", sounds.Distinct())));
		screen.Flush();
	}

	private static void Screen_Collect(FNode node, float alpha, List<KeyValuePair<Vector2, string>> seen)
	{
		// Alpha multiplies down the tree. A 0.2-alpha node inside a 0.2-alpha container ends at
		// 0.04, so it and its whole subtree are skipped.
		alpha *= node.alpha;
		if (!node.isVisible || alpha < 0.05f)
		{
			return;
		}

		Vector2 p = node.LocalToGlobal(new Vector2(0, 0));
		if (node is FButton)
		{
			// A button where a click presses it: the middle of its sprite
			Rect r = ((FButton)node).sprite.localRect;
			p = ((FButton)node).sprite.LocalToGlobal(new Vector2(r.x + r.width / 2, r.y + r.height / 2));
		}
		// A node counts as on screen when its point lies within half the screen's size of the
		// stage centre. A button's children, its label included, are never visited on their own.
		bool onScreen = Math.Abs(p.x) <= Futile.screen.halfWidth && Math.Abs(p.y) <= Futile.screen.halfHeight;
		if (node is FButton)
		{
			FButton button = (FButton)node;
			if (onScreen)
			{
				// Shows the label text in quotes with line breaks written as \n. A button with no
				// text shows its sprite element's name instead.
				string text = button.label != null && button.label.text != "" ? "\"" + button.label.text.Replace("\n", "\\n") + "\"" : button.sprite.element.name;
				seen.Add(new KeyValuePair<Vector2, string>(p, "button " + text + (button.isEnabled ? "" : " (off)")));
			}
			return;
		}
		if (node is FLabel)
		{
			if (onScreen && ((FLabel)node).text.Trim() != "")
			{
				seen.Add(new KeyValuePair<Vector2, string>(p, "label \"" + ((FLabel)node).text.Replace("\n", "\\n") + "\""));
			}
			return;
		}
		if (node is FContainer)
		{
			FContainer container = (FContainer)node;
			for (int i = 0; i < container.GetChildCount(); i++)
			{
				Screen_Collect(container.GetChildAt(i), alpha, seen);
			}
		}
	}

	private static void Prefs_Print(TextWriter screen, string[] keys)
	{
		// keys[0] is the word prefs, and every later word is a key to print.
		for (int i = 1; i < keys.Length; i++)
		{
			string key = keys[i];
			string value = "(none)";
			if (PlayerPrefs.HasKey(key))
			{
				string s = PlayerPrefs.GetString(key);
				int n = PlayerPrefs.GetInt(key);
				float f = PlayerPrefs.GetFloat(key);
				// Reads the key three ways and prints the string if it is not empty, else the
				// float if it is nonzero, else the int.
				value = s != "" ? s : (f != 0 ? f.ToString(CultureInfo.InvariantCulture) : n.ToString());
			}
			screen.WriteLine(key + " = " + value + " | crypto " + CryptoPlayerPrefs.GetInt(key));
		}
		screen.Flush();
	}
}
