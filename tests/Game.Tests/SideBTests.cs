/*
 * Drives the SIDEB scene through scripted input and checks what it builds and how it reacts.
 * Arrive sets the shared static state the scene reads when it loads: a seeded 1000-star container
 * kept in StarsContainer, the galaxy seed and season in PlayerPrefs, and PlanetData's distances,
 * index, name and return flags. It then loads the scene and returns its SideBGenarator. WalkTo
 * turns a target's angles into movement axis commands, UntilNavigation steps frames until
 * NAVIGATION is loaded, and Layout flattens the placed buildings into one string so that two
 * visits can be compared. The star container is built once and reused by every later Arrive while
 * StarsContainer.starSystem stays set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SideBTests : GameTest
{
	/// <summary>As navigation leaves it at the reached star: its stars kept in the StarsContainer, the seed, season and PlanetData.</summary>
	internal static SideBGenarator Arrive(int index, bool virgin = true, string season = "0")
	{
		// Both prefs are written before Load at the end of this method, so the loaded scene finds
		// them already set.
		PlayerPrefs.SetString("GalaxySeed", "000022");
		PlayerPrefs.SetString("Season", season);
		GameObject[] stars = StarsContainer.starSystem;
		// The container is built only when none exists, so all Arrive calls in a run share the
		// same 1000 stars and positions and go straight to the PlanetData setup.
		if (stars == null)
		{
			var container = new GameObject("STARSCONTAINER", typeof(StarsContainer));
			// A fixed Random.seed makes the positions below repeat from run to run, which the
			// tests' choice of star indices depends on.
			Random.seed = 22;
			stars = new GameObject[1000];
			for (int i = 0; i < stars.Length; i++)
			{
				// Names are "STR", the three-digit index and nine fixed digits; star 7, for
				// example, is "STR007500500500".
				stars[i] = new GameObject("STR" + i.ToString("000") + "500500500", typeof(StarBillboard), typeof(StarData));
				stars[i].transform.parent = container.transform;
				var data = stars[i].GetComponent<StarData>();
				data.starIndex = i;
				// Star 0 lies 300 units from the centre (500,500,500) in a random direction. The
				// other stars get whole coordinates from 0 to 999, because Random.Range with int
				// arguments excludes its upper bound.
				data.starPosition = i == 0 ? new Vector3(500, 500, 500) + Random.onUnitSphere * 300 : new Vector3(Random.Range(0, 1000), Random.Range(0, 1000), Random.Range(0, 1000));
				// Local positions are taken relative to the centre, so with the container at the
				// origin a star's world position runs from -500 to 499 on each axis.
				stars[i].transform.localPosition = data.starPosition - new Vector3(500, 500, 500);
			}
			StarsContainer.starSystem = stars;
			StarsContainer.outerStars = new GameObject[0];
		}
		// Distances are measured to star 0. For example, a star at (520,480,900) against star 0 at
		// (700,300,600) gives x 180, y 180 and z 300, with the int cast truncating any fraction.
		Vector3 star = stars[index].GetComponent<StarData>().starPosition, mirror = stars[0].GetComponent<StarData>().starPosition;
		PlanetData.xDistance = (int)Mathf.Abs(star.x - mirror.x);
		PlanetData.yDistance = (int)Mathf.Abs(star.y - mirror.y);
		PlanetData.zDistance = (int)Mathf.Abs(star.z - mirror.z);
		PlanetData.planetIndex = index;
		// With virgin set, the name is "STR/" plus the index, such as "STR/640"; otherwise the
		// star object's own name is used, which the visited-star test relies on.
		PlanetData.planetName = virgin ? "STR/" + index : stars[index].name;
		PlanetData.planetPos = star;
		PlanetData.backFromSideB = true;
		PlanetData.backFromSideA = false;
		// The generator is looked up after Load, so the returned object belongs to the freshly
		// loaded scene.
		Load("SIDEB");
		return (SideBGenarator)Object.FindObjectOfType(typeof(SideBGenarator));
	}

	/// <summary>
	/// The invariant culture keeps the decimal separator a dot, so Run parses the number the same
	/// way under any locale.
	/// </summary>
	static string Num(float f) { return f.ToString(System.Globalization.CultureInfo.InvariantCulture); }

	/// <summary>Walks (turns the planet under the player) until the target stands a few degrees ahead of the player's feet.</summary>
	static void WalkTo(Transform target, float ahead = 4)
	{
		// Atan2(x, z) is the target's heading about the vertical axis in degrees. Dividing by 250
		// gives an axis value held for one second, so a target 50 degrees off yields -0.2.
		Vector3 p = target.position;
		Run("axis MovementX " + Num(-Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg / 250f) + " 1");
		// The position is read again because the first move turned the planet and so moved the
		// target.
		p = target.position;
		// The target's angle in the z-y plane is brought to ahead degrees. With ahead 4 and the
		// target at 64 degrees, the axis is (4 - 64) / 120 = -0.5.
		Run("axis MovementY " + Num((ahead - Mathf.Atan2(p.z, p.y) * Mathf.Rad2Deg) / 120f) + " 1");
	}

	/// <summary>Runs frames until the game loads NAVIGATION and stops there, before navigation's own scripts start.</summary>
	static void UntilNavigation(float seconds)
	{
		// Runs at most seconds × 30 single frames (1.5 s gives 45) and stops on the first frame in
		// which NAVIGATION is loaded.
		for (int i = 0; i < seconds * 30 && Application.loadedLevelName != "NAVIGATION"; i++) Run("frames 1");
		Assert.Equal("NAVIGATION", Application.loadedLevelName);
	}

	static Transform Find(string name) { return StandIn.Find(name).transform; }

	/// <summary>
	/// activeInHierarchy is false when the object or any of its parents is inactive.
	/// </summary>
	static bool Shown(string name) { return StandIn.Find(name).activeInHierarchy; }

	/// <summary>The placed buildings (on planet and moon) with where they stand.</summary>
	static string Layout()
	{
		// Buildings are matched by name (a HouseOf prefix, a Fuel suffix or a spawned clone) and
		// must have a child. Each is recorded with its own and its first child's position, and
		// sorting makes the string independent of the order in which objects are found. Moon
		// scale, pivot, sun position, flare colour and atmosphere colour are appended, so a repeat
		// visit must reproduce them too.
		return string.Join(";", Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Where(t => (t.name.StartsWith("HouseOf") || t.name.EndsWith("Fuel") || t.name.EndsWith("(Clone)")) && t.childCount > 0)
			.Select(t => t.name + t.position + t.GetChild(0).position).OrderBy(n => n)) + Find("Moon").lossyScale + Find("MoonPivot").position
			+ Find("Sun").position + Find("Sun").GetComponent<LensFlare>().color + Find("MoonAtmosphere").renderer.material.GetColor("_AtmoColor");
	}

	[Fact]
	public void TheReachedStarMakesItsPlanetAndTheSameOnASecondVisit()
	{
		// The help text and layout are captured right after loading, before any frame runs, so
		// they reflect generation alone.
		var gen = Arrive(640);
		string text = gen.helpText, layout = Layout();
		// A second of play checks that the running scripts log no error.
		Run("wait 1");
		Assert.False(Logged("Error:"));
		// The help text lists each building of the puzzle in order, and each stands on the planet.
		string[] lines = text.Split('\n').Skip(1).Where(l => l.Length > 0).ToArray();
		// The first help line is a header and is skipped. The first word of each remaining line
		// must equal, in order, the puzzle entries that are not Empty.
		Assert.Equal(gen.puzzle.Where(p => p != Palace.Empty).Select(p => p.ToString()), lines.Select(l => l.Split(' ')[0]));
		Assert.True(Shown("HouseOfBeacon") && Shown("HouseOfMove") && Shown("HouseOfRotation") && !Shown("HouseOfLocalBeacon"));
		Assert.True(gen.planetGeneration.isMirror && Shown("HouseOfBeaconPointer"));

		// Back from navigation, each star's planet is built again, also once side A is done in this session.
		LevelManager.activatedPillars = 6;
		var other = Arrive(999);
		string otherText = other.helpText, otherLayout = Layout();
		Assert.NotEqual(text, otherText);
		Assert.False(other.planetGeneration.isMirror || Shown("MoonPointer"));
		// Each building's detector is made: effects, ripples and the trail.
		Run("wait 1");
		Assert.False(Logged("Error:"));
		// A help line counts when it has at least three words and its third word equals the
		// detector name.
		int Count(string detector) { return otherText.Split('\n').Count(l => l.Split(' ').Length > 2 && l.Split(' ')[2] == detector); }
		Assert.Equal(Count("Effects"), Object.FindObjectsOfType(typeof(Transform)).Count(t => ((Transform)t).name.StartsWith("LocalEffect") && ((Transform)t).name.EndsWith("(Clone)")));
		// The first child of four fixed buildings is checked for a Ripples component, and that
		// count must equal the help lines naming Ripples.
		Assert.Equal(Count("Ripples"), new[] { "HouseOfMove", "HouseOfLocalBeacon", "Fuel", "Obelisk(Clone)" }.Count(n => Find(n).GetChild(0).GetComponent<Ripples>() != null));
		Assert.Equal(Count("Trail") > 0, Shown("Trails"));

		// Going back to 640 and then 999 must give the same help text and layout as before, so the
		// result depends on the star and not on the visits in between.
		Assert.Equal(text, Arrive(640).helpText);
		Assert.Equal(layout, Layout());
		Assert.Equal(otherText, Arrive(999).helpText);
		Assert.Equal(otherLayout, Layout());
	}

	[Fact]
	public void PlanetIndexPicksTypeComboAndLayoutByTheShareTables()
	{
		// Type 0 (no moon) takes indices 0..99: combo None for 75 of them, then Local. Combo None gives 11
		// planets the extra-artefact layout, 34 the puzzle-artefact layout, the rest the sphere alone.
		var gen = Arrive(10);
		// Assert.Same requires the very instance from pgArray, not an equal copy.
		Assert.Same(PuzzleGenerator.pgArray[0], gen.planetGeneration);
		Assert.False(Shown("MoonPivot"));
		// At index 10 the artefact is in puzzle slot 6 and the star is in indexToExtra; at index
		// 11 it is in slot 0 and in indexToPuzzle.
		Assert.Equal(Palace.Artefact, gen.puzzle[6]);
		Assert.True(gen.indexToExtra.ContainsKey(10));
		gen = Arrive(11);
		Assert.Equal(Palace.Artefact, gen.puzzle[0]);
		Assert.True(gen.indexToPuzzle.ContainsKey(11));
		gen = Arrive(45);
		Assert.DoesNotContain(Palace.Artefact, gen.puzzle);
		Assert.False(gen.indexToPuzzle.ContainsKey(45) || gen.indexToExtra.ContainsKey(45));
		// Indices 74 and 75 sit on either side of the None/Local boundary.
		Assert.Equal(PalaceCombo.None, Arrive(74).palaceCombo);
		Assert.Equal(PalaceCombo.Local, Arrive(75).palaceCombo);
		// Index 100 starts the next type, whose moon rotates and detaches with automatic set.
		gen = Arrive(100);
		Assert.Same(PuzzleGenerator.pgArray[1], gen.planetGeneration);
		Assert.True(Shown("MoonPivot") && Shown("MoonPointer") && StandIn.Find("MoonPivot").GetComponent<MoonRotation>().automatic);
		Assert.True(StandIn.Find("MoonPivot").GetComponent<MoonDetachMove>().automatic && StandIn.Find("MoonAtmosphere").GetComponent<MoonDetachMove>().automatic);
		Assert.Same(PuzzleGenerator.pgArray[18], Arrive(900).planetGeneration);
	}

	[Fact]
	public void TheSeasonsArtefactsSpreadOverTheGalaxy()
	{
		var gen = Arrive(640);
		// Names are read once from specialObject, and the values in both dictionaries are
		// positions in this list.
		string[] names = gen.specialObject.Select(o => o.name).ToArray();
		// The three counts must add up to the 1000 stars, and each dictionary must hold exactly
		// its share.
		Assert.Equal(1000, PuzzleGenerator.puzzleArtefact + PuzzleGenerator.extraArtefact + PuzzleGenerator.noArtefact);
		Assert.Equal(PuzzleGenerator.puzzleArtefact, gen.indexToPuzzle.Count);
		Assert.Equal(PuzzleGenerator.extraArtefact, gen.indexToExtra.Count);
		// The dictionaries are non-generic, so their values come back as object and are cast to
		// int before indexing.
		var puzzle = gen.indexToPuzzle.Values.Cast<int>().Select(i => names[i]).ToList();
		var extra = gen.indexToExtra.Values.Cast<int>().Select(i => names[i]).ToList();
		Assert.Equal(new[] { "Arch", "Obelisk", "Spire" }, puzzle.Distinct().OrderBy(n => n));
		Assert.Equal(new[] { "Astrolabe", "Prism", "Sextant", "Totem" }, extra.Distinct().OrderBy(n => n));
		// Constellation artefacts are swapped onto stars within 600 of the centre, palette ones 500..680 from star 0
		// while such stars are left.
		Vector3 mirror = StarsContainer.starSystem[0].GetComponent<StarData>().starPosition;
		int paletteIn = 0, paletteOut = 0;
		foreach (int planet in gen.indexToExtra.Keys)
		{
			Vector3 star = StarsContainer.starSystem[planet].GetComponent<StarData>().starPosition;
			if (names[(int)gen.indexToExtra[planet]] == "Astrolabe") Assert.True(Vector3.Distance(star, new Vector3(500, 500, 500)) <= 600);
			float fromMirror = Vector3.Distance(star, mirror);
			// The else belongs to the inner if, so entries that are not Prism are counted in
			// neither total.
			if (names[(int)gen.indexToExtra[planet]] == "Prism") if (fromMirror > 500 && fromMirror < 680) paletteIn++; else paletteOut++;
		}
		// More than four stars inside the band per star outside is required; for example, 9 in and
		// 2 out passes because 9 > 8.
		Assert.True(paletteIn > 4 * paletteOut);
		// The next season brings its artefacts, and the spread is the galaxy's own, whatever the star.
		gen = Arrive(999, true, "1");
		Assert.Contains("Crystal", gen.indexToPuzzle.Values.Cast<int>().Select(i => names[i]));
		Assert.Contains("Monolith", gen.indexToExtra.Values.Cast<int>().Select(i => names[i]));
		var again = Arrive(10, true, "1");
		// A different star in the same season must give the same star-to-artefact map. Ordering by
		// key keeps the comparison free of hash order.
		Assert.Equal(gen.indexToExtra.Cast<System.Collections.DictionaryEntry>().OrderBy(e => (int)e.Key).Select(e => e.Value),
			again.indexToExtra.Cast<System.Collections.DictionaryEntry>().OrderBy(e => (int)e.Key).Select(e => e.Value));
	}

	[Fact]
	public void AnIndicatorArtefactPointsToStarZero()
	{
		var gen = Arrive(760);
		// Under seed 000022, star 760 must hold the Sextant among the extra artefacts.
		Assert.Equal("Sextant", gen.specialObject[(int)gen.indexToExtra[760]].name);
		// Two frames give the pointer time to be created and aimed.
		Run("frames 2");
		Transform pointer = Find("MirrorMoonPointer(Clone)"), planet = Find("Planet");
		Assert.Same(planet, pointer.parent);
		// The pointer must be a child of Planet and face the planet's centre to within 1 degree.
		Assert.True(Vector3.Angle(pointer.forward, planet.position - pointer.position) < 1);
		// The distance artefact shows fewer lights the farther the star is from star 0.
		var indicators = StandIn.Find("Sextant Body").GetComponent<DistanceArtifact>().indicators;
		// Lights left on = length − (int)(length × mmDistance / 1000). For example, 10 lights at
		// distance 350 leave 10 − 3 = 7 lit.
		Assert.Equal(indicators.Length - (int)(indicators.Length * gen.levelValues.mmDistance / 1000), indicators.Count(r => r.gameObject.activeSelf));
		// Star 785 has no pointer, so none is found after two frames.
		Arrive(785);
		Run("frames 2");
		Assert.True(StandIn.Find("MirrorMoonPointer(Clone)") == null);
	}

	[Fact]
	public void ReachingTheSphereOfANewStarClosesItBurstsItAndSavesTheFuel()
	{
		Arrive(925);
		Run("wait 0.5");
		var sphere = Find("FuelSphere");
		var ambient = StandIn.Find("Ambient").GetComponent<AudioSource>();
		// The ambient sound plays before the sphere is reached and is silenced once it bursts.
		Assert.True(ambient.isPlaying && ambient.volume > 0);
		WalkTo(sphere);
		Assert.True(sphere.animation.IsPlaying("sphere close"));
		Assert.Equal("sphere close", Find("SphereAudio").audio.clip.name);
		Run("wait 1.5");
		Assert.Equal("sphere explode new", Find("SphereAudio").audio.clip.name);
		Assert.Equal(0, ambient.volume);
		// The SIDEB pref stays 0 through the burst and two more seconds, and turns 1 only after
		// NAVIGATION loads.
		Assert.Equal(0, PlayerPrefs.GetInt("SIDEB", 0));
		Run("wait 2");
		Assert.Equal(0, PlayerPrefs.GetInt("SIDEB", 0));
		UntilNavigation(1);
		Assert.Equal(1, PlayerPrefs.GetInt("SIDEB", 0));
		Assert.True(PlanetData.sideBCompleted);
		// A new star's sphere gives 10 fuel, the same value star 500 shows in the floors test.
		Assert.Equal(10, PlanetData.fuelToRecharge);
	}

	[Fact]
	public void AVisitedStarsSphereBurstsAtOnceAndGivesItsBuildingsFuel()
	{
		// With virgin false the star keeps its container name, and the sphere then skips the close
		// animation.
		var gen = Arrive(518, false);
		var fuel = Find("FuelBuilding").GetComponent<FuelPalaceScript>();
		// The building's fuel is read before walking, since the fuel carried back must equal it.
		int size = fuel.getFuelToRecharge();
		WalkTo(Find("FuelSphere"));
		Assert.False(Find("FuelSphere").animation.IsPlaying("sphere close"));
		Assert.Equal("sphere explode old", Find("SphereAudio").audio.clip.name);
		UntilNavigation(3.5f);
		Assert.Equal(size, PlanetData.fuelToRecharge);
	}

	[Fact]
	public void FuelSizeShowsItsFloorsOnPlanetAndMoon()
	{
		Arrive(500);
		// Star 500 gives 10, below any floor, so all three floor renderers are off.
		Assert.Equal(10, Find("FuelBuilding").GetComponent<FuelPalaceScript>().getFuelToRecharge());
		Assert.False(Find("FuelBuildingBottom").renderer.enabled || Find("FuelBuildingMiddle").renderer.enabled || Find("FuelBuildingTop").renderer.enabled);
		var sizes = new System.Collections.Generic.HashSet<int>();
		// Each chosen index must give 25, 50 or 75. The middle floor shows above 25 and the top
		// floor above 50, and the moon's building must match the planet's.
		foreach (int index in new[] { 518, 102, 108, 115, 120, 148 })
		{
			Arrive(index);
			int fuel = Find("FuelBuilding").GetComponent<FuelPalaceScript>().getFuelToRecharge();
			sizes.Add(fuel);
			Assert.Contains(fuel, new[] { 25, 50, 75 });
			Assert.Equal(fuel > 25, Find("FuelBuildingMiddle").renderer.enabled);
			Assert.Equal(fuel > 50, Find("FuelBuildingTop").renderer.enabled);
			Assert.Equal(fuel, Find("MoonFuelBuilding").GetComponent<FuelPalaceScript>().getFuelToRecharge());
		}
		// At least two different sizes must come up, so the floor thresholds are really exercised.
		Assert.True(sizes.Count > 1);
	}

	[Fact]
	public void KeysGiveTheRotationTheBeaconGunAndTheMove()
	{
		var gen = Arrive(333);
		var rotation = StandIn.Find("MoonPivot").GetComponent<MoonRotation>();
		var shoot = StandIn.Find("Gun").GetComponent<ShootBeacon>();
		Assert.False(rotation.enabled);
		// After the touch, 2.1 s pass before the key's effect is checked.
		Run("touch KeyOfRotation", "wait 2.1");
		Assert.True(rotation.enabled && Find("RotationWeapon").renderer.enabled);
		Quaternion before = rotation.transform.rotation;
		// Half a second of mouse X must turn the pivot by more than 1 degree.
		Run("axis MouseX 1 0.5");
		Assert.True(Quaternion.Angle(before, rotation.transform.rotation) > 1);
		// Only the key matching the generated beacon type is shown, and shooting uses that same
		// type.
		string key = gen.beaconType == BeaconType.Normal ? "KeyOfBeacon" : "KeyOfBeaconFlux";
		Assert.True(Shown(key) && !Shown(gen.beaconType == BeaconType.Normal ? "KeyOfBeaconFlux" : "KeyOfBeacon"));
		Assert.False(shoot.shootingActive);
		Run("touch " + key, "wait 2.1");
		Assert.True(shoot.shootingActive && shoot.beaconType == gen.beaconType);
		Run("button Action");
		// One Action press fires exactly one beacon.
		Assert.Equal(1, shoot.beaconShot);
		// A beacon on the moon's move house opens both houses and shows the move key.
		Assert.False(Shown("KeyOfMove"));
		Run("touch HouseOfMovePointerBuilding", "touch KeyOfMove", "wait 2.1");
		// detatchActive is the field name as the component spells it.
		Assert.True(StandIn.Find("MoonPivot").GetComponent<MoonDetachMove>().detatchActive && Find("MoveWeapon").renderer.enabled);
	}

	[Fact]
	public void TouchingTheArtefactRevealsTheFuelAndRingsTheBells()
	{
		Arrive(765);
		Run("wait 0.5");
		var ripples = StandIn.Find("Spire Body").GetComponent<Ripples>();
		// Before the touch the ripples run and every ripple renderer is on; afterwards all of them
		// are off.
		Assert.True(ripples.enabled && ripples.ripples.renderer.All(r => r.renderer.enabled));
		Assert.False(Shown("Fuel") || StandIn.Find("Bells").audio.isPlaying);
		Run("touch Spire Body", "frames 2");
		Assert.True(Shown("Fuel") && StandIn.Find("Bells").audio.isPlaying && StandIn.Find("ArtefactActivation").audio.isPlaying);
		Assert.False(ripples.enabled || ripples.ripples.renderer.Any(r => r.renderer.enabled));
	}

	[Fact]
	public void AnUndergroundBuildingRisesAsTheMoonPassesOver()
	{
		Arrive(130);
		var building = Find("HouseOfRotationBuilding");
		Run("frames 2");
		float sunk = building.localPosition.y;
		// A dot product below 0.6 means the building and moon are more than about 53 degrees
		// apart; above 0.8 means within about 37 degrees.
		Assert.True(Vector3.Dot(building.position.normalized, Find("Moon").position.normalized) < 0.6f);
		Run("wait 21");
		Assert.True(Vector3.Dot(building.position.normalized, Find("Moon").position.normalized) > 0.8f);
		// The building must have risen exactly 2.4 units, compared to three decimal places.
		Assert.Equal(sunk + 2.4f, building.localPosition.y, 3);
	}

	[Fact]
	public void ABeaconTrailLightsTheSphereItTargets()
	{
		Arrive(900);
		Run("frames 2");
		var sphere = Find("FuelSphere");
		var target = Find("Fuel").GetComponent<TrailTarget>();
		Assert.False(sphere.renderer.enabled);
		// The test polls for up to 20 seconds, one second at a time, and stops as soon as the
		// target is lit.
		for (int i = 0; i < 20 && !target.lit; i++) Run("wait 1");
		Assert.True(target.lit && sphere.renderer.enabled);
	}

	[Fact]
	public void TheConstellationArtefactOpensAndDrawsLabelledConstellations()
	{
		Arrive(851);
		// No label exists at load; after two seconds a label clone shows "STR" and three digits,
		// and the OBS pref is 1.
		Assert.DoesNotContain("GUIText ConstellationLabel", Show());
		Run("wait 2");
		Assert.Matches("GUIText ConstellationLabel\\(Clone\\): STR\\d{3}", Show());
		Assert.Equal(1, PlayerPrefs.GetInt("OBS", 0));
	}

	[Fact]
	public void ALocalBeaconShotIntoTheConstellationArtefactOpensIt()
	{
		Arrive(784);
		var artefact = StandIn.Find("Astrolabe Body");
		Run("touch KeyOfLocalBeacon", "wait 2.1");
		Run("wait 2");
		Assert.Equal("constellation idle", artefact.animation.clip.name);
		// The artefact is brought 7 degrees ahead, so the Action shot points at it.
		WalkTo(artefact.transform, 7);
		Run("button Action", "wait 1.5");
		Assert.Equal("constellation pingpong", artefact.animation.clip.name);
		Assert.Contains("GUIText ConstellationLabel", Show());
	}

	[Fact]
	public void DayPalacesShowOnlyOutOfTheEclipse()
	{
		Arrive(740);
		Run("wait 0.5");
		var eclipse = StandIn.Find("Sun").GetComponent<EclipseManager>();
		var artefact = StandIn.Find("HouseOfLocalBeaconBuilding");
		// On arrival the sun is in eclipse and the day building's collider is off.
		Assert.True(eclipse.eclipse);
		Assert.False(artefact.collider.enabled);
		// The move key lets the moon go: the world turns on and the sun comes out from behind it.
		Run("touch KeyOfMove", "wait 2.1", "button SecondaryAction");
		// After SecondaryAction the moon pivot has no parent, so it moves on its own.
		Assert.Null(Find("MoonPivot").parent);
		Run("axis MovementX 0.1 1");
		Assert.False(eclipse.eclipse);
		Assert.True(artefact.collider.enabled && artefact.renderer.enabled);
	}

	[Fact]
	public void MenuBackTwiceLeavesThePlanetWithoutFuel()
	{
		Arrive(500);
		// The first Back only shows the exit prompt.
		Run("wait 0.5", "button Back", "wait 1");
		Assert.Contains("ESC AGAIN - EXIT TO NAVIGATION", Show());
		// After movement and a wait the test expects SIDEB still loaded, and the third Back then
		// leaves.
		Run("axis MovementX 0.01 0.1", "button Back", "wait 2");
		Assert.Equal("SIDEB", Application.loadedLevelName);
		Run("button Back");
		UntilNavigation(1.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("SIDEB", 0));
		// Leaving this way stores neither completion nor fuel.
		Assert.Equal(0, PlanetData.fuelToRecharge);
	}

	[Fact]
	public void CheatKeysShowTheHelpAndCompleteTheLevel()
	{
		var gen = Arrive(120);
		Run("key h");
		// Key h shows a label starting with the help text's first line.
		Assert.Contains("Label \"" + gen.helpText.Split('\n')[0], Show());
		Run("key 1", "frames 2");
		Assert.True(StandIn.Find("MoonPivot").GetComponent<MoonRotation>().enabled);
		// Key 0 completes the level, so the two Backs carry SIDEB = 1 and 200 fuel into
		// navigation.
		Run("key 0", "button Back", "button Back");
		UntilNavigation(1.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("SIDEB", 0));
		Assert.Equal(200, PlanetData.fuelToRecharge);
	}
}
