// The ATTRACTMODE scene (the expo build's loop: the intro movie, the expo keys, the capture keys) and the BETA message screen.
using UnityEngine;

public static partial class Scenes
{
	public static void BuildATTRACTMODE()
	{
		MainCamera();
		var movie = Make("Intro Movie", null, typeof(GUITexture), typeof(AudioSource), typeof(MovieTexturePlay)).GetComponent<MovieTexturePlay>();
		movie.guiTexture.texture = movie.movTexture = new MovieTexture { name = "intro movie" };
		movie.audio.clip = AudioClip.Create("intro movie", 60 * 44100, 1, 44100, false);
		movie.audio.playOnAwake = false;
		Make("InputExpo", null, typeof(InputExpo));
		Make("MovieCapture", null, typeof(MovieCapture));
	}

	public static void BuildBETA()
	{
		var beta = Make("Beta", null, typeof(GUIText), typeof(BetaLoadLevel)).GetComponent<BetaLoadLevel>();
		beta.myGuiText = beta.guiText;
		beta.text = "THIS IS A BETA BUILD.\nTHANK YOU FOR PLAYING IT.";
	}
}
