// Stand-in for Unity's immediate GUI, GUI elements and assets: nothing is drawn. Each OnGUI pass records
// the window's screen (each control's kind, text or texture name, and GUI.color where not white); a click
// the host asks for makes the first button of that text or texture name return true, once, and typed
// text is what the next TextField returns.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class AudioClip : Object { public float length = 1; }
	public class GUISkin { public Font font; }
	public class GUILayoutOption { }

	public class GUIStyle
	{
		public static implicit operator GUIStyle(string name) => new GUIStyle();
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();

		internal static void Record(string kind, string text)
		{
			string shade = color.ToString();
			Engine.Current.screenPass?.Add(kind + ": " + text + (shade == "white" ? "" : " (" + shade + ")"));
		}

		internal static bool Clicked(string text)
		{
			Record("Button", text);
			Engine e = Engine.Current;
			if (e.Click == null || e.Click != text) return false;
			e.Click = null;
			return true;
		}

		public static void Box(Rect position, string text) { if (text != "") Record("Box", text); }
		public static void Label(Rect position, string text) => Record("Label", text);
		public static void DrawTexture(Rect position, Texture image) => Record("Texture", image ? image.name : "");
		public static bool Button(Rect position, string text) => Clicked(text);
		public static bool Button(Rect position, Texture image) => Clicked(image ? image.name : "");

		public static string TextField(Rect position, string text, int maxLength)
		{
			Engine e = Engine.Current;
			if (e.Typed != null)
			{
				text = e.Typed.Length > maxLength ? e.Typed.Substring(0, maxLength) : e.Typed;
				e.Typed = null;
			}
			Record("TextField", text);
			return text;
		}
	}

	// Areas, scroll views, horizontals and spaces only nest.
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { if (text != "") GUI.Record("Area", text); }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }
		public static void Box(string text) => GUI.Record("Box", text);
		public static void Label(string text) => GUI.Record("Label", text);
		public static bool Button(string text) => GUI.Clicked(text);
	}

	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
		public static bool lockCursor { get => Engine.Current.LockCursor; set => Engine.Current.LockCursor = value; }
		public static bool showCursor { get => Engine.Current.ShowCursor; set => Engine.Current.ShowCursor = value; }
	}
}
