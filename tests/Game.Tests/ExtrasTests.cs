/*
 * Plays the game's extra screens frame by frame and checks what a player would see or get. The
 * screens covered are the attract-mode movie and its idle return, the expo quit chord, screenshots
 * and frame recording, the beta and splash screens, and the main menu's buttons and frame counter.
 * Each test loads a scene and feeds keys, clicks, hovers, frames and waits through Run. It then
 * reads components, the shown GUI text, the log or written files. The expo tests first rebuild the
 * engine so that ATTRACTMODE is the only registered scene. Every test runs inside its own new
 * temporary folder, made the current directory, so written images land there.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ExtrasTests : GameTest, IDisposable
{
	readonly string home = Directory.GetCurrentDirectory(), work = Path.Combine(Path.GetTempPath(), "extras-tests-" + Guid.NewGuid().ToString("N"));

	public ExtrasTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		// The flag is static and AudioTogglesItsLabel turns it off, so it is set back here;
		// without this, AboutTogglesItsCreditsAndHidesTheOtherLabels could see AUDIO OFF depending
		// on test order.
		AudioOnOffMenu.audioON = true;
		Directory.CreateDirectory(work);
		Directory.SetCurrentDirectory(work);
	}

	void IDisposable.Dispose()
	{
		// The other Dispose runs first, then the current directory is moved back before the
		// temporary folder and everything written into it are deleted.
		Dispose();
		Directory.SetCurrentDirectory(home);
		Directory.Delete(work, true);
	}

	/// <summary>The expo build, as the host starts it on ATTRACTMODE: that scene is scene 0.</summary>
	static void Expo()
	{
		StandIn.Reset();
		Scenes.Register("ATTRACTMODE");
		Load("ATTRACTMODE");
	}

	/// <summary>
	/// StandIn.Find prefers an active object of that name; if none exists at all, this throws
	/// NullReferenceException instead of returning null.
	/// </summary>
	static T Get<T>(string name) where T : Component { return StandIn.Find(name).GetComponent<T>(); }

	[Fact]
	public void TheIntroMovieLoopsUntilAKeyThenLoadsTheMenu()
	{
		Expo();
		MovieTexture movie = Get<MovieTexturePlay>("Intro Movie").movTexture;
		AudioSource sound = Get<AudioSource>("Intro Movie");
		Run("wait 2");
		Assert.True(movie.isPlaying && movie.loop && sound.isPlaying);
		Run("key a");
		Assert.False(movie.isPlaying || sound.isPlaying);
		Assert.Equal("MMEP_MENU", Application.loadedLevelName);
	}

	[Fact]
	public void F11OrTwoMinutesWithoutAKeyReturnToTheAttractModeWhereItStays()
	{
		Expo();
		Run("key a", "key f11");
		Assert.Equal("ATTRACTMODE", Application.loadedLevelName);
		// Key b resets the idle span, so two 100-second waits with a key between them stay under
		// two minutes and the menu remains.
		Run("key a", "wait 100", "key b", "wait 100");
		Assert.Equal("MMEP_MENU", Application.loadedLevelName);
		// This is 121 seconds after key b, past the two-minute limit, so the game is back in
		// attract mode.
		Run("wait 21");
		Assert.Equal("ATTRACTMODE", Application.loadedLevelName);
		// Counts InputExpo objects now and again after another idle span past two minutes; equal
		// counts mean attract mode added no further one.
		int loads = Object.FindObjectsOfType(typeof(InputExpo)).Length;
		Run("wait 121");
		Assert.Equal(loads, Object.FindObjectsOfType(typeof(InputExpo)).Length);
	}

	[Fact]
	public void OnlyQWithSpaceAndEscapeHeldQuitsTheExpoBuild()
	{
		Expo();
		// Q alone and space with escape alone must not quit; only the three keys held together in
		// 821 do.
		Run("quit", "key q", "key space+escape");
		Assert.False(StandIn.HasQuit);
		Run("key space+escape+q");
		Assert.True(StandIn.HasQuit);
	}

	[Fact]
	public void CWritesNumberedScreenshotsIntoTheWorkingFolder()
	{
		Expo();
		// Each press writes the next numbered file, so two presses give MMEP_BETA1.png and
		// MMEP_BETA2.png.
		Run("key c", "key c");
		byte[] png = File.ReadAllBytes(Path.Combine(work, "MMEP_BETA2.png"));
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		Assert.True(File.Exists(Path.Combine(work, "MMEP_BETA1.png")));
	}

	[Fact]
	public void RRecordsAFrameAFrameAt25FpsIntoANewTakeFolderAndKeepsTheScreenFull()
	{
		Expo();
		Screen.fullScreen = false;
		Run("key r");
		// With captureFramerate 25, Time.Advance sets deltaTime to 1/25 = 0.04 whatever step
		// length is used.
		Assert.True(Screen.fullScreen == false && Time.captureFramerate == 25 && Time.deltaTime == 0.04f);
		Run("frames 3", "key r");
		string[] take = Directory.GetFiles(Path.Combine(work, "Recording_MMEPTrailer_take1")).Select(Path.GetFileName).OrderBy(f => f).ToArray();
		// The first file's four-digit number is read back from the folder, and the test then
		// expects five consecutive numbers from it with the take1 suffix.
		Assert.Equal(Enumerable.Range(int.Parse(take[0].Substring(0, 4)), 5).Select(n => n.ToString("D4") + " shotMMEP_take1.png"), take);
		Assert.True(Screen.fullScreen && Time.captureFramerate == 0);
		// A second start and stop raises the stored take count to 2 and writes two files into a
		// new take2 folder.
		Run("key r", "key r");
		Assert.Equal(2, PlayerPrefs.GetInt("take"));
		Assert.Equal(2, Directory.GetFiles(Path.Combine(work, "Recording_MMEPTrailer_take2")).Length);
	}

	[Fact]
	public void TheBetaScreenTypesItsTextAndLoadsItsLevelOnAKeyAfterHalfItsTimeOrAtItsEnd()
	{
		Load("BETA");
		var text = Get<GUIText>("Beta");
		Run("frames 5");
		// After five frames the typed text has six characters: "THIS " and the first letter of the
		// next word.
		Assert.Equal(6, text.text.Length);
		Assert.True(text.text.StartsWith("THIS ") && char.IsUpper(text.text[5]));
		// A key at 4.7 seconds loads nothing and leaves the full text shown. In 861, a key about
		// 0.2 seconds later loads NAVIGATION, which fits a screen of about ten seconds whose half
		// has then passed.
		Run("wait 4.7", "key a");
		Assert.Equal("GUIText Beta: THIS IS A BETA BUILD.\nTHANK YOU FOR PLAYING IT.", Show());
		Run("wait 0.2", "key a");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
		Load("BETA");
		// At 9.9 seconds the screen still waits; by 10.1 seconds it has loaded NAVIGATION on its
		// own.
		Run("wait 9.9");
		Assert.Equal("BETA", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
	}

	[Fact]
	public void TheSplashLogoFadesAfterASecondThenItsBackground()
	{
		Load("SPLASH");
		GUITexture logo = Get<GUITexture>("Splash Logo"), bg = Get<GUITexture>("Splash Background");
		Run("wait 0.9");
		// 0.5 is the stub GUITexture's starting alpha, so the logo is unchanged before one second.
		Assert.Equal(0.5f, logo.color.a);
		Run("wait 2");
		// By 2.9 seconds the logo has faded to below 0.2 while the background is untouched; by 4.4
		// seconds the logo is gone and the background is fading.
		Assert.InRange(logo.color.a, 0.001f, 0.2f);
		Assert.Equal(0.5f, bg.color.a);
		Run("wait 1.5");
		Assert.True(logo.color.a < 0.001f);
		Assert.InRange(bg.color.a, 0.001f, 0.4f);
	}

	[Fact]
	public void TheLogoModelsAlphaIsTwiceTheLogos()
	{
		Load("SPLASH");
		var model = Get<AlphaAlign>("Splash Logo Model");
		Run("frames 1");
		Assert.Equal(1f, model.renderer.material.color.a);
		Run("wait 2");
		Assert.Equal(2 * model.TX.color.a, model.renderer.material.color.a);
		// Twice a logo alpha between 0.05 and 0.25, so the model fades along with the logo.
		Assert.InRange(model.renderer.material.color.a, 0.1f, 0.5f);
	}

	[Fact]
	public void PlayHighlightsAtRandomWithASoundAndItsClickAsksForALevelNoBuildHolds()
	{
		Load("MMEP_MENU");
		var play = Get<PlayButton>("Play");
		Program.Contact("Play", "OnMouseEnter");
		// On entry the texture is one of the first three colorText entries, and a sound plays with
		// a pitch between 0.8 and 1.2; hovering then shows entry 3.
		Assert.Contains(play.guiTexture.texture, play.colorText.Take(3));
		Assert.True(play.audio1.isPlaying);
		Assert.InRange(play.audio1.pitch, 0.8f, 1.2f);
		Run("hover Play");
		Assert.Same(play.colorText[3], play.guiTexture.texture);
		Run("click 0 Play");
		// EP1 is not a registered scene, so StandIn.Load finds index -1, logs this error and
		// queues no level; the menu stays loaded.
		Assert.True(Logged("Level 'EP1' (-1) couldn't be loaded because it has not been added to the build settings."));
		Assert.Equal("MMEP_MENU", Application.loadedLevelName);
	}

	[Fact]
	public void QuitQuitsOnAClickOnly()
	{
		Load("MMEP_MENU");
		// A hover on Quit followed by a click that names no target does not quit; only the click
		// on Quit itself does.
		Run("hover Quit", "click 0");
		Assert.False(StandIn.HasQuit);
		Run("click 0 Quit");
		Assert.True(StandIn.HasQuit);
	}

	[Fact]
	public void AboutTogglesItsCreditsAndHidesTheOtherLabels()
	{
		Load("MMEP_MENU");
		Run("click 0 About");
		Assert.Contains("GUIText About: A AlraLin game\nJANE ROE", Show());
		Assert.DoesNotContain("GUIText Quit", Show());
		// While the credits are shown the About label uses a line spacing of 2, and a second click
		// restores all three labels.
		Assert.Equal(2f, Get<GUIText>("About").lineSpacing);
		Run("click 0 About");
		Assert.Contains("GUIText About: ABOUT\nGUIText Quit: QUIT\nGUIText Audio: AUDIO ON", Show());
	}

	[Fact]
	public void AudioTogglesItsLabel()
	{
		Load("MMEP_MENU");
		Run("click 0 Audio");
		Assert.Contains("GUIText Audio: AUDIO OFF", Show());
		Run("click 0 Audio");
		Assert.Contains("GUIText Audio: AUDIO ON", Show());
	}

	[Fact]
	public void TheFrameCounterShowsTheAverageRateEveryHalfSecond()
	{
		Load("MMEP_MENU");
		Run("wait 0.4");
		// No FPS label exists at 0.4 seconds; by 0.6 seconds the first half-second has ended and
		// the rate is shown with two decimals.
		Assert.DoesNotContain("GUIText FPS", Show());
		Run("wait 0.2");
		Assert.Contains("GUIText FPS: 30.00", Show());
	}
}
