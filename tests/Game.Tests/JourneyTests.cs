using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The scenes met as one game: the paths that cross from one scene into the next.</summary>
public class JourneyTests : GameTest
{
	public JourneyTests()
	{
		StarsContainer.lastSeed = -1;
		SelectorsActivationManager.stage = 0;
		SystemOn.systemIsOn = false;
		MonitorSwitches.activeMonitors = new bool[5];
		PlanetData.backFromSideA = PlanetData.backFromSideB = PlanetData.sideBCompleted = PlanetData.lockDisk = PlanetData.sideAReprisal = false;
		PlanetData.fuelToRecharge = 0;
		CursorManager.currentSelection = null;
		CursorManager.keyboardControls = CursorManager.joypadControls = false;
		MessageLoadLevel.messageType = MessageEnum.firstMessage;
		EndingAnimation.endingStart = false;
		LevelManager.activatedPillars = 0;
		SideBGenarator.isMirror = false;
		MMSteamStats.Unlocked.Clear();
		AudioListener.pause = false;
		AudioListener.volume = 1;
	}

	static void NewGame(int sideA, int stage, int sideB = 0)
	{
		PlayerPrefs.SetString("GalaxySeed", "000022");
		PlayerPrefs.SetString("Season", "1");
		PlayerPrefs.SetInt("Stage", stage);
		PlayerPrefs.SetString("GalaxyMaps", string.Empty);
		PlayerPrefs.SetInt("SIDEA", sideA);
		PlayerPrefs.SetInt("SIDEB", sideB);
		PlayerPrefs.SetString("exitLid", string.Empty);
		PlayerPrefs.SetString("ppos", "noPositionSaved");
		PlayerPrefs.SetString("FuelUnits", string.Empty);
		PlayerPrefsX.SetIntArray("VisitedStars", new[] { -1 });
		PlayerPrefsX.SetIntArray("NamedStars", new[] { -1 });
	}

	static MissionManager Mission { get { return (MissionManager)UnityEngine.Object.FindObjectOfType(typeof(MissionManager)); } }
	static string Shown(string textMesh) { return Show().Split('\n').First(l => l.StartsWith("TextMesh " + textMesh + ":")).Substring(textMesh.Length + 11); }
	static string Errors() { return string.Join("\n", StandIn.Log.Where(l => l.Contains("Error:") || l.Contains("Exception"))); }

	static void Select(string control)
	{
		for (int i = 0; i < 40 && (CursorManager.currentSelection == null || CursorManager.currentSelection.name != control); i++)
			Run("axis MovementXDigital 1 0.03");
		Assert.Equal(control, CursorManager.currentSelection.name);
	}

	static void Press(string control) { Select(control); Run("button Action"); }

	static void PanTo(GameObject star)
	{
		Vector3 p = star.transform.position;
		Select("PanX");
		Run(FormattableString.Invariant($"axis InteractX {-(p.x * 0.002f + Mission.monitorFocus.x) / 0.045f} 1"));
		Select("PanY");
		Run(FormattableString.Invariant($"axis InteractY {-(p.y * 0.002f + Mission.monitorFocus.y) / 0.045f} 1"));
	}

	static void Until(string scene, float seconds)
	{
		for (int i = 0; i < seconds * 30 && Application.loadedLevelName != scene; i++) Run("frames 1");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void SideBAtTheReachedStarBringsItsFuelBackThroughTheCartridge()
	{
		NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 1");
		Vector3 ship = Mission.playerTransform.position;
		GameObject star = Mission.starSystem.Where(s => s.transform.position != ship).OrderBy(s => Vector3.Distance(s.transform.position, ship)).First();
		PanTo(star);
		Press("Starter");
		Run(FormattableString.Invariant($"wait {star.transform.position.magnitude / 2.5f + 1}"));
		Assert.Same(star, Mission.reachedStar);
		string fuel = PlayerPrefs.GetString("FuelUnits");
		Press("Cartridge");
		Press("FloppySide");
		Press("LevelStarter");
		Until("SIDEB", 7);
		Run("frames 2");
		Assert.Equal(star.GetComponent<StarData>().starIndex, PlanetData.planetIndex);
		Assert.Same(star, StarsContainer.starSystem[PlanetData.planetIndex]);
		Run("key 0", "button Back", "button Back");
		Until("NAVIGATION", 3);
		Run("wait 1");
		Assert.Equal((int.Parse(fuel) + 200).ToString(), PlayerPrefs.GetString("FuelUnits"));
		Assert.Equal(0, PlanetData.fuelToRecharge);
		Assert.Equal("", Errors());
	}
}
