// Plain stand-in of the Unity engine: Debug, one line to standard output for each message.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			StandIn.Log.Add(line);
			Console.WriteLine(line);
		}
	}
}
