/*
 * Tests the navigation cockpit. The galaxy is built from the seed saved in prefs, and the ship is
 * placed at the saved star. Fuel is recharged for the time away and refused for jumps when empty
 * or locked. Panning the map picks a star and fills the readouts, and the starter jumps and saves
 * the arrival. Stages unlock controls, the console switches power, monitors and sound, and the
 * cartridge and disc start the side scenes. NewGame writes the prefs a new game starts with.
 * Select, Press and PanTo drive the cockpit as a player would, and the checks read MissionManager,
 * prefs and the text meshes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The cockpit: galaxy, fuel, map, travel, stages, console, disc and cartridge, and the way back to the menu.</summary>
public class NavigationTests : GameTest
{
	/// <summary>The prefs START NEW GAME writes, with the side progress and stage given.</summary>
	internal static void NewGame(int sideA = 0, int stage = 0, int sideB = 0)
	{
		// Every test uses this one seed, so the galaxy's stars, their indices and positions are
		// the same in each run.
		PlayerPrefs.SetString("GalaxySeed", "000022");
		PlayerPrefs.SetString("Season", "1");
		PlayerPrefs.SetInt("Stage", stage);
		PlayerPrefs.SetString("GalaxyMaps", string.Empty);
		PlayerPrefs.SetInt("SIDEA", sideA);
		PlayerPrefs.SetInt("SIDEB", sideB);
		PlayerPrefs.SetString("exitLid", string.Empty);
		// This value marks that no position is saved, so the ship starts at the galaxy's centre.
		PlayerPrefs.SetString("ppos", "noPositionSaved");
		PlayerPrefs.SetString("FuelUnits", string.Empty);
		// An array holding only -1 stands for no star visited or named yet.
		PlayerPrefsX.SetIntArray("VisitedStars", new[] { -1 });
		PlayerPrefsX.SetIntArray("NamedStars", new[] { -1 });
	}

	static MissionManager Mission { get { return (MissionManager)UnityEngine.Object.FindObjectOfType(typeof(MissionManager)); } }
	static InputMachine Control(string name) { return StandIn.Find(name).GetComponent<InputMachine>(); }
	/// <summary>
	/// Same cut as in JourneyTests: "TextMesh ", the name, the colon and one more character.
	/// </summary>
	static string Shown(string textMesh) { return Show().Split('\n').First(l => l.StartsWith("TextMesh " + textMesh + ":")).Substring(textMesh.Length + 11); }
	/// <summary>
	/// A star name is three letters, a slash and two index digits, then the coordinates each offset
	/// by 500. Substring(6, 9) takes the nine coordinate digits; for a star at the centre that
	/// gives "500500500".
	/// </summary>
	static string Ppos(GameObject star) { return Md5.Md5Sum(star.name.Substring(6, 9) + "bidet"); }

	/// <summary>Steps the keyboard selection through the console until the control is highlighted.</summary>
	static void Select(string control)
	{
		// Holds the digital axis right for 0.03 at most 40 times, stopping once the control is
		// selected.
		for (int i = 0; i < 40 && (CursorManager.currentSelection == null || CursorManager.currentSelection.name != control); i++)
			Run("axis MovementXDigital 1 0.03");
		Assert.Equal(control, CursorManager.currentSelection.name);
	}

	static void Press(string control) { Select(control); Run("button Action"); }

	/// <summary>Pans the map with the monitor's sliders until the star sits in the middle of the monitor.</summary>
	static void PanTo(GameObject star)
	{
		// For each axis, holds minus the star's coordinate times 0.002 plus the current focus,
		// divided by 0.045, for one second. For example, a star at x = 90 with the focus at 0
		// gives an InteractX of -4.
		Vector3 p = star.transform.position;
		Select("PanX");
		Run(FormattableString.Invariant($"axis InteractX {-(p.x * 0.002f + Mission.monitorFocus.x) / 0.045f} 1"));
		Select("PanY");
		Run(FormattableString.Invariant($"axis InteractY {-(p.y * 0.002f + Mission.monitorFocus.y) / 0.045f} 1"));
	}

	/// <summary>The star nearest the ship, other than the one it is at.</summary>
	static GameObject NearStar()
	{
		// Excludes only a star at exactly the ship's position, so the result is the closest other
		// star, which a short jump can reach.
		Vector3 ship = Mission.playerTransform.position;
		return Mission.starSystem.Where(s => s.transform.position != ship).OrderBy(s => Vector3.Distance(s.transform.position, ship)).First();
	}

	[Fact]
	public void GalaxyIsBuiltFromTheSeedAndTheShipIsPutBackAtTheSavedStar()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 2");
		GameObject[] stars = Mission.starSystem;
		// The seed builds 1000 stars, each with a distinct name after the sixth character.
		Assert.Equal(1000, stars.Length);
		Assert.Equal(1000, stars.Select(s => s.name.Substring(6)).Distinct().Count());
		Assert.Same(stars[0], Mission.mirrorMoon);
		// Star zero is the mirror moon, placed at a distance from the centre between 249 and 351.
		Assert.InRange(stars[0].transform.position.magnitude, 249f, 351f);
		Assert.Equal("*500500500", Shown("TravelSource"));

		// The same seed again: the same stars are reused, and the ship is put at the saved star.
		GameObject saved = stars[123];
		// Loading the same seed again reuses the star objects kept from the first build, so
		// stars[5] is the same object, and the ship is moved to the saved star.
		PlayerPrefs.SetString("ppos", Ppos(saved));
		Load("NAVIGATION");
		Run("frames 2");
		Assert.Same(stars[5], Mission.starSystem[5]);
		Assert.Equal(saved.transform.position, Mission.playerTransform.position);
		var outer = Mission.outerStars[9].GetComponent<OuterStarBillboard>();
		Assert.Same(Mission.playerTransform, outer.player);
		// Each outer star is scaled by its distance to the ship times its own scale factor, and
		// every factor lies between 0.0025 and 0.015.
		Assert.Equal(Vector3.Distance(outer.transform.position, saved.transform.position) * outer.scaleFactor, outer.transform.localScale.x, 2);
		Assert.All(Mission.outerStars, o => Assert.InRange(o.GetComponent<OuterStarBillboard>().scaleFactor, 0.0025f, 0.015f));
		Assert.Same(saved, Mission.reachedStar);
		Assert.Equal("*" + saved.name.Substring(6, 9), Shown("TravelSource"));

		// Another seed builds another galaxy; going back to the first seed builds it again, star for star.
		string[] names = stars.Select(s => s.name).ToArray();
		// A new seed builds other stars. Going back to the first seed must rebuild identical names
		// and find the saved star again.
		PlayerPrefs.SetString("GalaxySeed", "000023");
		Load("NAVIGATION");
		Run("frames 2");
		Assert.NotEqual(names, Mission.starSystem.Select(s => s.name).ToArray());
		PlayerPrefs.SetString("GalaxySeed", "000022");
		Load("NAVIGATION");
		Run("frames 2");
		Assert.Equal(names, Mission.starSystem.Select(s => s.name).ToArray());
		Assert.Equal(saved.name, Mission.reachedStar.name);
	}

	[Fact]
	public void StarNamesCarrySectorsIndexAndCoordinates()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		var star = new GameObject("s");
		star.transform.position = new Vector3(-120, 30, 260);
		Mission.StarName(star, 107);
		// The coordinates are offset by 500: (-120, 30, 260) becomes 380, 530 and 760 after the
		// index digits 07 of 107. In the next case a z of 600 gives 1100, so that field takes four
		// digits.
		Assert.Equal("UHL/07380530760", star.name);
		star.transform.position = new Vector3(-100, 0, 600);
		Mission.StarName(star, 3);
		Assert.Equal("UYD/034005001100", star.name);
	}

	[Fact]
	public void FuelRechargesForTheTimeAwayAndWhilePlayingAndTheGaugeFollows()
	{
		NewGame(4, 4);
		PlayerPrefs.SetString("FuelUnits", "500");
		// Left 3630 seconds ago with 500 units; the test expects 560 shown, and a gauge of 0.56 of
		// its full length.
		PlayerPrefs.SetString("LeftNavigationTime", DateTime.Now.AddSeconds(-3630).ToBinary().ToString());
		Load("NAVIGATION");
		Run("frames 1");
		Assert.Equal("0560_0.6", Shown("FuelUnits"));
		Assert.Equal("140UN1EP", Shown("FuelCost"));
		Run("wait 1");
		Assert.Equal(0.56f, StandIn.Find("FuelGauge").transform.localScale.x, 3);
		// Shortening the recharge time makes units arrive while playing: after 0.6 seconds more
		// the test expects 562.
		Mission.spaceship.fuel.rechargeTime = 0.5f;
		Run("wait 0.6");
		Assert.Equal(562, Mission.spaceship.fuel.units);
	}

	/// <summary>
	/// An hour away from 900 units gives 960 at side A progress 4. A saved 1200 comes back as 10,
	/// and at side A progress 3 the fuel stays at 0.
	/// </summary>
	[Theory]
	[InlineData(4, "900", 960)]
	[InlineData(4, "1200", 10)]
	[InlineData(3, "900", 0)]
	public void FuelFromSavedUnitsIsClampedAndEmptyBeforeSideA(int sideA, string saved, int expected)
	{
		NewGame(sideA, 3);
		PlayerPrefs.SetString("FuelUnits", saved);
		PlayerPrefs.SetString("LeftNavigationTime", DateTime.Now.AddHours(-1).ToBinary().ToString());
		Load("NAVIGATION");
		Run("frames 1");
		Assert.Equal(expected, Mission.spaceship.fuel.units);
	}

	[Fact]
	public void PanningTheMapSelectsTheStarInTheMiddleWithItsReadouts()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		GameObject star = NearStar();
		PanTo(star);
		Assert.Same(star, Mission.currentStar);
		// The ship starts at the centre, so the star's magnitude is its travel distance. The
		// readouts show it as 0000.0 and pass it to TimeToDestination with speed 2.5.
		float distance = star.transform.position.magnitude;
		Assert.Equal("°" + star.name.Substring(6, 9), Shown("TravelTarget"));
		Assert.Equal(" " + distance.ToString("0000.0") + " PC", Shown("TravelDistance"));
		Assert.Equal(" T " + Mission.TimeToDestination(2.5f, distance, false), Shown("TravelTime"));
		Assert.Equal(Md5.Md5Sum("000022").Substring(0, 10), Shown("SeedCode"));
		Assert.False(StandIn.Find("SkyPointer(Clone)").renderer.enabled);

		// A star beyond the travel time limit shows question marks until side B is done.
		GameObject far = Mission.starSystem.Where(s => s.transform.position.magnitude > 300).OrderBy(s => new Vector2(s.transform.position.x, s.transform.position.y).magnitude).First();
		// A star more than 300 from the centre, before side B is finished, leaves no current star
		// and shows question marks.
		PanTo(far);
		Assert.Null(Mission.currentStar);
		Assert.Equal("°?????????", Shown("TravelTarget"));
	}

	[Fact]
	public void RotatingTheSkyTurnsTheStarsAroundTheShipAndFindShipCentresTheMap()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		GameObject star = Mission.starSystem[1];
		Vector3 before = star.transform.position;
		Select("RotateX");
		// Holding InteractX on the rotate control for half a second plays the rotate sound;
		// releasing it stops the sound.
		StandIn.SetAxis("InteractX", 1);
		Run("wait 0.5");
		Assert.True(Mission.rotateSound.isPlaying);
		StandIn.SetAxis("InteractX", 0);
		Run("frames 2");
		Assert.False(Mission.rotateSound.isPlaying);
		Assert.NotEqual(before, star.transform.position);
		// The rotation moves the star but keeps its distance from the ship, to two decimals.
		Assert.Equal(before.magnitude, star.transform.position.magnitude, 2);

		PanTo(star);
		Assert.NotEqual(Vector3.zero, Mission.monitorFocus);
		Press("FindSpaceship");
		Run("wait 3");
		Assert.True(Mission.monitorFocus.magnitude < 1e-4f);
		Assert.Equal(0, Control("FindSpaceship").output);
	}

	[Fact]
	public void TheVisibilitySwitchHidesTheStarsBehindTheShip()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 2");
		Renderer[] pointers = Mission.pointerSystem.Select(p => p.renderer).ToArray();
		// Before the switch, pointers show for stars behind the ship (z not above 0) too, so the
		// two sets must differ.
		int[] shown = Enumerable.Range(0, 1000).Where(i => pointers[i].enabled).ToArray();
		int[] inFront = shown.Where(i => Mission.starSystem[i].transform.position.z > 0).ToArray();
		Assert.NotEqual(shown.Length, inFront.Length);
		Press("VisibilitySwitch");
		Run("frames 1");
		// With the switch on, exactly the pointers of stars with z above 0 remain shown.
		Assert.Equal(inFront, Enumerable.Range(0, 1000).Where(i => pointers[i].enabled).ToArray());

		// With the switch on, the selected star is marked in the sky too.
		GameObject ahead = Mission.starSystem.Where(s => s.transform.position.z > 0).OrderBy(s => s.transform.position.magnitude).First();
		PanTo(ahead);
		Renderer skyPointer = StandIn.Find("SkyPointer(Clone)").renderer;
		Assert.True(skyPointer.enabled);
		Assert.Equal(ahead.transform.position, skyPointer.transform.position);
	}

	[Fact]
	public void TheStarterJumpsToTheSelectedStarAndTheArrivalIsSaved()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		GameObject star = NearStar();
		PanTo(star);
		Press("EnginePower");
		// Two presses raise the engine power to output 3, the power at which the trip later takes
		// the distance divided by 7.5.
		Press("EnginePower");
		Assert.Equal(3, Control("EnginePower").output);
		Press("Starter");
		Run("frames 2");
		Assert.True(Mission.spaceship.travelling);
		// The jump takes 750 of the 1000 units, and stage 6 is entered.
		Assert.Equal(250, Mission.spaceship.fuel.units);
		Assert.Equal(6, SelectorsActivationManager.stage);
		Run("wait 2");
		Assert.Contains("GUIText Instructions: RIGHT CLICK MOUSE MOVE - LOOK AROUND", Show());
		Assert.True(Mission.myCamera.fieldOfView > Mission.baseFOV);
		Assert.True(Mission.chargeBar.localScale.x > 0);
		Assert.False(Control("Starter").selector.selectorActive);
		// Waits the trip's length at speed 7.5; on arrival, the fuel left, the position and the
		// visited star are saved.
		Run(FormattableString.Invariant($"wait {star.transform.position.magnitude / 7.5f}"));
		Assert.False(Mission.spaceship.travelling);
		Assert.Equal(star.transform.position, Mission.playerTransform.position);
		Assert.Equal("250", PlayerPrefs.GetString("FuelUnits"));
		Assert.Equal(Ppos(star), PlayerPrefs.GetString("ppos"));
		Assert.Equal(new[] { star.GetComponent<StarData>().starIndex }, PlayerPrefsX.GetIntArray("VisitedStars"));
		Assert.Equal(CartridgeStatus.loadPlanetData, Mission.planetData.cartStatus);
		Assert.Empty(MMSteamStats.Unlocked);
		Assert.True(Logged("Reached the star!! " + star.name));
		Run("wait 4");
		// Four seconds after arrival the field of view is back at its base value.
		Assert.Equal(Mission.baseFOV, Mission.myCamera.fieldOfView, 2);
	}

	[Fact]
	public void AStarWithACoordinateOfZeroIsReachedToo()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		// A star with x exactly 0 checks that arrival is found for a zero coordinate; one extra
		// second is added to the wait.
		GameObject star = Mission.starSystem.First(s => s.transform.position.x == 0 && s.transform.position.magnitude < 200);
		PanTo(star);
		Press("EnginePower");
		Press("EnginePower");
		Press("Starter");
		Run(FormattableString.Invariant($"wait {star.transform.position.magnitude / 7.5f + 1}"));
		Assert.False(Mission.spaceship.travelling);
		Assert.Same(star, Mission.reachedStar);
	}

	[Fact]
	public void AJumpWithoutFuelOrWithTheCartridgeLandedIsRefusedWithTheLeds()
	{
		// Side A progress 3 gives no fuel, so the starter refuses, plays the error sound and sets
		// the fuel bar's LED to the inactive material.
		NewGame(3, 6);
		Load("NAVIGATION");
		Run("frames 1");
		PanTo(NearStar());
		Press("Starter");
		Run("wait 0.3");
		Assert.False(Mission.spaceship.travelling);
		Assert.Equal(0, Control("Starter").output);
		Assert.True(Mission.planetData.errorSound.isPlaying);
		Assert.Same(Mission.planetData.unactiveLedMat, Control("FuelBar").renderer.sharedMaterial);

		PlayerPrefs.SetInt("SIDEA", 4);
		PlayerPrefs.SetString("ppos", Ppos(Mission.starSystem[7]));
		// Coming back from side A at progress 4 leaves the cartridge waiting for planet data. The
		// starter then refuses even with 1000 units, and the travel LEDs go inactive.
		PlanetData.backFromSideA = true;
		Load("NAVIGATION");
		Run("frames 1");
		Assert.Equal(CartridgeStatus.loadPlanetData, Mission.planetData.cartStatus);
		PanTo(NearStar());
		Press("Starter");
		Run("wait 0.3");
		Assert.False(Mission.spaceship.travelling);
		Assert.Equal(1000, Mission.spaceship.fuel.units);
		Assert.Equal(Mission.planetData.unactiveLedMats, Mission.planetData.travelLeds.sharedMaterials);
	}

	[Fact]
	public void AfterSideBTheStarterStaysFreeAndSwitchingItOffAbortsTheJump()
	{
		// After side B the starter needs no engine power step. Stage 7 is entered and the
		// destination readout shows the star.
		NewGame(8, 6, 1);
		Load("NAVIGATION");
		Run("frames 1");
		GameObject star = NearStar();
		PanTo(star);
		Press("Starter");
		Run("wait 1");
		Assert.True(Mission.spaceship.travelling);
		Assert.Equal(7, SelectorsActivationManager.stage);
		Assert.Equal("V" + star.name.Substring(6, 9), Shown("TravelDestination"));
		Select("PanX");
		Run("axis InteractX 1 1");
		Press("FindDestination");
		Run("wait 3");
		// Find destination centres the destination pointer after the map was panned off it.
		Assert.Equal(0, Mission.destinationPointer.transform.localPosition.x, 3);
		Assert.Equal(0, Mission.destinationPointer.transform.localPosition.y, 3);
		Press("Starter");
		Run("frames 2");
		Assert.False(Mission.spaceship.travelling);
		// Switching the starter off mid-jump leaves the ship short of the star. The fuel spent
		// stays spent, with 750 left, and no position is saved.
		Assert.NotEqual(star.transform.position, Mission.playerTransform.position);
		Assert.Equal(750, Mission.spaceship.fuel.units);
		Assert.Equal("noPositionSaved", PlayerPrefs.GetString("ppos"));
	}

	[Fact]
	public void StagesOpenMoreControlsAsTheTutorialGoesOn()
	{
		// From stage 0 only the power switch is open; each press opens the next controls and saves
		// the stage.
		NewGame();
		Load("NAVIGATION");
		Run("frames 2");
		Func<string, bool> active = name => Control(name).selector.selectorActive;
		Assert.True(active("PowerSwitch"));
		Assert.False(active("MapMonitorSwitch"));
		Press("PowerSwitch");
		Run("frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
		Assert.True(active("MapMonitorSwitch") && active("SoundSwitch"));
		Assert.False(active("PanX"));
		Press("MapMonitorSwitch");
		Run("frames 1");
		Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
		Assert.True(active("PanX") && active("LightsSwitch"));
		Press("LightsSwitch");
		Run("frames 1");
		Assert.Equal(3, PlayerPrefs.GetInt("Stage"));
		Assert.True(active("LevelStarter"));
		Run("wait 1");
		// Stage 3 holds until side A progress reaches 4.
		Assert.Equal(3, PlayerPrefs.GetInt("Stage"));
		Assert.False(active("EnginePower"));

		PlayerPrefs.SetInt("SIDEA", 4);
		Load("NAVIGATION");
		Run("frames 2");
		Assert.Equal(4, PlayerPrefs.GetInt("Stage"));
		Assert.True(active("EnginePower"));
		Assert.False(active("Starter"));
		PanTo(NearStar());
		// Selecting a star by panning moves stage 4 to 5 and opens the starter.
		Assert.Equal(5, PlayerPrefs.GetInt("Stage"));
		Assert.True(active("Starter"));

		PlayerPrefs.SetInt("Stage", 6);
		PlayerPrefs.SetInt("SIDEB", 1);
		Load("NAVIGATION");
		Run("frames 3");
		// Stage 6 with side B done moves to 7 within three frames.
		Assert.Equal(7, PlayerPrefs.GetInt("Stage"));
		Assert.True(active("FindDestination"));
	}

	[Fact]
	public void ConsoleSwitchesPowerMonitorsAndSound()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		var light = StandIn.Find("SystemLight").GetComponent<Light>();
		Press("PowerSwitch");
		Run("wait 1.5");
		Assert.True(SystemOn.systemIsOn);
		// The system light reaches 0.4 after 1.5 seconds with the power on.
		Assert.Equal(0.4f, light.intensity, 3);
		Renderer monitor = StandIn.Find("FuelMonitor").renderer;
		var switches = (MonitorSwitches)UnityEngine.Object.FindObjectOfType(typeof(MonitorSwitches));
		Press("FuelMonitorSwitch");
		Run("wait 1");
		Assert.Same(switches.activeMonitorMat, monitor.sharedMaterial);
		// A second Action on the same switch turns the monitor off again.
		Run("button Action", "frames 1");
		Assert.Same(switches.unactiveMonitorMat, monitor.sharedMaterial);

		AudioSource rotate = Mission.rotateSound;
		// Sound starts off; the sound switch saves 1 under "sounds" and raises the rotate sound to
		// 1.
		Assert.Equal(0, rotate.volume);
		Press("SoundSwitch");
		Run("frames 2");
		Assert.Equal(1, PlayerPrefs.GetInt("sounds"));
		Assert.Equal(1, rotate.volume);
		Press("MusicSwitch");
		Run("frames 2");
		Assert.Equal(1, PlayerPrefs.GetInt("musics"));
		Assert.Equal(1, StandIn.Find("NavigationMusic").audio.volume);
	}

	[Fact]
	public void TheCursorPicksTheControlUnderItAndTheRightButtonLooksAround()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 2");
		Camera camera = Camera.main;
		// Click moves the cursor with the mouse onto the switch and clicks it, so this also checks
		// that the cursor picks the control under it.
		Click("LightsSwitch");
		Assert.Equal(1, Control("LightsSwitch").output);

		Run("wait 1");
		// Holding the right button while moving the mouse turns the camera. 1.5 seconds after
		// release it is back, and the selection is kept.
		Run("hold mouse1 0.5 MouseX 20");
		Assert.NotEqual(Quaternion.identity, camera.transform.localRotation);
		Run("wait 1.5");
		Assert.Equal(Quaternion.identity, camera.transform.localRotation);
		Assert.Equal("LightsSwitch", CursorManager.currentSelection.name);
	}

	[Fact]
	public void TheCartridgeReadsTheStarAndSideBStartsThere()
	{
		// Side A 8, stage 7 and side B 1, with the ship saved at star 42 and 100 units of fuel.
		NewGame(8, 7, 1);
		GameObject star = null;
		Load("NAVIGATION");
		Run("frames 1");
		star = Mission.starSystem[42];
		PlayerPrefs.SetString("ppos", Ppos(star));
		PlayerPrefs.SetString("FuelUnits", "100");
		PlayerPrefs.SetString("LeftNavigationTime", DateTime.Now.ToBinary().ToString());
		Load("NAVIGATION");
		Run("wait 0.6");
		PlanetData planet = Mission.planetData;
		Assert.Equal(CartridgeStatus.readyToTravel, planet.cartStatus);
		Assert.Equal("/B", Shown("DiscSide"));
		Press("Cartridge");
		// Pressing the cartridge ejects it and shows the side with the star name's first three
		// letters.
		Assert.Equal(CartridgeStatus.readFromDisc, planet.cartStatus);
		Assert.True(planet.cartridge.animation.IsPlaying("CartridgeEject"));
		Assert.Equal("/B/" + star.name.Substring(0, 3), Shown("DiscError"));

		// The pending 200 units are added to the saved 100 when the cartridge is read, giving 300,
		// and the pending amount returns to 0.
		PlanetData.fuelToRecharge = 200;
		Run("button Action", "frames 1");
		Assert.Equal(CartridgeStatus.readyToTravel, planet.cartStatus);
		Assert.Equal("300", PlayerPrefs.GetString("FuelUnits"));
		Assert.Equal(0, PlanetData.fuelToRecharge);
		Run("button Action", "frames 1");

		Press("LevelStarter");
		Assert.Equal(CartridgeStatus.stuck, planet.cartStatus);
		Assert.Equal(star.name, PlanetData.planetName);
		Assert.Equal(star.GetComponent<StarData>().starPosition, PlanetData.planetPos);
		// The x distance is the whole part of the absolute x difference between the star and the
		// mirror moon.
		Assert.Equal((int)Mathf.Abs(star.GetComponent<StarData>().starPosition.x - Mission.mirrorMoon.GetComponent<StarData>().starPosition.x), PlanetData.xDistance);
		// After five seconds the cockpit is still loaded; side B loads by 5.5 seconds and marks
		// the way back.
		Run("wait 5");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
		Run("wait 0.5");
		Assert.Equal("SIDEB", Application.loadedLevelName);
		Assert.True(PlanetData.backFromSideB);
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("LeftNavigationTime"));
	}

	[Fact]
	public void TheDiscStartsSideAOrTheMessageAtTheGoalAndRefusesTheWrongSide()
	{
		// At side A progress 0 the disc starts side A at the goal, the mirror moon's position.
		NewGame(0, 3);
		Load("NAVIGATION");
		Run("frames 1");
		Vector3 goal = Mission.mirrorMoon.GetComponent<StarData>().starPosition;
		string atGoal = Ppos(Mission.mirrorMoon);
		Press("LevelStarter");
		Run("wait 5.5");
		Assert.Equal("SIDEA", Application.loadedLevelName);
		Assert.Equal(goal, PlanetData.planetPos);
		Assert.True(PlanetData.backFromSideA);

		// Side B without the planet data read from the cartridge is refused.
		NewGame(8, 7, 1);
		// Cleared by hand because statics are reset only when each test starts.
		PlanetData.backFromSideA = false;
		PlayerPrefs.SetString("ppos", atGoal);
		Load("NAVIGATION");
		Run("wait 0.6");
		Press("LevelStarter");
		Run("wait 0.3");
		// Without the cartridge read, the starter is refused and the disc LED turns inactive.
		Assert.Same(Mission.planetData.unactiveLedMats[0], Mission.planetData.discLeds.sharedMaterial);
		Run("wait 0.6");
		Assert.Equal(0, Control("LevelStarter").output);

		// Side A with the data read is refused too; side B at the goal loads the message.
		Press("Cartridge");
		// Turning the disc shows side A; with the data read, side A is refused too, and turning
		// back to side B at the goal loads the message.
		Press("FloppySide");
		Assert.Equal("A/", Shown("DiscSide"));
		Press("LevelStarter");
		Run("wait 1");
		Assert.Equal(0, Control("LevelStarter").output);
		Press("FloppySide");
		Press("LevelStarter");
		Run("wait 5.5");
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Assert.Equal(MessageEnum.foundMM, MessageLoadLevel.messageType);
		Assert.True(PlanetData.sideAReprisal);
	}

	[Fact]
	public void MenuBackOpensTheLidAndTheExitLeavesForTheMenu()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		// The first escape opens the exit lid and saves it open; the second lifts it, opening the
		// exit button.
		Run("key escape");
		Assert.Equal("open", PlayerPrefs.GetString("exitLid"));
		Assert.True(Control("ExitLid").selector.selectorActive);
		Run("key escape", "frames 1");
		Assert.Equal(1, Control("ExitLid").output);
		Assert.True(Control("ExitButton").selector.selectorActive);
		Click("ExitButton");
		Run("wait 0.9");
		// After the exit, audio pauses, and the menu loads between 0.9 and 1.1 seconds, saving the
		// leave time and switching the system off.
		Assert.True(AudioListener.pause);
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("MMEP_MENU", Application.loadedLevelName);
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("LeftNavigationTime"));
		Assert.False(SystemOn.systemIsOn);

		// The lid stays unlocked; quitting saves the leave time too.
		PlayerPrefs.DeleteKey("LeftNavigationTime");
		// The lid saved open stays open on the next load, and the quit command saves the leave
		// time that was deleted.
		Load("NAVIGATION");
		Run("frames 2", "quit");
		Assert.True(Control("ExitLid").selector.selectorActive);
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("LeftNavigationTime"));
	}

	[Fact]
	public void WithTheLightsOnVisitedStarsAndPastRoutesShowClippedToTheMonitor()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		GameObject[] stars = Mission.starSystem;
		int near = Array.IndexOf(stars, NearStar()), far = Array.FindIndex(stars, s => s.transform.position.x > 300);
		// Home is another star within 150 of the near star, with |x| under 150 and |y| under 80,
		// so its route to the near star stays inside the monitor.
		int home = Array.FindIndex(stars, s => s != stars[near] && Vector3.Distance(s.transform.position, stars[near].transform.position) < 150 && Mathf.Abs(s.transform.position.x) < 150 && Mathf.Abs(s.transform.position.y) < 80);
		// Three visited stars make two routes: home to near and near to far.
		PlayerPrefsX.SetIntArray("VisitedStars", new[] { home, near, far });
		PlayerPrefs.SetString("ppos", Ppos(stars[home]));
		Load("NAVIGATION");
		Run("wait 2");
		var lines = UnityEngine.Object.FindObjectsOfType(typeof(LineRenderer)).Cast<LineRenderer>().Where(l => l.name == "travelLineObject").ToArray();
		// The routes are hidden until the lights are switched on.
		Assert.Equal(2, lines.Length);
		Assert.All(lines, l => Assert.False(l.enabled));
		Assert.Same(Mission.visitedMaterial, Mission.pointerSystem[far].renderer.sharedMaterial);
		Assert.Same(Mission.nightLandedMaterial, Mission.pointerSystem[home].renderer.sharedMaterial);

		Press("LightsSwitch");
		Run("frames 2");
		Assert.All(lines, l => Assert.True(l.enabled));
		// The texture scale is route length divided by 20. The route to the far star is clipped at
		// the monitor, so its scale is below its full length over 20.
		Assert.Equal(Vector3.Distance(stars[home].transform.position, stars[near].transform.position) / 20, lines[0].material.mainTextureScale.x, 3);
		Assert.True(lines[1].material.mainTextureScale.x < Vector3.Distance(stars[near].transform.position, stars[far].transform.position) / 20);
		Assert.Equal(Mission.visitedColor, Mission.visitedMaterial.color);
		Assert.Equal(Mission.visitedColor, Mission.travelDescription[3].color);

		Press("MapMonitorSwitch");
		Run("frames 2");
		Assert.All(lines, l => Assert.False(l.enabled));
		Assert.Same(Mission.landedMaterial, Mission.pointerSystem[home].renderer.sharedMaterial);
		// Switching the map monitor hides the routes, shows the landed material at home and fades
		// the visited colour to alpha 0.35.
		Assert.Equal(0.35f, Mission.visitedMaterial.color.a, 3);
	}

	[Fact]
	public void APowerOneTripWithLightsAndMonitorsOffUnlocksEcoTravel()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		GameObject[] stars = Mission.starSystem;
		// Finds the closest pair with the first among the first 300 stars, so a power-one jump
		// takes little time.
		var pair = stars.Take(300).SelectMany(a => stars.Where(b => b != a).Select(b => new[] { a, b })).OrderBy(p => Vector3.Distance(p[0].transform.position, p[1].transform.position)).First();
		float distance = Vector3.Distance(pair[0].transform.position, pair[1].transform.position);
		PlayerPrefs.SetString("ppos", Ppos(pair[0]));
		Load("NAVIGATION");
		Run("wait 2");
		PanTo(pair[1]);
		Press("LightsSwitch");
		Press("Starter");
		// Trip at speed 2.5 with the lights on does not unlock the achievement.
		Run(FormattableString.Invariant($"wait {distance / 2.5f + 0.5f}"));
		Assert.Same(pair[1], Mission.reachedStar);
		Assert.Empty(MMSteamStats.Unlocked);

		// The return trip with the lights off and the cartridge ready unlocks exactly the eco
		// travel achievement.
		Press("LightsSwitch");
		Press("Cartridge");
		Run("button Action", "frames 1");
		Assert.Equal(CartridgeStatus.readyToTravel, Mission.planetData.cartStatus);
		PanTo(pair[0]);
		Press("Starter");
		Run(FormattableString.Invariant($"wait {distance / Mission.spaceship.engine.travelSpeed + 0.5f}"));
		Assert.Same(pair[0], Mission.reachedStar);
		Assert.Equal(new[] { MMSteamStats.AchievementId.ECO_TRAVEL }, MMSteamStats.Unlocked.ToArray());
	}

	[Fact]
	public void ContinueInTheMenuOpensTheCockpitAtTheSavedStar()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		// The menu's continue opens the cockpit at star 321; with no leave time saved, the fuel
		// shows full.
		GameObject saved = Mission.starSystem[321];
		PlayerPrefs.SetString("ppos", Ppos(saved));
		Load("MMEP_MENU");
		Run("wait 1", "gui 0_0_continue", "wait 3");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
		Assert.False(AudioListener.pause);
		Assert.Equal("*" + saved.name.Substring(6, 9), Shown("TravelSource"));
		Assert.Equal("1000_1.0", Shown("FuelUnits"));
	}
}
