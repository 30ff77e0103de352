/*
 * Plays the SIDEA level step by step through console commands and held axes, checking the saved
 * SIDEA step, scene objects, sounds and on-screen hints. Start can write a saved step before
 * loading. PickUpKeys and LightPillars reach later steps by playing them. Every test ends with
 * NoErrors, either directly or through EndsSideA, and NoErrors fails on any log line starting with
 * Error.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SideATests : GameTest
{
	public SideATests()
	{
		// Setting the message type to one below endSideA means the ending checks only pass if the
		// game itself sets endSideA.
		MessageLoadLevel.messageType = MessageEnum.endSideA - 1;
		PlayerPrefs.SetString("GalaxyMaps", "");
	}

	static GameObject Get(string name) { return StandIn.Find(name); }
	static T Get<T>(string name) where T : class { return StandIn.Find(name).GetComponent<T>(); }
	/// <summary>
	/// Reads 0 when SIDEA has never been set.
	/// </summary>
	static int SideA { get { return PlayerPrefs.GetInt("SIDEA", 0); } }
	/// <summary>
	/// The Sun's EclipseManager is asked again on every read, so each use reflects the current
	/// frame.
	/// </summary>
	static bool Eclipse { get { return Get<EclipseManager>("Sun").isEclipseNow(); } }
	static void Hold(string axis, float value, int frames) { StandIn.SetAxis(axis, value); Program.Frames(frames); }

	/// <summary>Ending's wait, then SIDEA 7 and MESSAGE with endSideA.</summary>
	static void EndsSideA()
	{
		// Callers must already have triggered the ending; this only waits for it and checks the
		// result.
		Run("wait 3.1");
		Assert.Equal(7, SideA);
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Assert.Equal(MessageEnum.endSideA, MessageLoadLevel.messageType);
		NoErrors();
	}

	/// <summary>
	/// Joins every line starting with Error into the failure message, so a failure lists them all.
	/// </summary>
	static void NoErrors() { var e = string.Join("\n", StandIn.Log.Where(l => l.StartsWith("Error"))); Assert.True(e == "", e); }

	static void Start(int save = 0)
	{
		// Only a positive save is written; with 0, the stored SIDEA is left as it is.
		if (save > 0) PlayerPrefs.SetInt("SIDEA", save);
		Load("SIDEA");
		Run("frames 2");
	}

	static void PickUpKeys()
	{
		// House Of Move comes before Key Of Move because the key stays inactive until the house is
		// touched. The 2.1-second wait covers the delay before the last key's power arrives.
		Run("touch Key Of Rotation", "touch Key Of Beacon", "touch House Of Move", "touch Key Of Move", "wait 2.1");
	}

	static void LightPillars()
	{
		// Callers must be in daylight, because a pillar touched during an eclipse does not count.
		for (int i = 1; i <= 6; i++) Run("touch Pillar " + i);
		Run("frames 2");
	}

	[Fact]
	public void WalkingTurnsThePlanetWithStepsAndTheWalkAnimationAndTypesTheMoveHint()
	{
		Start();
		Run("wait 1");
		// After one second the move hint has been typed on screen.
		Assert.Contains("[W] [A] [S] [D]", Show());
		var planet = Get("Planet").transform;
		Hold("MovementY", 1, 15);
		Assert.True(Get<AudioSource>("Footsteps").isPlaying);
		Assert.True(Get<Animation>("Gun").IsPlaying("walk"));
		// Fifteen forward frames turn the planet about 5 degrees while the footsteps and the walk
		// animation play. One still frame stops both.
		Assert.InRange(Quaternion.Angle(planet.rotation, Quaternion.identity), 4.9f, 5.1f);
		Hold("MovementY", 0, 1);
		Assert.False(Get<AudioSource>("Footsteps").isPlaying);
		Assert.False(Get<Animation>("Gun").isPlaying);
		Hold("MovementX", 1, 15);
		// After fifteen sideways frames the planet's total angle from identity must be between 39
		// and 46 degrees.
		Assert.InRange(Quaternion.Angle(planet.rotation, Quaternion.identity), 39f, 46f);
		NoErrors();
	}

	[Fact]
	public void TheKeysGiveTheirPowersAfterTheWeaponSwapAndRaiseSideA()
	{
		Start();
		var moon = Get("Moon").transform;
		// Sending OnTriggerEnter with the Moon's collider shows that the key ignores it: after the
		// full wait, neither the step nor the weapon has changed.
		StandIn.Send(Get<KeyOfRotation>("Key Of Rotation"), "OnTriggerEnter", Get<Collider>("Moon"));
		Run("wait 2.1");
		Assert.Equal(0, SideA);
		Assert.False(Get<Renderer>("Rotation Weapon").enabled);

		Run("touch Key Of Rotation", "wait 1.9");
		Assert.Equal(0, SideA);
		// The power arrives between 1.9 and 2.1 seconds after the touch, which is why the helpers
		// wait 2.1.
		Run("wait 0.2");
		Assert.Equal(1, SideA);
		Assert.True(Get<Renderer>("Rotation Weapon").enabled);
		Run("wait 1");
		Assert.Contains("ROTATE - MOUSE / ARROWS", Show());
		Quaternion before = moon.rotation;
		// Both MouseX and InteractY turn the moon, and together they must turn it more than 20
		// degrees. The zero-frame Hold only releases the axis.
		Hold("MouseX", 1, 10);
		Hold("MouseX", 0, 0);
		Hold("InteractY", 1, 10);
		Hold("InteractY", 0, 1);
		Assert.True(Quaternion.Angle(before, moon.rotation) > 20);

		Run("touch Key Of Beacon", "wait 2.1");
		Assert.Equal(2, SideA);
		Assert.True(Get("Beacon Weapon").activeSelf);
		Run("button Action", "wait 2");
		// One Action shot leaves two beacons, one parented to the moon and one to the planet.
		var beacons = Object.FindObjectsOfType(typeof(BeaconBehavior)).Cast<BeaconBehavior>().ToList();
		Assert.Equal(2, beacons.Count);
		Assert.Contains("POINT - LEFT CLICK / SPACE", Show());
		Assert.Contains(beacons, b => b.transform.parent == moon);
		Assert.Contains(beacons, b => b.transform.parent == Get("Planet").transform);

		Assert.False(Get("Key Of Move").activeSelf);
		Run("touch House Of Move");
		Assert.True(Get("Key Of Move").activeSelf);
		Assert.Equal("open (Instance)", Get<Renderer>("Moon House Of Move").material.name);
		Run("touch Key Of Move", "wait 2.1");
		Assert.Equal(3, SideA);
		// SecondaryAction toggles the moon between detached (no parent, hum playing) and
		// reattached to the planet.
		Run("button SecondaryAction");
		Assert.Null(moon.parent);
		Assert.True(Get<AudioSource>("Hum").isPlaying);
		Run("button SecondaryAction");
		Assert.Equal("Planet", moon.parent.name);

		Hold("MovementX", 1, 60);
		Hold("MovementX", 0, 1);
		Assert.Contains("LOCK AND DRAG - RIGHT CLICK / ENTER", Show());
		// After walking sideways the hint shows, but this press leaves the moon on the planet and
		// plays the warning instead.
		Run("button SecondaryAction");
		Assert.Equal("Planet", moon.parent.name);
		Assert.True(Get<AudioSource>("Warning").isPlaying);
		NoErrors();
	}

	[Fact]
	public void TheMoonBetweenSunAndPlayerMakesNightAndAllPillarsLitInDaylightRingTheBells()
	{
		Start();
		var temple = Get<Renderer>("Temple 1");
		Assert.False(Eclipse);
		Assert.False(temple.enabled);
		Assert.Equal(Color.white, RenderSettings.ambientLight);
		// Twenty-seven forward frames bring on the eclipse. The temple and the moon arrow show,
		// the pillar hides, the ambient light dims and the sky turns almost black in blue.
		Hold("MovementY", 1, 27);
		Hold("MovementY", 0, 25);
		Assert.True(Eclipse);
		Assert.True(temple.enabled);
		Assert.False(Get<Renderer>("Pillar 1").enabled);
		Assert.True(Get<Renderer>("Moon Arrow").enabled);
		Assert.Equal(new Color(0.1f, 0.1f, 0.2f, 1f), RenderSettings.ambientLight);
		Assert.True(Get<Camera>("Sky Camera").backgroundColor.b < 0.05f);
		Run("touch Pillar 1");
		Assert.Equal(0, LevelManager.activatedPillars);

		// Walking back the same 27 frames ends the eclipse.
		Hold("MovementY", -1, 27);
		Hold("MovementY", 0, 1);
		Assert.False(Eclipse);
		Assert.False(temple.enabled);
		LightPillars();
		// All six pillars lit in daylight ring the bells, save step 4 and show the palace beam.
		Assert.Equal(6, LevelManager.activatedPillars);
		Assert.Equal("pillar active (Instance)", Get<Renderer>("Pillar Pointer 3").material.name);
		Assert.True(Get<AudioSource>("Bells").isPlaying);
		Assert.Equal(4, SideA);
		Assert.True(Get("Beam Palace").activeSelf);
		NoErrors();
	}

	[Fact]
	public void LeavingTheKeysPullsTheMoonFloatsTheRocksAndFadesInTheBridge()
	{
		Start();
		PickUpKeys();
		LightPillars();
		var moon = Get("Moon").transform;
		// Distance from the world origin; the moon is later expected at about 80 percent of it.
		float distance = moon.position.magnitude;
		Run("touch Leave Beacon", "wait 2.1");
		Assert.True(Get<LeaveBeacon>("Leave Beacon").left);
		Assert.False(Get<ShootBeacon>("Gun").shootingActive);
		Assert.True(Get("Leave Rotate").activeSelf);
		// Eleven seconds later step 5 is saved and rock gravity is on, with a rock floating more
		// than 7 units out. The tower, the temple and the bells are gone.
		Run("wait 11");
		Assert.Equal(5, SideA);
		Assert.InRange(moon.position.magnitude, distance * 0.79f, distance * 0.81f);
		Assert.True(Get<Rocks>("Rocks").IsGravityOn());
		Assert.Contains(Object.FindObjectsOfType(typeof(Animation)).Cast<Animation>(), a => a.IsPlaying("rock floating") && a.transform.position.magnitude > 7);
		Assert.False(Get("Tower 1").activeSelf);
		Assert.False(Get("Temple 1").activeSelf);
		Assert.False(Get<AudioSource>("Bells").isPlaying);
		Assert.True(Get("Leave Move").activeSelf);

		// Leaving rotate and move saves step 6. The bridge stays hidden until the 40-second wait
		// has passed.
		Run("touch Leave Rotate", "touch Leave Move", "wait 2.1");
		Assert.Equal(6, SideA);
		Assert.False(Get("Bridge").activeSelf);
		Run("wait 40");
		Assert.True(Get("Bridge").activeSelf);
		Assert.True(Get("Bridge Moon").activeSelf);
		NoErrors();
	}

	[Fact]
	public void TheActivatorsInOrderRaiseTheBridgeAndTheWalkToTheMirrorEndsSideA()
	{
		Start(6);
		Run("wait 20");
		Assert.True(Get("Bridge").activeSelf);
		var player = Get("Player");
		var camera = player.GetComponent<Camera>();
		// The four activators touched in order spawn the mirror player and switch the gun to local
		// beacons. After the wait, the last bridge piece shows and the player camera takes half
		// the screen width.
		Run("touch Activator 1", "touch Activator 2", "touch Activator 3", "touch Activator 4", "frames 2");
		var mirror = Get("Mirror Player(Clone)");
		Assert.NotNull(mirror);
		Assert.Equal(BeaconType.Local, Get<ShootBeacon>("Gun").beaconType);
		Run("wait 2.1");
		Assert.True(Get("Bridge Piece 5").activeSelf);
		Assert.Equal(Screen.width / 2, camera.pixelRect.width);

		var walk = player.GetComponent<Animation>();
		// Walking forward plays the ending animation on both the player and the mirror. Walking
		// back 45 frames clears the endingAnimation flag.
		Hold("MovementY", 1, 30);
		Assert.True(walk.IsPlaying("ending"));
		Assert.True(mirror.GetComponent<Animation>().IsPlaying("ending"));
		Hold("MovementY", 0, 1);
		Assert.False(walk.isPlaying);
		Hold("MovementY", -1, 45);
		Hold("MovementY", 0, 1);
		Assert.False(player.GetComponent<EndingAnimation>().endingAnimation);
		Run("wait 2.1");
		// Unity's overloaded == reports a destroyed object as null, so this checks that the mirror
		// has been destroyed. The camera is then full width again and the activators are reset.
		Assert.True(mirror == null);
		Assert.Equal(Screen.width, camera.pixelRect.width);
		Assert.False(Get<Activator>("Activator 1").activated);

		Run("touch Activator 1", "touch Activator 2", "touch Activator 3", "touch Activator 4", "frames 2", "wait 2.1");
		Hold("MovementY", 1, 30);
		// Puts the player one unit back along z from the mirror, so the ending starts without a
		// long walk.
		player.transform.position = Get("Mirror Player(Clone)").transform.position - Vector3.forward;
		EndsSideA();
	}

	[Fact]
	public void ThePillarOfHopeShowsInAnEclipseOnceAllPillarsAreLitAndReachingItEndsTheLevel()
	{
		Start();
		PickUpKeys();
		var sphere = Get<Renderer>("Pillar Of Hope Sphere");
		Hold("MovementY", 1, 27);
		Hold("MovementY", 0, 1);
		Assert.True(Eclipse);
		// The sphere stays hidden in an eclipse before the pillars are lit and in daylight after
		// they are lit. Only an eclipse with all six lit shows it, with its ripples and sound.
		Assert.False(sphere.enabled);
		Hold("MovementY", -1, 27);
		Hold("MovementY", 0, 1);
		LightPillars();
		Assert.False(sphere.enabled);
		Hold("MovementY", 1, 27);
		Hold("MovementY", 0, 1);
		Assert.True(sphere.enabled);
		Assert.True(Get<Ripples>("Hope Pointer").enabled);
		Assert.True(Get<AudioSource>("Hope").isPlaying);

		Run("button SecondaryAction");
		Hold("MovementY", 1, 60);
		Hold("MovementY", 0, 1);
		Assert.True(Eclipse);
		// After sixty forward frames, still in eclipse, Ending.end is set.
		Assert.True(Get<Ending>("Ending").end);
		EndsSideA();
	}

	[Fact]
	public void TheSecondVisitLeavesTheLocalBeaconKeyAndReleasesTheMoonIntoSpace()
	{
		// A static flag set before loading; with it, the level opens in its reprisal form.
		PlanetData.sideAReprisal = true;
		Start(7);
		Assert.False(Get("Key Of Beacon").activeSelf);
		Assert.True(Get("Reprisal Palace").activeSelf);
		// The local beacon key replaces the beacon key. One Action leaves two local beacons, and
		// Key Of Move is already out.
		Run("touch Local Beacon Key", "wait 2.1", "button Action");
		Assert.Equal(2, Object.FindObjectsOfType(typeof(LocalBeaconBehavior)).Length);
		Assert.True(Get("Key Of Move").activeSelf);

		var moon = Get("Moon").transform;
		Hold("MovementX", 1, 15);
		Hold("MovementX", 0, 1);
		var music = Get<AudioSource>("Music");
		Run("touch Reprisal Palace", "wait 2.1");
		// Touching the palace detaches the moon. By 2.5 seconds later it has moved straight away
		// from the planet, and the music is at about half volume.
		Assert.Null(moon.parent);
		Vector3 from = moon.position;
		Run("wait 2.5");
		Assert.True(Vector3.Angle(moon.position - from, from - Get("Planet").transform.position) < 1);
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Assert.Equal("SIDEA", Application.loadedLevelName);
		// Another 2.6 seconds load MESSAGE with endSideB while SIDEA stays at 7. The Planet object
		// is still found after that load.
		Run("wait 2.6");
		Assert.Equal(MessageEnum.endSideB, MessageLoadLevel.messageType);
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		Assert.NotNull(Get("Planet"));
		Assert.Equal(7, SideA);
		NoErrors();
	}

	[Theory]
	[InlineData(0), InlineData(1), InlineData(2), InlineData(3), InlineData(4), InlineData(5), InlineData(6), InlineData(7)]
	public void SavedProgressReplaysEachStepUpToIt(int save)
	{
		Start(save);
		Run("wait 4");
		string[] steps = { "SAVE1: rotation active", "SAVE2: beacon active", "SAVE3: move active", "SAVE4: pillars active", "SAVE5: laser aligned", "SAVE6: bridge" };
		// Steps 1 to save must be logged and active, except that save 7 replays none. For example,
		// save 3 expects SAVE1 to SAVE3 logged and rotation, beacon and move true, with pillars
		// onward false.
		for (int i = 0; i < steps.Length; i++) Assert.Equal(i < save && save < 7, Logged(steps[i]));
		bool[] state = {
			Get<MoonRotation>("Moon").enabled, Get<ShootBeacon>("Gun").shootingActive || Get<LeaveBeacon>("Leave Beacon").left,
			Get<MoonDetachMove>("Moon").detatchActive || Get<LeaveMove>("Leave Move").left, LevelManager.allPillarsActive(),
			Get<Rocks>("Rocks").IsGravityOn() && !Get("Tower 1").activeSelf, Get<LevelManager>("Level Manager").leaveRotate.left };
		for (int i = 0; i < state.Length; i++) Assert.Equal(i < save && save < 7, state[i]);
		// Replaying must not raise the saved step past save.
		Assert.Equal(save, SideA);
		NoErrors();
	}

	[Fact]
	public void MenuBackHintsThenASecondPressFadesToNavigationWhileMovingCancels()
	{
		Start();
		// Back shows the exit hint, and any movement clears it. A second escape starts the fade,
		// which is past 0.2 alpha after 0.5 seconds, and NAVIGATION loads 0.6 seconds later.
		Run("button Back", "wait 1.5");
		Assert.Contains("ESC AGAIN - EXIT TO NAVIGATION", Show());
		Run("axis MovementX 1 0.1", "wait 0.5");
		Assert.DoesNotContain("ESC AGAIN", Show());
		Run("button Back", "wait 1.5", "key escape", "wait 0.5");
		Assert.Equal("SIDEA", Application.loadedLevelName);
		Assert.True(Get<GUITexture>("Fade").color.a > 0.2f);
		Run("wait 0.6");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void TheCheatKeysOneToNineStepThroughSideA()
	{
		Start();
		// Keys 1 to 3 grant all three key powers at once and jump SIDEA to 3.
		Run("key 1", "key 2", "key 3", "frames 2");
		Assert.Equal(3, SideA);
		Assert.True(Get<MoonRotation>("Moon").enabled);
		Assert.True(Get<ShootBeacon>("Gun").shootingActive);
		Assert.True(Get<MoonDetachMove>("Moon").detatchActive);
		Assert.True(Get("Key Of Move").activeSelf);
		Run("key 4");
		Assert.Equal(4, SideA);
		Assert.Equal(6, LevelManager.activatedPillars);
		// Key 5 leaves the beacon but neither turns on gravity nor saves step 5; key 6 does both.
		Run("key 5", "frames 2");
		Assert.True(Get<LeaveBeacon>("Leave Beacon").left);
		Assert.False(Get<Rocks>("Rocks").IsGravityOn());
		Assert.Equal(4, SideA);
		Run("key 6", "frames 2");
		Assert.True(Get<Rocks>("Rocks").IsGravityOn());
		Assert.Equal(5, SideA);
		// Keys 7 and 8 reach step 6 without the mirror, which appears only after key 9.
		Run("key 7", "key 8", "wait 2.1");
		Assert.Equal(6, SideA);
		Assert.Null(Get("Mirror Player(Clone)"));
		Run("key 9", "frames 1");
		Assert.NotNull(Get("Mirror Player(Clone)"));
		// Each cheat must log a line of CHEAT, its number and a colon.
		foreach (string n in new[] { "CHEAT1", "CHEAT2", "CHEAT3", "CHEAT4", "CHEAT5", "CHEAT6", "CHEAT7", "CHEAT8", "CHEAT9" }) Assert.True(Logged(n + ":"), n);
		NoErrors();
	}

	[Fact]
	public void TheOtherCheatKeysMuteSwitchBeaconsHideTheGunResetAndComplete()
	{
		Start(3);
		// m toggles the master volume between 0 and 1. After f7 the gun fires flux beacons, after
		// f8 it is hidden, and after h help is off.
		Run("key m");
		Assert.Equal(0, AudioListener.volume);
		Run("key m");
		Assert.Equal(1, AudioListener.volume);
		Run("key f7");
		Assert.Equal(BeaconType.Flux, Get<ShootBeacon>("Gun").beaconType);
		Run("key f8");
		Assert.False(Get<Renderer>("Gun").enabled);
		Run("key h");
		Assert.False(Get<Cheat>("Level Manager").helpActive);
		// The period key resets SIDEA to 0 and shows the gun again. f10 then loads MESSAGE with
		// endSideB.
		Run("key .", "frames 2");
		Assert.Equal(0, SideA);
		Assert.True(Get<Renderer>("Gun").enabled);
		Run("key f10", "frames 2");
		Assert.Equal(MessageEnum.endSideB, MessageLoadLevel.messageType);
		Assert.Equal("MESSAGE", Application.loadedLevelName);
		// Key 0 and two escapes reach NAVIGATION with SIDEA at 7 and SIDEB at 1.
		Run("key 0", "key escape", "key escape", "wait 1.1");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
		Assert.Equal(7, SideA);
		Assert.Equal(1, PlayerPrefs.GetInt("SIDEB"));
		NoErrors();
	}

	[Fact]
	public void AnEclipseNeedsTheMoonLayerBetweenSunAndPlayerWithinAHundredUnits()
	{
		Start();
		Hold("MovementY", 1, 27);
		Hold("MovementY", 0, 1);
		Assert.True(Eclipse);
		var sun = Get("Sun").transform;
		var player = Get("Player").transform.position;
		Vector3 at = sun.position;
		// Moving the sun to 120 units from the player along the same line ends the eclipse, and so
		// does taking the moon off layer 9. Restoring the layer brings the eclipse back.
		sun.position = player + (at - player).normalized * 120;
		Run("frames 1");
		Assert.False(Eclipse);
		sun.position = at;
		Get("Moon").layer = 0;
		Run("frames 1");
		Assert.False(Eclipse);
		Get("Moon").layer = 9;
		Run("frames 1");
		Assert.True(Eclipse);
		NoErrors();
	}

	[Fact]
	public void AnActivatorLitBeforeTheOneAheadOfItGoesOutAfterASecond()
	{
		Start(6);
		// Activator 2 touched before 1 lights up, then goes out between 0.5 and 1.1 seconds later
		// with its bad sound, while 1 stays lit.
		Run("wait 20", "touch Activator 2", "touch Activator 1", "wait 0.5");
		var second = Get<Activator>("Activator 2");
		Assert.True(second.activated);
		Run("wait 0.6");
		Assert.False(second.activated);
		Assert.True(Get<Activator>("Activator 1").activated);
		Assert.True(second.audioBad.isPlaying);
		// Touching 2, 3 and 4 in order still completes the sequence and leaves activator 1 flagged
		// stayActive.
		Run("touch Activator 2", "touch Activator 3", "touch Activator 4", "frames 2");
		Assert.NotNull(Get("Mirror Player(Clone)"));
		Assert.True(Get<Activator>("Activator 1").stayActive);
		NoErrors();
	}

	[Fact]
	public void TheStarsCarriedOverFromNavigationAreReusedAndSurviveLeaving()
	{
		// Builds a container with a star 10 units out and an outer star, and registers both in the
		// static arrays the level reads.
		var star = new GameObject("Star", typeof(StarBillboard));
		var outer = new GameObject("Outer Star", typeof(OuterStarBillboard));
		star.transform.position = new Vector3(10, 0, 0);
		var container = new GameObject("STARSCONTAINER", typeof(StarsContainer));
		star.transform.parent = outer.transform.parent = container.transform;
		StarsContainer.starSystem = new[] { star };
		StarsContainer.outerStars = new[] { outer };
		Start();
		// Loading puts the container under the planet, moves the star to 133 units from the
		// origin, aims its billboard at the planet and builds no debug field.
		Assert.Equal("Planet", container.transform.parent.name);
		Assert.Equal(133f, star.transform.position.magnitude, 3);
		Assert.Equal("Planet", star.GetComponent<StarBillboard>().player.name);
		Assert.Null(Get("STARSCONTAINER_DEBUG"));
		Run("key escape", "key escape", "wait 1.1");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
		// After leaving, the container still exists and has been unparented.
		Assert.True(container != null);
		Assert.Null(container.transform.parent);
		NoErrors();
	}

	[Fact]
	public void StartedDirectlySideABuildsADebugStarField()
	{
		Start();
		// With no container handed over, a debug field of 200 stars is built under the planet,
		// with its eighth child 133 units from the origin.
		var field = Get("STARSCONTAINER_DEBUG").transform;
		Assert.Equal("Planet", field.parent.name);
		Assert.Equal(200, field.childCount);
		Assert.Equal(133f, field.GetChild(7).position.magnitude, 3);
		NoErrors();
	}
}
