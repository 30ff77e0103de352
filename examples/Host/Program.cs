// The example host: registers the scenes in build order, starts one and runs typed commands (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// One simulated frame lasts a thirtieth of a second. Frames steps in these units, and Wait
	/// converts seconds into a count of them.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	/// <summary>
	/// Passes the first argument to Register as the starting scene name, then loads the scene by
	/// that name, or scene 0 when there is no argument. Each line of standard input then runs as
	/// one command until the game quits or input ends.
	/// </summary>
	public static int Main(string[] args)
	{
		Scenes.Register(args.Length > 0 ? args[0] : null);
		// The cast to object lets the conditional mix a string name with the integer index 0, so
		// LoadScene receives either form.
		StandIn.LoadScene(args.Length > 0 ? (object)args[0] : 0);
		string line;
		// HasQuit is tested before reading, so after a quit command the loop ends without
		// consuming another input line.
		while (!StandIn.HasQuit && (line = Console.ReadLine()) != null)
			Run(line);
		StandIn.AwaitRequests();
		return 0;
	}

	public static void Frames(int n) { for (int i = 0; i < n; i++) StandIn.Step(FrameTime); }
	/// <summary>
	/// Rounds up to whole frames, and subtracting 1e-4 stops a float quotient just above an integer
	/// from adding a frame. For example, 1 second divides to about 30 and gives 30 frames, while
	/// 0.05 seconds gives 1.5 and rounds up to 2 frames.
	/// </summary>
	public static void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }
	/// <summary>
	/// Parses with the invariant culture, so a decimal point in a command reads the same whatever
	/// the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one typed command; returns what it printed.</summary>
	public static void Run(string line)
	{
		// Empty entries are dropped, so several spaces between words count as one separator.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with # do nothing.
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		// Keeps everything after the command word with its inner spacing intact, for commands that
		// take free text such as object names.
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "wait": Wait(F(w[1])); break;
			case "frames": Frames(int.Parse(w[1])); break;
			// For a combination such as ctrl+s, every key goes down for one frame. Then only the
			// last key is released for a frame, and finally all of them, so the modifiers stay
			// held in the frame where the main key goes up.
			case "key": foreach (string k in w[1].Split('+')) StandIn.SetKey(k, true); Frames(1); StandIn.SetKey(w[1].Split('+').Last(), false); Frames(1); foreach (string k in w[1].Split('+')) StandIn.SetKey(k, false); break;
			// Usage is hold KEY SECONDS, optionally followed by an axis name and value in w[3] and
			// w[4]. The axis returns to 0 together with the key, and one more frame lets the
			// release register.
			case "hold": Hold(w[1], true); if (w.Length > 4) StandIn.SetAxis(w[3], F(w[4])); Wait(F(w[2])); Hold(w[1], false); if (w.Length > 4) StandIn.SetAxis(w[3], 0); Frames(1); break;
			case "button": StandIn.SetButton(w[1], true); Frames(1); StandIn.SetButton(w[1], false); Frames(1); break;
			// Usage is axis NAME VALUE SECONDS; the axis is set back to 0 afterwards and one frame
			// is stepped so the reset is seen.
			case "axis": StandIn.SetAxis(w[1], F(w[2])); Wait(F(w[3])); StandIn.SetAxis(w[1], 0); Frames(1); break;
			case "mouse": StandIn.SetMousePosition(new Vector3(F(w[1]), F(w[2]), 0)); Frames(1); break;
			// With an object name after the button number, the object's components receive
			// OnMouseOver in the frame where the button is already down, before it is released.
			case "click": StandIn.SetMouseButton(int.Parse(w[1]), true); Frames(1); if (w.Length > 2) Contact(string.Join(" ", w, 2, w.Length - 2), "OnMouseOver"); StandIn.SetMouseButton(int.Parse(w[1]), false); Frames(1); break;
			case "gui":
				// Searches for the longest run of words after gui that matches a recorded control,
				// shrinking from all the words down to one. A control matches by its text (or its
				// name when it has no text) ignoring case, or by its exact name.
				int n = w.Length - 1;
				while (n > 1 && !StandIn.GuiRecord.Any(c => string.Join(" ", w, 1, n).Equals(c.Text ?? c.Name, StringComparison.OrdinalIgnoreCase) || string.Join(" ", w, 1, n) == c.Name)) n--;
				// Leftover words after a match become the value given to that control, so gui Name
				// Alice sets a control whose text is Name to Alice. When all the words match, or
				// none do, the whole rest is clicked.
				if (n < w.Length - 1 && StandIn.GuiRecord.Any(c => string.Join(" ", w, 1, n).Equals(c.Text ?? c.Name, StringComparison.OrdinalIgnoreCase) || string.Join(" ", w, 1, n) == c.Name)) StandIn.GuiSet(string.Join(" ", w, 1, n), string.Join(" ", w, n + 1, w.Length - n - 1)); else StandIn.GuiClick(rest);
				Frames(2);
				// Any controls that could not be found are reported only after the two frames have
				// been stepped.
				foreach (string missed in StandIn.TakeGuiMissed()) Console.WriteLine("no GUI control: " + missed);
				break;
			// The two characters backslash and n become a newline, so one command line can type
			// several lines of text.
			case "type": StandIn.TypeText(rest.Replace("\\n", "\n")); Frames(2); break;
			case "touch": Contact(rest, "OnTriggerEnter", "OnCollisionEnter"); Frames(1); break;
			// OnMouseExit is sent one frame later, and only when the enter and over messages were
			// delivered.
			case "hover": bool over = Contact(rest, "OnMouseEnter", "OnMouseOver"); Frames(1); if (over) Contact(rest, "OnMouseExit"); break;
			case "show": Console.WriteLine(Show()); break;
			case "prefs": foreach (var p in StandIn.Prefs.OrderBy(p => p.Key)) Console.WriteLine(p.Key + " = " + p.Value); break;
			case "scene": Console.WriteLine(Application.loadedLevelName); break;
			case "quit": Application.Quit(); Frames(1); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>Holds or lets go a key, a mouse button ("mouse1") or a virtual button.</summary>
	static void Hold(string k, bool down)
	{
		// mouseN means mouse button N, so mouse1 is button 1. The three listed names are virtual
		// buttons, and any other word is a key name.
		if (k.StartsWith("mouse")) StandIn.SetMouseButton(int.Parse(k.Substring(5)), down);
		else if (new[] { "Action", "Back", "SecondaryAction" }.Contains(k)) StandIn.SetButton(k, down);
		else StandIn.SetKey(k, down);
	}

	/// <summary>Sends contact messages with the player's collider to every component of the object so named, where Unity would deliver them; false where it delivers nothing.</summary>
	public static bool Contact(string name, params string[] messages)
	{
		GameObject target = StandIn.Find(name);
		if (target == null) { Console.WriteLine("no object: " + name); return false; }
		Collider collider = target.GetComponent<Collider>();
		GUIElement element = target.GetComponent<GUIElement>();
		// Gives no contact for an object inactive in the hierarchy, or whose collider or
		// GUIElement is disabled. It prints the reason and returns false.
		if (!target.activeInHierarchy || (collider != null && !collider.enabled) || (element != null && !element.enabled)) { Console.WriteLine("no contact: " + name); return false; }
		GameObject player = StandIn.Find("Player");
		// The player's collider is the message argument; it is null when there is no Player object
		// or it has no Collider.
		Collider with = player != null ? player.GetComponent<Collider>() : null;
		// Each component of the target receives every message in turn, in the order the messages
		// were given.
		foreach (Component c in target.GetComponents<Component>())
			foreach (string m in messages) StandIn.Send(c, m, with);
		return true;
	}

	/// <summary>The GUI drawn last frame and the texts of the active GUIText and TextMesh objects.</summary>
	public static string Show()
	{
		// Starts from the recorded GUI, then appends enabled GUIText objects and all TextMesh
		// objects that have non-empty text, one per line.
		var lines = StandIn.GuiRecord.Select(c => c.ToString()).ToList();
		foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText)))
			if (t.enabled && !string.IsNullOrEmpty(t.text)) lines.Add("GUIText " + t.name + ": " + t.text);
		foreach (TextMesh t in Object.FindObjectsOfType(typeof(TextMesh)))
			if (!string.IsNullOrEmpty(t.text)) lines.Add("TextMesh " + t.name + ": " + t.text);
		return string.Join("\n", lines);
	}
}
