// Plain stand-in of the Unity engine: Screen, the window's size and cursor settings as state.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		// Kept from run to run beside the prefs, under the key Unity uses, and written on quit.
		const string FullScreenKey = "Screenmanager Is Fullscreen mode";
		internal static bool? full;
		public static bool fullScreen { get { if (full == null) full = PlayerPrefs.GetInt(FullScreenKey) == 1; return full.Value; } set { full = value; } }
		internal static void KeepFullScreen() { PlayerPrefs.SetInt(FullScreenKey, fullScreen ? 1 : 0); }
		public static bool showCursor { get; set; } = true;
		public static bool lockCursor { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			if (width > 0 && height > 0) { Screen.width = width; Screen.height = height; }
			fullScreen = fullscreen;
		}
	}
}
