// Plain stand-in of the Unity engine: Input and KeyCode, read from the state the host feeds through StandIn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only three of Unity's key codes, with Unity's numbers for them; Unity's KeyCode defines many
	/// more.
	/// </summary>
	public enum KeyCode { None = 0, Backspace = 8, Return = 13 }

	public static class Input
	{
		// What the host holds now; copied into the frame's state by NewFrame.
		internal static readonly HashSet<string> feedKeys = new HashSet<string>();
		internal static readonly HashSet<string> feedButtons = new HashSet<string>();
		internal static readonly HashSet<int> feedMouse = new HashSet<int>();
		internal static readonly Dictionary<string, float> feedAxes = new Dictionary<string, float>();
		internal static Vector3 feedMousePosition;
		internal static string pendingTyped = "";

		static HashSet<string> keys = new HashSet<string>(), prevKeys = new HashSet<string>();
		static HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>();
		static HashSet<int> mouse = new HashSet<int>(), prevMouse = new HashSet<int>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 position, prevPosition;
		static bool reset;
		internal static string typed = "";

		// Unity's default sensitivity of the mouse delta axes.
		const float MouseSensitivity = 0.1f;

		internal static void NewFrame()
		{
			prevKeys = keys; keys = new HashSet<string>(feedKeys);
			prevButtons = buttons; buttons = new HashSet<string>(feedButtons);
			prevMouse = mouse; mouse = new HashSet<int>(feedMouse);
			axes = new Dictionary<string, float>(feedAxes);
			prevPosition = position; position = feedMousePosition;
			typed = pendingTyped; pendingTyped = "";
			reset = false;
		}

		internal static void Clear()
		{
			feedKeys.Clear(); feedButtons.Clear(); feedMouse.Clear(); feedAxes.Clear(); pendingTyped = "";
			keys.Clear(); prevKeys.Clear(); buttons.Clear(); prevButtons.Clear(); mouse.Clear(); prevMouse.Clear(); axes.Clear();
			prevPosition = position; typed = "";
		}

		internal static string KeyName(string name) { return (name ?? "").Trim().ToLowerInvariant(); }

		static bool Held<T>(HashSet<T> now, T k) { return !reset && now.Contains(k); }
		static bool Down<T>(HashSet<T> now, HashSet<T> prev, T k) { return !reset && now.Contains(k) && !prev.Contains(k); }
		static bool Up<T>(HashSet<T> now, HashSet<T> prev, T k) { return !reset && !now.Contains(k) && prev.Contains(k); }

		/// <summary>
		/// A key name Unity does not know gives false here, where Unity throws an
		/// ArgumentException. The name is trimmed and lower-cased before the lookup, and
		/// StandIn.SetKey stores names the same way.
		/// </summary>
		public static bool GetKey(string name) { return Held(keys, KeyName(name)); }
		public static bool GetKeyDown(string name) { return Down(keys, prevKeys, KeyName(name)); }
		public static bool GetKeyUp(string name) { return Up(keys, prevKeys, KeyName(name)); }

		/// <summary>
		/// A button name that was never fed gives false here, where Unity throws an
		/// ArgumentException for a button that is not set up.
		/// </summary>
		public static bool GetButton(string name) { return Held(buttons, name); }
		public static bool GetButtonDown(string name) { return Down(buttons, prevButtons, name); }
		public static bool GetButtonUp(string name) { return Up(buttons, prevButtons, name); }

		public static bool GetMouseButton(int button) { return Held(mouse, button); }
		public static bool GetMouseButtonDown(int button) { return Down(mouse, prevMouse, button); }
		public static bool GetMouseButtonUp(int button) { return Up(mouse, prevMouse, button); }

		/// <summary>
		/// An axis that was never fed gives 0 here, where Unity throws an ArgumentException for an
		/// axis that is not set up. The fed value is returned as it stands, with no smoothing over
		/// frames.
		/// </summary>
		public static float GetAxis(string name)
		{
			if (reset) return 0f;
			float v;
			axes.TryGetValue(name, out v);
			// Moving the mouse moves the mouse delta axes too, as Unity's do.
			if (name == "MouseX") v += (position.x - prevPosition.x) * MouseSensitivity;
			else if (name == "MouseY") v += (position.y - prevPosition.y) * MouseSensitivity;
			return v;
		}

		public static Vector3 mousePosition { get { return position; } }

		public static bool anyKey { get { return !reset && (keys.Count > 0 || buttons.Count > 0 || mouse.Count > 0); } }
		public static bool anyKeyDown
		{
			get { return !reset && (keys.Any(k => !prevKeys.Contains(k)) || buttons.Any(b => !prevButtons.Contains(b)) || mouse.Any(m => !prevMouse.Contains(m))); }
		}

		public static string inputString { get { return typed; } }

		public static void ResetInputAxes() { reset = true; }
	}

	public static partial class StandIn
	{
		public static void SetKey(string name, bool down) { if (down) Input.feedKeys.Add(Input.KeyName(name)); else Input.feedKeys.Remove(Input.KeyName(name)); }
		public static void SetButton(string name, bool down) { if (down) Input.feedButtons.Add(name); else Input.feedButtons.Remove(name); }
		public static void SetAxis(string name, float value) { if (value == 0f) Input.feedAxes.Remove(name); else Input.feedAxes[name] = value; }
		public static void SetMouseButton(int button, bool down) { if (down) Input.feedMouse.Add(button); else Input.feedMouse.Remove(button); }
		public static void SetMousePosition(Vector3 position) { Input.feedMousePosition = position; }
		public static void TypeText(string text) { Input.pendingTyped += text ?? ""; }
		public static void ResetInput() { Input.Clear(); GUI.Clear(); }
	}
}
