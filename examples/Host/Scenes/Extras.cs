// Components of the SPLASH and MMEP_MENU scenes beside their main scripts: the fading logo and the older menu's mouse buttons.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The splash logo fading off its background, and a logo model whose alpha follows it.</summary>
	public static void SplashLogo()
	{
		var logo = Make("Splash Logo", null, typeof(GUITexture), typeof(FadeOut)).GetComponent<FadeOut>();
		logo.guiTexture.texture = new Texture2D(512, 256);
		logo.bg = Make("Splash Background", null, typeof(GUITexture)).GetComponent<GUITexture>();
		logo.bg.texture = new Texture2D(1, 1);
		var model = Make("Splash Logo Model", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(AlphaAlign)).GetComponent<AlphaAlign>();
		model.renderer.material = new Material(Shader.Find("Diffuse"));
		model.TX = logo.guiTexture;
	}

	/// <summary>The older menu's mouse buttons and the frame counter.</summary>
	public static void OldMenu()
	{
		var play = Make("Play", null, typeof(GUITexture), typeof(PlayButton)).GetComponent<PlayButton>();
		play.colorText = Enumerable.Range(0, 4).Select(i => new Texture2D(256, 64) { name = "play " + i }).ToArray();
		play.guiTexture.texture = play.colorText[3];
		play.audio1 = Audio("Play Sound", play.transform, "button", 0.5f, false, false);
		var about = Label("About", "ABOUT", typeof(About)).GetComponent<About>();
		about.text1 = Label("Quit", "QUIT", typeof(QuitButton));
		about.text2 = Label("Audio", "AUDIO ON", typeof(AudioOnOffMenu));
		Label("FPS", "", typeof(FPSCounter));
	}

	static GUIText Label(string name, string text, Type script)
	{
		var label = Make(name, null, typeof(GUIText), script).GetComponent<GUIText>();
		label.text = text;
		return label;
	}
}
