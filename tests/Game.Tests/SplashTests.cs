/*
 * Loads SPLASH and checks its timeline with waits: clear fade and running audio at 3.9 s, audio
 * paused by 4.1 s, still in SPLASH and faded out by 4.9 s, then the menu with audio resumed by 5.2
 * s.
 */
using UnityEngine;
using Xunit;

public class SplashTests : GameTest
{
	[Fact]
	public void SplashFadesPausesAudioThenLoadsTheMenu()
	{
		Load("SPLASH");
		var fade = (GUITexture)Object.FindObjectOfType(typeof(GUITexture));
		Run("wait 3.9");
		Assert.False(AudioListener.pause);
		Assert.True(fade.color.a < 0.01f);
		Run("wait 0.2");
		Assert.True(AudioListener.pause);
		Run("wait 0.8");
		Assert.Equal("SPLASH", Application.loadedLevelName);
		Assert.True(fade.color.a > 0.4f);
		Run("wait 0.3");
		Assert.Equal("MMEP_MENU", Application.loadedLevelName);
		Assert.False(AudioListener.pause);
	}
}
