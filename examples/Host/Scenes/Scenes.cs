// The scene registry of the example host: the game's scenes in build order, each built by its builder.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Scenes are registered in this order; Register moves only ATTRACTMODE.
	/// </summary>
	public static readonly string[] BuildOrder = { "SPLASH", "MMEP_MENU", "MESSAGE", "NAVIGATION", "SIDEA", "SIDEB", "ATTRACTMODE", "BETA" };

	/// <summary>Registers the scenes; started on ATTRACTMODE, the expo build, that scene is scene 0.</summary>
	public static void Register(string start = null)
	{
		// OrderBy is stable. When the start is ATTRACTMODE it takes key 0 and comes first while
		// the others keep their order; any other start, or none, leaves BuildOrder as it is.
		foreach (string name in BuildOrder.OrderBy(n => start == "ATTRACTMODE" && n == start ? 0 : 1))
		{
			// The fallback lambda captures this copy of the name.
			string scene = name;
			// Looks for a public static method named Build plus the name with underscores removed,
			// so MMEP_MENU finds BuildMMEPMENU. A scene with no such method only logs a message
			// and stays empty.
			var builder = typeof(Scenes).GetMethod("Build" + scene.Replace("_", ""));
			StandIn.RegisterScene(scene, builder != null ? (Action)Delegate.CreateDelegate(typeof(Action), builder) : () => Debug.Log("Scene " + scene + " has no builder yet: empty scene"));
		}
	}

	/// <summary>A new object under parent, with the components of the given types.</summary>
	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name, components);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static Camera MainCamera()
	{
		var camera = Make("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
		// The MainCamera tag is what lets Camera.main find this camera.
		camera.tag = "MainCamera";
		return camera;
	}

	/// <summary>The full-screen black GUITexture with its FadeIn.</summary>
	public static FadeIn Fade()
	{
		var fade = Make("Fade", null, typeof(GUITexture), typeof(FadeIn));
		fade.GetComponent<GUITexture>().texture = new Texture2D(1, 1);
		return fade.GetComponent<FadeIn>();
	}

	public static AudioSource Audio(string name, Transform parent, string clip, float length, bool loop, bool playOnAwake)
	{
		var source = Make(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
		// A silent mono clip of length times 44100 samples, truncated to an integer; 0.5 seconds
		// gives 22050 samples.
		source.clip = AudioClip.Create(clip, (int)(length * 44100), 1, 44100, false);
		source.loop = loop;
		source.playOnAwake = playOnAwake;
		return source;
	}

	public static void BuildSPLASH()
	{
		MainCamera();
		Make("Splash", null, typeof(SplashLoad)).GetComponent<SplashLoad>().fade = Fade();
		SplashLogo();
	}

	public static void BuildMMEPMENU()
	{
		MainCamera();
		Make("SaveOnQuit", null, typeof(SaveOnQuit));
		Make("StarsContainer", null, typeof(StarsContainer));
		var title = Make("TitleScreen", null, typeof(ShowCursor), typeof(GetGlobalUrl), typeof(GetAvailableSeasons), typeof(TitleScreen));
		var screen = title.GetComponent<TitleScreen>();
		screen.VHSGUISkin = new GUISkin();
		screen.logo = new Texture2D(256, 256);
		screen.lineTexture = new Texture2D(280, 20);
		screen.musicAS = Audio("Music", null, "menu music", 180, true, true);
		screen.musicAS.volume = 0.8f;
		screen.fade = Fade();
		screen.getGlobalUrl = title.GetComponent<GetGlobalUrl>();
		screen.getAvailableSeasons = title.GetComponent<GetAvailableSeasons>();
		screen.getAvailableSeasons.titleScreen = screen;
		OldMenu();
	}
}
