// Stand-in for Unity's Input, Time, Application, PlayerPrefs and Debug. Input is set by the host per window:
// a key is down or up only in the frame of the change; mouse axes last one frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, A, D, E, Q, R, S, W, Space, LeftControl, Tab, Escape, Alpha1, Alpha2, Alpha3, Alpha4, Mouse0, Mouse1 }

	public class InputState
	{
		readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
		internal readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

		public void Hold(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		public void Press(KeyCode key) { Hold(key); releaseNext.Add(key); }
		public void Mouse(float dx, float dy) { Axes["Mouse X"] = dx; Axes["Mouse Y"] = dy; }

		internal void EndFrame()
		{
			down.Clear();
			up.Clear();
			Axes.Clear();
			foreach (KeyCode key in releaseNext) Release(key);
			releaseNext.Clear();
		}

		internal bool Held(KeyCode k) => held.Contains(k);
		internal bool Down(KeyCode k) => down.Contains(k);
		internal bool Up(KeyCode k) => up.Contains(k);
	}

	public static class Input
	{
		static InputState State => Engine.Current.Input;
		static KeyCode Key(string name) => char.IsDigit(name[0]) ? KeyCode.Alpha1 + (name[0] - '1') : Enum.Parse<KeyCode>(name, true);
		public static bool GetKeyDown(KeyCode key) => State.Down(key);
		public static bool GetKeyUp(KeyCode key) => State.Up(key);
		public static bool GetKeyDown(string name) => State.Down(Key(name));
		public static bool GetMouseButton(int button) => State.Held(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => State.Down(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => State.Up(KeyCode.Mouse0 + button);
		/// <summary>
		/// Only "Jump" answers, mapped to Space. Any other name gives false, unlike Unity, which
		/// looks the name up in the project's input settings.
		/// </summary>
		public static bool GetButtonDown(string name) => name == "Jump" && State.Down(KeyCode.Space);

		public static float GetAxis(string name)
		{
			// Gives raw -1, 0 or 1 from the held keys with no smoothing, unlike Unity's GetAxis,
			// which ramps keyboard axes by sensitivity and gravity.
			if (name == "Horizontal") return (State.Held(KeyCode.D) ? 1 : 0) - (State.Held(KeyCode.A) ? 1 : 0);
			if (name == "Vertical") return (State.Held(KeyCode.W) ? 1 : 0) - (State.Held(KeyCode.S) ? 1 : 0);
			return State.Axes.TryGetValue(name, out float value) ? value : 0;
		}
	}

	public static class Time
	{
		public static float time => Engine.Current.Time;
		public static float deltaTime => Engine.DeltaTime;
	}

	public static class Application
	{
		public static string loadedLevelName => Engine.Current.LevelName;
		public static void LoadLevel(string name) => Engine.Current.LoadLevel(name);

		// Quitting closes the window, and with it its connection.
		public static void Quit()
		{
			Network.Disconnect();
			Engine.Current.Closed = true;
		}
	}

	// One key=value file shared by every window, as on one machine; its path is a host setting.
	public static class PlayerPrefs
	{
		public static string Path = "PlayerPrefs.txt";

		static Dictionary<string, string> Read() => File.Exists(Path)
			? File.ReadAllLines(Path).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
			: new Dictionary<string, string>();

		public static string GetString(string key) => Read().TryGetValue(key, out string value) ? value : "";

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> all = Read();
			all[key] = value;
			// Rewrites the file on every SetString, unlike Unity, which writes prefs to disk on
			// quit or on PlayerPrefs.Save.
			File.WriteAllLines(Path, all.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Current.Log(message?.ToString());
	}
}
