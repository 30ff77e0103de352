/*
 * Tests the main menu scene through its GUI commands. Each test points the game's requests either
 * at a loopback address set in the constructor or at the local server from UseServer. It then
 * clicks named buttons and fields and checks what Show() prints, the prefs written and the statics
 * TitleScreen keeps. The tests cover news and season loading with and without the server,
 * continuing and starting games, choosing public and private seasons, options, deleting saves,
 * credits, keyboard focus and quitting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	static TitleScreen Title { get { return (TitleScreen)Object.FindObjectOfType(typeof(TitleScreen)); } }

	/// <summary>
	/// Runs after GameTest's constructor, which has already reset the engine and cleared
	/// http_proxy, so these settings override that base state for every menu test.
	/// </summary>
	public MenuTests()
	{
		GetGlobalUrl.availableSeasons = "1";
		TitleScreen.availableSeasonsNumber = 1;
		GetAvailableSeasons.seasonsSeeds = GetAvailableSeasons.seasonCompletion = null;
		Screen.fullScreen = true;
		// A test that calls UseServer replaces this proxy with the started server's port; the rest
		// keep this one and exercise the menu's offline fallback.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
	}

	/// <summary>
	/// The half-second wait lets the menu appear before NEW GAME and then its settings page are
	/// clicked.
	/// </summary>
	static void NewGameSettings() { Run("wait 0.5", "gui NEW GAME", "gui NEW GAME SETTINGS"); }

	[Fact]
	public void MainMenuShowsTheServersNewsAndStoresItsSeasons()
	{
		UseServer();
		Load("MMEP_MENU");
		Run("wait 2");
		Assert.Contains("TextArea \"Welcome back, explorer.", Show());
		Assert.EndsWith("/mmphp/", PlayerPrefs.GetString("GlobalUrl"));
		// All three IPs read from the server's reply are the loopback address, because the
		// requests go through the local server.
		Assert.Equal(new[] { "127.0.0.1", "127.0.0.1", "127.0.0.1" }, GetGlobalUrl.IPs);
		Assert.Equal("318207", PlayerPrefs.GetString("Season3"));
		// The server reply raises the season count from the 1 set in the constructor to 3.
		Assert.Equal(3, TitleScreen.availableSeasonsNumber);
		Assert.Equal("54%", GetAvailableSeasons.seasonCompletion[1]);
	}

	[Fact]
	public void WithoutTheServerTheMenuFallsBackToItsOwnSettings()
	{
		// No UseServer call here, so the constructor's proxy stays in place and the menu uses its
		// built-in settings.
		Load("MMEP_MENU");
		Run("wait 1");
		Assert.Contains("TextArea \"Welcome to ", Show());
		Assert.DoesNotContain("Loading announcement", Show());
		Assert.Equal("http://www.studio.example/mmphp/", PlayerPrefs.GetString("GlobalUrl"));
		Assert.Equal("203.0.113.1", GetGlobalUrl.IPs[0]);
		// Offline, no season seeds are stored, yet Season1 still gets a value from the menu's own
		// defaults.
		Assert.Null(GetAvailableSeasons.seasonsSeeds);
		Assert.Equal("000022", PlayerPrefs.GetString("Season1"));
	}

	[Fact]
	public void SeeMoreNewsLeavesFullScreenAndTheNextClickRestoresIt()
	{
		Load("MMEP_MENU");
		// The news button leaves full screen and logs the URL opened; the click that follows puts
		// full screen back.
		Run("wait 0.5", "gui SEE MORE NEWS IN YOUR BROWSER");
		Assert.False(Screen.fullScreen);
		Assert.True(Logged("OpenURL http://news.studio.example"));
		Run("click 0");
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void ContinueNeedsASavedGameShowsItsSeasonAndLoadsNavigation()
	{
		Load("MMEP_MENU");
		Run("wait 0.5");
		Assert.False(StandIn.Find("StarsContainer").activeSelf);
		Assert.DoesNotContain("CONTINUE", Show());
		// Prefs for a saved game are written after the menu has loaded, so the CONTINUE entry
		// appears only after the next frame runs.
		PlayerPrefs.SetString("GalaxySeed", "104729");
		PlayerPrefs.SetString("Season", "2");
		Run("frames 1");
		Assert.Contains("–––  CONTINUE SEASON 2  –––", Show());
		Run("gui 0_0_continue", "wait 1.1");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
		Assert.True(StandIn.Find("StarsContainer").activeSelf);
	}

	[Fact]
	public void StartNewGameWritesTheGalaxyAndResetsTheProgress()
	{
		UseServer();
		// Old progress is saved before the new game so the asserts below show that START NEW GAME
		// overwrites every one of these keys.
		PlayerPrefs.SetInt("SIDEA", 5);
		PlayerPrefs.SetString("ppos", "12");
		PlayerPrefsX.SetIntArray("VisitedStars", new[] { 3, 12 });
		Load("MMEP_MENU");
		Run("wait 2");
		NewGameSettings();
		// "<" steps from the default season back to season 2 and the maps toggle is switched. The
		// 1.1 seconds let the menu load the message scene.
		Run("wait 1", "gui <", "gui USE ONLINE GALAXY MAPS", "gui START NEW GAME", "wait 1.1");
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Assert.Equal(MessageEnum.firstMessage, MessageLoadLevel.messageType);
		Assert.Equal("104729", PlayerPrefs.GetString("GalaxySeed"));
		Assert.Equal("2", PlayerPrefs.GetString("Season"));
		// Each pref is read with a default that differs from the expected value, so the asserts
		// fail if START NEW GAME did not write the key.
		Assert.Equal("", PlayerPrefs.GetString("GalaxyMaps", "unset"));
		Assert.Equal(0, PlayerPrefs.GetInt("SIDEA", -5));
		Assert.Equal("noPositionSaved", PlayerPrefs.GetString("ppos"));
		Assert.Equal(new[] { -1 }, PlayerPrefsX.GetIntArray("VisitedStars"));
	}

	[Fact]
	public void SeasonsStepOverThePublicSeasonsThenOverTenPrivateOnes()
	{
		PlayerPrefs.SetString("Season2", "104729");
		Load("MMEP_MENU");
		NewGameSettings();
		Assert.Contains("Label \"Season 1\"", Show());
		Run("gui >");
		Assert.Contains("Label \"Latest*\"", Show());
		Assert.DoesNotContain("Button [1_4_next]", Show());
		Run("gui PRIVATE GAME");
		Assert.Contains("Label \"Season 2*\"", Show());
		// Twelve presses of next stop at Season 10, showing the private seasons go no higher; "<"
		// then steps back to 9.
		for (int i = 0; i < 12; i++) Run("gui 1_4_next");
		Assert.Contains("Label \"Season 10*\"", Show());
		Run("gui <");
		Assert.Contains("Label \"Season 9*\"", Show());
	}

	[Fact]
	public void APrivateSeedComesFromTheTypedTextCutAtSixteenCharacters()
	{
		// Each call resets the engine, scenes and prefs, so both calls with the same text start
		// from the same state and can be compared.
		Func<string, string> start = text =>
		{
			StandIn.Reset(); Scenes.Register(); PlayerPrefs.DeleteAll();
			Load("MMEP_MENU");
			NewGameSettings();
			Run("gui PRIVATE GAME", "gui 1_6_password " + text, "gui START NEW GAME");
			Assert.Equal("0", PlayerPrefs.GetString("Season"));
			return PlayerPrefs.GetString("CustomSeed") + "=" + PlayerPrefs.GetString("GalaxySeed");
		};
		string first = start("ANDROMEDA NEBULA OF ORION");
		// "ANDROMEDA NEBULA OF ORION" is cut after 16 characters to "ANDROMEDA NEBULA" (9 + 1 +
		// 6). The seed made from it starts with 9 and ends with 1.
		Assert.StartsWith("ANDROMEDA NEBULA=9", first);
		Assert.EndsWith("1", first);
		Assert.Equal(first, start("ANDROMEDA NEBULA OF ORION"));
		// A shorter text gives another seed, so the seed depends on the text typed.
		Assert.NotEqual(first.Split('=')[1], start("ANDROMEDA").Split('=')[1]);
	}

	[Fact]
	public void OptionsAreKeptInPrefsAndTheMusicFollowsAtOnce()
	{
		Load("MMEP_MENU");
		// Each option is changed by a single click or a typed value; the asserts then read the
		// prefs and the engine settings it sets.
		Run("wait 0.5", "gui OPTIONS", "gui V-SYNC OFF", "gui SHADOWS OFF", "gui 2_5_music 0.5", "gui 2_3_sensitivity 0.03", "gui FULL SCREEN ENABLED");
		Assert.Equal(1, PlayerPrefs.GetInt("vsync"));
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(1, PlayerPrefs.GetInt("shadows"));
		Assert.Equal(0.03f, PlayerPrefs.GetFloat("MouseSensitivity", 0), 3);
		// The test expects the music source at 0.8 times the music level: 0.5 gives 0.4 here and
		// the default level 1 gives 0.8 after the reset.
		Assert.Equal(0.4f, Title.musicAS.volume, 3);
		Assert.False(Screen.fullScreen);
		Run("gui RESET DEFAULT SETTINGS");
		Assert.Equal(0, PlayerPrefs.GetInt("vsync"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("musicLevel", 0));
		Assert.Equal(0.8f, Title.musicAS.volume, 3);
		// Sets the sensitivity to 0.035, moves the focus down for 0.7 seconds and confirms; the
		// confirmed entry leaves 0.005 in the prefs.
		Run("gui 2_3_sensitivity 0.035", "axis MovementY -1 0.7", "button Action");
		Assert.Equal(0.005f, PlayerPrefs.GetFloat("MouseSensitivity", 0), 3);
	}

	[Fact]
	public void DeleteSavedStatesAsksFirstAndSetsTheSeasonsAgain()
	{
		UseServer();
		PlayerPrefs.SetString("GalaxySeed", "000022");
		Load("MMEP_MENU");
		// The two seconds let the server's seasons arrive first, so after the delete the test can
		// see the season prefs were set again.
		Run("wait 2", "gui OPTIONS", "gui DELETE SAVED STATES");
		Assert.Contains("CONFIRM DELETION ?", Show());
		// Answering NO! returns to the options with the saved seed kept.
		Run("gui NO!");
		Assert.Contains("Button [2_6_delete]", Show());
		Assert.Equal("000022", PlayerPrefs.GetString("GalaxySeed"));
		Run("gui DELETE SAVED STATES", "gui DELETE");
		Assert.Contains("SAVE STATES DELETED", Show());
		Assert.False(PlayerPrefs.HasKey("GalaxySeed"));
		Assert.Equal("318207", PlayerPrefs.GetString("Season3"));
	}

	[Fact]
	public void CreditsScrollByThemselvesAndWithInteractYAndEscapeGoesBack()
	{
		Load("MMEP_MENU");
		// After one second the credits have scrolled by themselves to a y between 9 and 11.
		Run("wait 0.5", "gui CREDITS", "wait 1");
		Assert.Contains("concept art", Show());
		float y = Title.scrollPosition.y;
		Assert.InRange(y, 9f, 11f);
		// Holding InteractY at -1 for 0.2 seconds scrolls a further 95 to 120 units.
		Run("axis InteractY -1 0.2");
		Assert.InRange(Title.scrollPosition.y - y, 95f, 120f);
		Run("gui VISIT LUNA FORGE WEBSITE");
		Assert.True(Logged("OpenURL http://www.studio-site.example/"));
		Run("key escape");
		Assert.Equal(MenuState.mainmenu, Title.menuState);
	}

	[Fact]
	public void MovementStepsTheFocusEveryThirdOfASecondAndActionConfirms()
	{
		Load("MMEP_MENU");
		// Holding MovementY for 0.7 seconds switches to keyboard control and moves the focus to
		// the credits entry.
		Run("wait 0.5", "axis MovementY -1 0.7");
		Assert.True(Title.keyboardControls);
		Assert.Equal("0_3_credits", Title.indexString);
		Run("button Action");
		Assert.Equal(MenuState.credits, Title.menuState);
		// Back leaves the credits, and a mouse move switches keyboard control off again.
		Run("button Back", "mouse 300 200", "frames 1");
		Assert.Equal(MenuState.mainmenu, Title.menuState);
		Assert.False(Title.keyboardControls);
	}

	[Fact]
	public void QuitEndsTheGameAndSavesThePrefsAndTheFullScreenForTheNextRun()
	{
		Load("MMEP_MENU");
		PlayerPrefs.SetString("GalaxySeed", "000022");
		Run("wait 0.5", "gui QUIT");
		Assert.True(StandIn.HasQuit);
		Assert.Contains("GalaxySeed", File.ReadAllText(StandIn.PrefsFile));
		// Reset and ReloadPrefs start a new run that reads its prefs from the saved file, so full
		// screen and the seed must come from that file.
		StandIn.Reset();
		StandIn.ReloadPrefs();
		Scenes.Register();
		Load("MMEP_MENU");
		Run("wait 0.5", "gui OPTIONS");
		Assert.Contains("FULL SCREEN ENABLED", Show());
	}
}
