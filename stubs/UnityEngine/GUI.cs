// Plain stand-in of the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUISkin, Event), recording what each pass draws and taking clicks and text from the host.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }

	public sealed class Event
	{
		public EventType type { get; set; }
		public char character { get; set; }
		public KeyCode keyCode { get; set; }
		public static Event current { get; set; }
		public void Use() { type = EventType.Used; }
	}

	public sealed class GUISkin : Object { }

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		internal sealed class Request { public string key, value; public bool click; }

		static GUISkin currentSkin, builtinSkin;
		static string nextName, focused = "", editName;
		static int cursor;
		static bool selectAll, recording, accepting;
		static List<StandIn.GuiControl> record = new List<StandIn.GuiControl>();
		internal static List<StandIn.GuiControl> lastRecord = new List<StandIn.GuiControl>();
		internal static readonly List<Request> requests = new List<Request>();
		internal static readonly List<string> missed = new List<string>();

		public static int depth { get; set; }
		public static GUISkin skin
		{
			get { return currentSkin ?? (builtinSkin ?? (builtinSkin = new GUISkin { name = "GameSkin" })); }
			set { currentSkin = value; }
		}

		/// <summary>
		/// Each typed character gets its own KeyDown pass, pending clicks and sets get one MouseUp
		/// pass, and the last Repaint pass is the one recorded; unlike Unity, no Layout event goes
		/// before these.
		/// </summary>
		internal static void RunFrame(Action drawAll)
		{
			try
			{
				foreach (char ch in Input.typed)
				{
					char c = ch == '\r' ? '\n' : ch;
					Event.current = new Event
					{
						type = EventType.KeyDown,
						character = c == '\b' ? '\0' : c,
						keyCode = c == '\n' ? KeyCode.Return : c == '\b' ? KeyCode.Backspace : KeyCode.None
					};
					Pass(drawAll);
				}
				accepting = true;
				if (requests.Count > 0) { Event.current = new Event { type = EventType.MouseUp }; Pass(drawAll); }
				record = new List<StandIn.GuiControl>();
				recording = true;
				Event.current = new Event { type = EventType.Repaint };
				Pass(drawAll);
				lastRecord = record;
			}
			finally
			{
				recording = accepting = false;
				Event.current = null;
				nextName = null;
				foreach (Request r in requests) missed.Add(r.click ? r.key : r.key + " = " + r.value);
				requests.Clear();
			}
		}

		static void Pass(Action drawAll) { nextName = null; drawAll(); }

		internal static void Clear()
		{
			requests.Clear(); missed.Clear(); lastRecord = new List<StandIn.GuiControl>();
			focused = ""; editName = null; nextName = null;
		}

		internal static void Queue(string key, string value, bool click) { requests.Add(new Request { key = key, value = value, click = click }); }

		static string TakeName() { string n = nextName; nextName = null; return n; }

		static void Record(string kind, string text, string name, string value)
		{
			if (recording) record.Add(new StandIn.GuiControl { Kind = kind, Text = text, Name = name, Value = value });
		}

		static bool Matches(string key, string s) { return s != null && (key == s || string.Equals(key.Trim(), s.Trim(), StringComparison.OrdinalIgnoreCase)); }

		/// <summary>
		/// Controls ignore their Rect here: a click or set reaches a control by its name or text,
		/// not by where the mouse is, whereas Unity hit-tests the position.
		/// </summary>
		static Request Take(bool click, string text, string name)
		{
			if (!accepting) return null;
			for (int i = 0; i < requests.Count; i++)
			{
				Request r = requests[i];
				if (r.click != click || !(Matches(r.key, name) || Matches(r.key, text))) continue;
				requests.RemoveAt(i);
				return r;
			}
			return null;
		}

		static bool Focused(string name) { return name != null && name != "" && name == focused; }

		// A space typed on the focused button or toggle presses it, as in Unity.
		static bool SpaceOn(string name)
		{
			Event e = Event.current;
			if (e == null || e.type != EventType.KeyDown || e.character != ' ' || !Focused(name)) return false;
			e.Use();
			return true;
		}

		public static void SetNextControlName(string name) { nextName = name; }

		public static void FocusControl(string name)
		{
			name = name ?? "";
			if (name != focused) { focused = name; editName = null; }
		}

		public static string GetNameOfFocusedControl() { return focused; }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", text, null, null);
			if (func != null) func(id);
			return clientRect;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		/// <summary>
		/// Draws nothing and ignores scaleMode, which in Unity decides how the image fits the rect;
		/// only the texture's name is recorded.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Record("Texture", image != null ? image.name : "", null, null);
		}

		public static void Label(Rect position, string text) { Record("Label", text, TakeName(), text); }

		public static bool Button(Rect position, string text)
		{
			string name = TakeName();
			bool pressed = Take(true, text, name) != null || SpaceOn(name);
			Record("Button", text, name, null);
			return pressed;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			string name = TakeName();
			if (Take(true, text, name) != null || SpaceOn(name)) value = !value;
			else
			{
				Request r = Take(false, text, name);
				if (r != null) value = ParseBool(r.value, value);
			}
			Record("Toggle", text, name, value ? "true" : "false");
			return value;
		}

		static bool ParseBool(string s, bool old)
		{
			switch ((s ?? "").Trim().ToLowerInvariant())
			{
				case "true": case "1": case "on": case "yes": return true;
				case "false": case "0": case "off": case "no": return false;
				default: return old;
			}
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			string name = TakeName();
			Request r = Take(false, null, name);
			float v;
			if (r != null && float.TryParse(r.value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
				value = Math.Max(Math.Min(leftValue, rightValue), Math.Min(Math.Max(leftValue, rightValue), v));
			Record("HorizontalSlider", null, name, value.ToString("R", CultureInfo.InvariantCulture));
			return value;
		}

		public static string TextField(Rect position, string text, int maxLength) { return Edit("TextField", text, maxLength, false); }
		public static string TextArea(Rect position, string text) { return Edit("TextArea", text, -1, true); }

		static string Cap(string text, int maxLength) { return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text; }

		// As Unity's text editor: the text is capped to maxLength, a field that gains keyboard focus selects
		// all its text, a typed character replaces the selection or goes in at the cursor, then the cap applies again.
		static string Edit(string kind, string text, int maxLength, bool multiline)
		{
			string name = TakeName();
			text = Cap(text ?? "", maxLength);
			// A set replaces the text; a set or a click gives the field focus with the cursor at the end.
			Request r = Take(false, text, name) ?? Take(true, text, name);
			if (r != null)
			{
				if (!r.click) text = Cap(r.value ?? "", maxLength);
				if (!string.IsNullOrEmpty(name)) { focused = editName = name; cursor = text.Length; selectAll = false; }
			}
			if (Focused(name))
			{
				if (editName != name) { editName = name; selectAll = true; cursor = text.Length; }
				Event e = Event.current;
				if (e != null && e.type == EventType.KeyDown)
				{
					cursor = Math.Min(cursor, text.Length);
					if (e.keyCode == KeyCode.Backspace)
					{
						if (selectAll) { text = ""; cursor = 0; }
						else if (cursor > 0) { text = text.Remove(cursor - 1, 1); cursor--; }
						selectAll = false;
						e.Use();
					}
					else if (e.character != '\0' && (e.character != '\n' || multiline))
					{
						if (selectAll) { text = ""; cursor = 0; selectAll = false; }
						text = Cap(text.Insert(cursor, e.character.ToString()), maxLength);
						cursor = Math.Min(cursor + 1, text.Length);
						e.Use();
					}
				}
			}
			Record(kind, text, name, text);
			return text;
		}

		/// <summary>
		/// Only clamps the scroll position into the scrollable range; unlike Unity it clips nothing
		/// and shows no scrollbars, so EndScrollView has nothing to undo.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Math.Max(0f, Math.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = Math.Max(0f, Math.Min(scrollPosition.y, viewRect.height - position.height));
			return scrollPosition;
		}

		public static void EndScrollView() { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// Gets no position from a layout, as Unity's GUILayout would; the label goes through
		/// GUI.Label with an empty rect.
		/// </summary>
		public static void Label(string text) { GUI.Label(default(Rect), text); }
	}

	public static partial class StandIn
	{
		public sealed class GuiControl
		{
			public string Kind, Text, Name, Value;
			public override string ToString()
			{
				return Kind + (Name != null ? " [" + Name + "]" : "") + " \"" + Text + "\"" + (Value != null && Value != Text ? " = " + Value : "");
			}
		}

		public static IList<GuiControl> GuiRecord { get { return GUI.lastRecord.AsReadOnly(); } }
		public static IList<string> TakeGuiMissed() { var m = GUI.missed.ToArray(); GUI.missed.Clear(); return m; }
		public static void GuiClick(string textOrName) { GUI.Queue(textOrName, null, true); }
		public static void GuiSet(string textOrName, string value) { GUI.Queue(textOrName, value, false); }
	}
}
