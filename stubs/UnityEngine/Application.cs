// Plain stand-in of the Unity engine: Application (level loading, quitting, URLs, screenshots) and Resources.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Always false here; Unity gives true when the game runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get { return StandIn.loadedLevel; } }
		public static string loadedLevelName { get { return StandIn.loadedLevelName; } }

		public static void LoadLevel(string name) { StandIn.Load(name, false); }
		public static void LoadLevel(int index) { StandIn.Load(index, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return StandIn.Load(name, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return StandIn.Load(index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return StandIn.Load(name, true); }
		public static void Quit() { StandIn.quitRequested = true; }
		public static void CancelQuit() { StandIn.quitCancelled = true; }
		/// <summary>
		/// Only logs the address; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		/// <summary>
		/// Writes a PNG of the screen's size whose pixels are all zero, not the rendered frame that
		/// Unity saves.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			int w = Screen.width, h = Screen.height;
			var raw = new MemoryStream();
			using (var z = new DeflateStream(raw, CompressionMode.Compress, true))
				for (int y = 0; y < h; y++) z.Write(new byte[1 + w * 3], 0, 1 + w * 3);
			var data = new MemoryStream();
			data.WriteByte(0x78); data.WriteByte(0x01);
			raw.WriteTo(data);
			uint a = 1, b = 0;
			for (int i = 0; i < h * (1 + w * 3); i++) b = (b + a) % 65521;
			WriteInt(data, (b << 16) | a);
			using (var png = File.Create(filename))
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				var head = new MemoryStream();
				WriteInt(head, (uint)w); WriteInt(head, (uint)h);
				head.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
				Chunk(png, "IHDR", head.ToArray());
				Chunk(png, "IDAT", data.ToArray());
				Chunk(png, "IEND", new byte[0]);
			}
		}

		static void WriteInt(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = new MemoryStream();
			foreach (char ch in type) body.WriteByte((byte)ch);
			body.Write(data, 0, data.Length);
			byte[] all = body.ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte x in all)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(s, (uint)data.Length);
			s.Write(all, 0, all.Length);
			WriteInt(s, ~crc);
		}
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}
