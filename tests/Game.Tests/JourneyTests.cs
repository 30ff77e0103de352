/*
 * Tests journeys that cross from one scene into the next. Each test writes save prefs through
 * NavigationTests.NewGame, loads a scene, and drives it with keyboard selection, mouse clicks or
 * keys. It then waits with Until for the next scene and checks prefs, statics and the galaxy's
 * star objects on both sides of the change. The star objects outlive scene loads, so a test can
 * hold a star taken in the cockpit and check that it is put under the side scene's Planet object
 * and released again on the way back. Every test ends by asserting that the log holds no error or
 * exception lines.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The scenes met as one game: the paths that cross from one scene into the next.</summary>
public class JourneyTests : GameTest
{
	/// <summary>
	/// Looks up the scene's MissionManager on each use, because a scene load replaces the object
	/// found before it.
	/// </summary>
	static MissionManager Mission { get { return (MissionManager)UnityEngine.Object.FindObjectOfType(typeof(MissionManager)); } }
	/// <summary>
	/// Finds the first line of Show() for the named text mesh and cuts off "TextMesh ", the name,
	/// the colon and one more character. For "FuelUnits" that skips 9 + 9 + 1 + 1 = 20 characters.
	/// Throws if the scene shows no such mesh.
	/// </summary>
	static string Shown(string textMesh) { return Show().Split('\n').First(l => l.StartsWith("TextMesh " + textMesh + ":")).Substring(textMesh.Length + 11); }
	/// <summary>
	/// Joins every logged line that contains "Error:" or "Exception", so an empty result means the
	/// run logged neither.
	/// </summary>
	static string Errors() { return string.Join("\n", StandIn.Log.Where(l => l.Contains("Error:") || l.Contains("Exception"))); }

	static void Select(string control)
	{
		// Steps the digital axis right, 0.03 at a time, for at most 40 steps. It stops early once
		// the wanted control is selected, so an unreachable control fails on the assert below
		// instead of looping forever.
		for (int i = 0; i < 40 && (CursorManager.currentSelection == null || CursorManager.currentSelection.name != control); i++)
			Run("axis MovementXDigital 1 0.03");
		Assert.Equal(control, CursorManager.currentSelection.name);
	}

	static void Press(string control) { Select(control); Run("button Action"); }

	/// <summary>
	/// Runs single frames until the scene loads, at most seconds × 30 of them (7 gives 210), then
	/// asserts that the scene is loaded.
	/// </summary>
	static void Until(string scene, float seconds)
	{
		for (int i = 0; i < seconds * 30 && Application.loadedLevelName != scene; i++) Run("frames 1");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void SideBAtTheReachedStarBringsItsFuelBackThroughTheCartridge()
	{
		// Side A progress 4 at stage 4: far enough into the game for the cartridge and side B
		// controls used below.
		NavigationTests.NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		GameObject star = Mission.starSystem[2];
		// A saved position is the Md5 sum of the nine characters after the star name's first six,
		// joined with a fixed suffix. Loading the cockpit again therefore puts the ship at this
		// star.
		PlayerPrefs.SetString("ppos", Md5.Md5Sum(star.name.Substring(6, 9) + "bidet"));
		PlayerPrefs.SetString("FuelUnits", "300");
		// A leave time of now counts almost no time away, so the fuel checked at the end rests on
		// these 300 units and what side B adds.
		PlayerPrefs.SetString("LeftNavigationTime", DateTime.Now.ToBinary().ToString());
		Load("NAVIGATION");
		Run("wait 0.6");
		Click("Cartridge");
		Click("FloppySide");
		Click("LevelStarter");
		Until("SIDEB", 7);
		Run("frames 2");
		Assert.False(AudioListener.pause);
		Assert.Equal(2, PlanetData.planetIndex);
		Assert.Same(StandIn.Find("Planet").transform, star.transform.parent.parent);
		// The star's parent sits at (500, 500, 500) minus the star's saved position, which puts
		// the reached star at that point inside the side scene.
		Assert.Equal(new Vector3(500, 500, 500) - star.GetComponent<StarData>().starPosition, star.transform.parent.position);
		Vector3 p = StandIn.Find("FuelSphere").transform.position;
		// Turns toward the fuel sphere: the sphere's bearing about the vertical axis, in degrees,
		// is negated, divided by 250 and held for one second. The next turn holds 4 minus its
		// angle from the vertical, divided by 120, also for one second.
		Run(FormattableString.Invariant($"axis MovementX {-Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg / 250f} 1"));
		p = StandIn.Find("FuelSphere").transform.position;
		Run(FormattableString.Invariant($"axis MovementY {(4 - Mathf.Atan2(p.z, p.y) * Mathf.Rad2Deg) / 120f} 1"));
		Until("NAVIGATION", 5);
		Run("frames 2");
		Assert.Null(star.transform.parent.parent);
		Assert.Same(star, Mission.reachedStar);
		Assert.Equal(1, PlayerPrefs.GetInt("SIDEB"));
		// Side B's fuel is added to the 300 saved units, giving 350. The pending amount below is
		// reset to 0 once it has been applied.
		Assert.Equal("350", PlayerPrefs.GetString("FuelUnits"));
		Assert.Equal("0350_0.4", Shown("FuelUnits"));
		Assert.Equal(0, PlanetData.fuelToRecharge);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void SideAFromTheLevelStarterTakesTheGalaxyAlongAndLeavingBringsItBack()
	{
		NavigationTests.NewGame(0, 3);
		Load("NAVIGATION");
		Run("frames 1");
		GameObject[] stars = Mission.starSystem;
		// Side A is entered at the mirror moon's position, so that position is what the galaxy is
		// offset by in the check below.
		Vector3 goal = Mission.mirrorMoon.GetComponent<StarData>().starPosition;
		Press("LevelStarter");
		Until("SIDEA", 7);
		Run("frames 2");
		Assert.Same(StandIn.Find("Planet").transform, stars[5].transform.parent.parent);
		Assert.Equal(new Vector3(500, 500, 500) - goal, stars[5].transform.parent.position);
		Assert.Null(StandIn.Find("STARSCONTAINER_DEBUG"));
		// Two escape presses leave side A; Until then gives the cockpit three seconds' worth of
		// frames to come back.
		Run("key escape", "key escape");
		Until("NAVIGATION", 3);
		Run("frames 2");
		Assert.Same(stars[5], Mission.starSystem[5]);
		Assert.Null(stars[5].transform.parent.parent);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void TheBridgeEndingOfSideATellsItsMessageAndTheCockpitTurnsTheDiscToB()
	{
		// Side A progress 6 at stage 6 starts the bridge ending. The "key 9" and timed walk below
		// then lead into the message scene.
		NavigationTests.NewGame(6, 6);
		Load("NAVIGATION");
		Run("frames 1");
		Press("LevelStarter");
		Until("SIDEA", 7);
		Run("key 9", "wait 2.1");
		StandIn.SetAxis("MovementY", 1);
		Run("frames 30");
		// The stand-in plays the walk's animation without moving the player: put it where the walk ends.
		StandIn.Find("Player").transform.position = StandIn.Find("Mirror Player(Clone)").transform.position - Vector3.forward;
		Until("MESSAGE", 4);
		StandIn.SetAxis("MovementY", 0);
		Run("wait 5.1", "key space");
		Until("NAVIGATION", 1);
		// Finishing the bridge ending raises the side A progress from 6 to 7.
		Assert.Equal(7, PlayerPrefs.GetInt("SIDEA"));
		Run("wait 1.1");
		Assert.Equal("/B", Shown("DiscSide"));
		Assert.Equal(CartridgeStatus.loadPlanetData, Mission.planetData.cartStatus);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AtStarZeroTheMessageLeadsToTheSecondVisitOfSideA()
	{
		// Side A 7 with side B 1 is the state in which the message at star zero leads to the
		// second visit of side A.
		NavigationTests.NewGame(7, 7, 1);
		Load("NAVIGATION");
		Run("frames 1");
		// Saves the ship at the mirror moon, which the cockpit keeps as star zero.
		PlayerPrefs.SetString("ppos", Md5.Md5Sum(Mission.mirrorMoon.name.Substring(6, 9) + "bidet"));
		Load("NAVIGATION");
		Run("wait 0.6");
		Press("Cartridge");
		Press("LevelStarter");
		Until("MESSAGE", 7);
		Run("wait 5.1", "key space");
		Until("SIDEA", 1);
		Run("frames 2");
		Assert.True(StandIn.Find("Reprisal Palace").activeSelf);
		Assert.False(StandIn.Find("Key Of Beacon").activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void TheMoonReleasedOverSideAEndsInTheCreditsAndTheMenu()
	{
		// The credits after the moon's release end in the menu, which reads the season list from
		// the local server that UseServer starts.
		UseServer();
		NavigationTests.NewGame(7, 7, 1);
		// Sets the flag as the message at star zero would, so side A loads in its second visit.
		PlanetData.sideAReprisal = true;
		Load("SIDEA");
		Run("frames 2", "touch Local Beacon Key", "wait 2.1", "touch Reprisal Palace");
		Until("MESSAGE", 8);
		Assert.NotNull(StandIn.Find("Planet"));
		// Presses space every half second, at most 60 times, while the message scene is still
		// loaded, skipping through the credits entries.
		for (int i = 0; i < 60 && Application.loadedLevelName == "MESSAGE"; i++) Run("key space", "wait 0.5");
		Until("MMEP_MENU", 3);
		Run("wait 1");
		// The Planet object that carried the galaxy is gone once the menu is loaded.
		Assert.Null(StandIn.Find("Planet"));
		Assert.Equal(8, PlayerPrefs.GetInt("SIDEA"));
		Assert.Contains("CONTINUE SEASON 1", Show());
		Assert.Equal("", Errors());
	}
}
