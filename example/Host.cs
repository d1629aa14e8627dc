// Drives the windows as the Unity player and a person would: typed commands become clicks, keys, mouse
// moves and frames; `show` prints what a window shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Holds the windows in number order; every command advances all of them together, so networked
/// windows stay in step frame by frame.
/// </summary>
public class Host
{
	public readonly List<Engine> Windows = new List<Engine>();

	public Host(int windows = 1, string prefsPath = "PlayerPrefs.txt", int seed = 1)
	{
		// All windows read and write this one file, so the path is set before any Engine is built.
		PlayerPrefs.Path = prefsPath;
		// Engine.All is static, so windows from an earlier Host would otherwise stay in it.
		Engine.All.Clear();
		// Every window gets the same seed, so the Random sequences of the windows match.
		for (int i = 1; i <= windows; i++) Windows.Add(new Engine(i, seed, Scenes.Prefabs, Scenes.Levels(), "MainMenu"));
		// One first frame runs Start and OnGUI, so Shown already lists the menu before the first
		// command.
		foreach (Engine window in Windows) window.Frame();
	}

	public string Command(string line)
	{
		// An optional "N:" prefix picks the window, then the verb and the rest: "2: click Play"
		// gives window 2, verb "click" and argument "Play". A blank line fails the match, because
		// \S+ needs at least one character.
		Match m = Regex.Match(line.Trim(), @"^(?:(\d+):\s*)?(\S+)\s*(.*)$");
		if (!m.Success) return "";
		// Window numbers start at 1. A number beyond the list throws ArgumentOutOfRangeException
		// instead of returning a message.
		Engine w = Windows[m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : 0];
		string verb = m.Groups[2].Value, arg = m.Groups[3].Value, output = "";
		int frames = 1;
		switch (verb)
		{
			case "click": output = Click(w, arg); break;
			case "hover": output = Mouse(w, arg, "OnMouseEnter", "OnMouseOver"); break;
			case "type": w.Typed = arg; break;
			case "press": w.Input.Press(Key(arg)); break;
			case "hold": w.Input.Hold(Key(arg)); break;
			case "release": w.Input.Release(Key(arg)); break;
			case "mouse":
				string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				w.Input.Mouse(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture));
				break;
			// Converts seconds to frames: "wait 1" gives 1 / 0.02 = 50 frames, and "wait 0" still
			// runs one frame.
			case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.DeltaTime)); break;
			case "show": break;
			default: return "unknown command: " + verb;
		}
		for (int i = 0; i < frames; i++)
			foreach (Engine window in Windows) window.Frame();
		// Show reads the screen after the frame has run, so it reflects what the command caused.
		if (verb == "show") output = arg == "" ? Show(w) : ShowObject(w, arg);
		return output;
	}

	/// <summary>
	/// A single digit maps onto the Alpha keys: "3" gives Alpha1 + 2 = Alpha3. Other names are
	/// parsed case-insensitively, so "escape" gives Escape.
	/// </summary>
	static KeyCode Key(string name) =>
		name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha1 + (name[0] - '1') : Enum.Parse<KeyCode>(name, true);

	// The GUI button of that text or texture name; else the GUITexture object so named.
	static string Click(Engine w, string text)
	{
		// Shown is the screen from the last frame, so only a button drawn then can be clicked. The
		// " (" form matches a button that GUI.Record tagged with a colour.
		if (w.Shown.Any(l => l == "Button: " + text || l.StartsWith("Button: " + text + " (")))
		{
			w.Click = text;
			return "";
		}
		// Otherwise a full mouse click is sent to the GUITexture object, in the order enter, down,
		// up, exit.
		return Mouse(w, text, "OnMouseEnter", "OnMouseDown", "OnMouseUp", "OnMouseExit");
	}

	static string Mouse(Engine w, string name, params string[] messages)
	{
		GameObject target = w.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.guiTexture && g.guiTexture.enabled);
		if (target == null) return "nothing to click: " + name;
		// Run sets Engine.Current so that static Unity calls made by the handlers reach this
		// window. It also reports their exceptions instead of letting them throw.
		w.Run(() => { foreach (string message in messages) w.Send(target, message); });
		return "";
	}

	static string Show(Engine w)
	{
		if (w.Closed) return "window " + w.Number + ": closed";
		var lines = new List<string> { "window " + w.Number + ": " + w.LevelName };
		lines.AddRange(w.Shown);
		foreach (GameObject g in w.Objects.Where(g => g.activeInHierarchy))
		{
			if (g.guiText && g.guiText.enabled) lines.Add("text " + g.name + ": " + g.guiText.text);
			if (g.guiTexture && g.guiTexture.enabled) lines.Add("texture " + g.name + ": " + g.guiTexture.texture + " " + g.guiTexture.color);
			if (g.audio && g.audio.isPlaying) lines.Add("sound " + g.name + ": " + g.audio.clip);
		}
		return string.Join("\n", lines);
	}

	// An object by name, or by its root's name and a path below it.
	static string ShowObject(Engine w, string path)
	{
		string[] parts = path.Split('/', 2);
		// OrderBy is stable and puts active objects first, so an active object wins over an
		// inactive one of the same name.
		GameObject g = w.Objects.Where(o => o.name == parts[0]).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
		// Splits only once, so "Player/Camera" finds the root Player and then the child path
		// Camera below it.
		Transform t = g == null ? null : parts.Length > 1 ? g.transform.Find(parts[1]) : g.transform;
		if (t == null) return "no object " + path;
		return path + ": position " + t.position + " rotation " + t.rotation + " scale " + t.localScale
			+ (t.gameObject.activeInHierarchy ? " active" : " inactive");
	}
}
