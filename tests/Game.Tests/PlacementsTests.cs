/*
 * Checks components in the planet scenes and in the console level by loading a level, driving it
 * with console commands and held input axes, and then asserting on transforms, renderers and
 * component fields. The constructor clears GalaxyMaps before each test. Most tests load SIDEA
 * through SideA. Three reach a second-side planet through SideBTests.Arrive, and one starts a new
 * game in NAVIGATION. Angle and distance checks use ranges because results add up over a counted
 * number of frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The components the planet scenes and the console carry without other code naming them.</summary>
public class PlacementsTests : GameTest
{
	/// <summary>
	/// Runs before every test and empties GalaxyMaps, so no map saved by an earlier test reaches
	/// this one.
	/// </summary>
	public PlacementsTests()
	{
		PlayerPrefs.SetString("GalaxyMaps", "");
	}

	/// <summary>
	/// Reads .transform straight off the lookup, so if the lookup returns null the test fails with
	/// an exception rather than an assertion.
	/// </summary>
	static Transform Find(string name) { return StandIn.Find(name).transform; }
	/// <summary>
	/// The axis stays set after this returns, so callers hold it at 0 afterwards to release it.
	/// </summary>
	static void Hold(string axis, float value, int frames) { StandIn.SetAxis(axis, value); Program.Frames(frames); }
	/// <summary>
	/// One frame runs after loading so the scene has updated once before anything is read.
	/// </summary>
	static void SideA() { Load("SIDEA"); Run("frames 1"); }

	[Fact]
	public void TheMoonPointerPitchesAroundTheMoonWithTheWalk()
	{
		SideA();
		Transform pointer = Find("Moon Pointer");
		Vector3 at = pointer.position;
		// Fifteen frames of forward walking, then one still frame. The pointer should then be
		// about 60 degrees from identity, and it should also have moved, so it turns about a point
		// other than its own position.
		Hold("MovementY", 1, 15);
		Hold("MovementY", 0, 1);
		Assert.InRange(Quaternion.Angle(pointer.rotation, Quaternion.identity), 59f, 61f);
		Assert.NotEqual(at, pointer.position);
	}

	[Fact]
	public void TheBeaconKeyAndThePillarPointersSpinInPlace()
	{
		SideA();
		Transform beaconKey = Find("Key Of Beacon Model"), pointer = Find("Pillar Pointer 1");
		Vector3 at = beaconKey.position;
		Quaternion pointerFrom = pointer.localRotation;
		// After one second the key has turned, but its right axis still matches world right and
		// its position is unchanged. So it spins only about x. The pillar pointer turns about 10
		// degrees locally in the same second.
		Run("wait 1");
		Assert.True(Quaternion.Angle(beaconKey.rotation, Quaternion.identity) > 1);
		Assert.True(Vector3.Angle(Vector3.right, beaconKey.right) < 0.1f);
		Assert.Equal(at, beaconKey.position);
		Assert.InRange(Quaternion.Angle(pointer.localRotation, pointerFrom), 9f, 11f);
	}

	[Fact]
	public void ThreeMarksTouchedRaiseThePalazzoOnPlanetAndMoon()
	{
		SideA();
		Assert.False(StandIn.Find("Palazzo").activeSelf || StandIn.Find("Palazzo Mirror").activeSelf);
		// Marks 1 and 3 show when touched, but the Palazzo stays hidden until mark 2 is touched as
		// well.
		Run("touch Palazzo Mark 1", "touch Palazzo Mark 3", "frames 1");
		Assert.True(Find("Palazzo Mark 1").renderer.enabled && Find("Palazzo Mark 3").renderer.enabled);
		Assert.False(Find("Palazzo Mark 2").renderer.enabled || StandIn.Find("Palazzo").activeSelf);
		Run("touch Palazzo Mark 2", "frames 1");
		// activeInHierarchy requires the parents to be active too, not just the objects.
		Assert.True(StandIn.Find("Palazzo").activeInHierarchy && StandIn.Find("Palazzo Mirror").activeInHierarchy);
	}

	[Fact]
	public void EachRockTakesOneOfTheRockMeshes()
	{
		SideA();
		Run("frames 1");
		// Sixty rocks are expected, and across them exactly these three meshes, compared after
		// sorting by name.
		var meshes = Object.FindObjectsOfType(typeof(rockMesh)).Cast<rockMesh>().Select(r => r.GetComponent<MeshFilter>().sharedMesh.name).ToList();
		Assert.Equal(60, meshes.Count);
		Assert.Equal(new[] { "rock a", "rock b", "rock c" }, meshes.Distinct().OrderBy(n => n));
	}

	[Fact]
	public void TheRocksLieAllAroundAPlanetAwayFromTheOrigin()
	{
		Load("SIDEA");
		// The planet is moved before the first frame runs. Rock offsets on both sides of it along
		// z then show that the rocks are placed around the planet, not around the origin.
		Find("Planet").position = new Vector3(0, 0, 100);
		Run("frames 1");
		var rocks = Find("Rocks").Cast<Transform>().Select(r => r.position - Find("Planet").position).ToList();
		Assert.Contains(rocks, r => r.z > 1);
		Assert.Contains(rocks, r => r.z < -1);
	}

	[Fact]
	public void AShotProjectileShrinksAwayInHalfASecond()
	{
		SideA();
		// The key's power arrives after about two seconds, and then Action fires. Three frames
		// later the shot's x scale is between 0.3 and 0.9, and half a second after that the scale
		// is exactly zero.
		Run("touch Key Of Beacon", "wait 2.1", "button Action", "frames 3");
		Transform shot = Find("Beacon Projectile(Clone)");
		Assert.InRange(shot.localScale.x, 0.3f, 0.9f);
		Run("wait 0.5");
		Assert.Equal(Vector3.zero, shot.localScale);
	}

	[Fact]
	public void TheHopeGlowRunsThroughItsSpriteSheet()
	{
		SideA();
		var glow = Find("Pillar Of Hope Glow");
		var sheet = glow.GetComponent<ANImText>();
		// A texture scale of 0.25 on each axis shows one cell of a 4 by 4 sheet. Over twelve
		// frames the offset must visit all four columns and stay on the row at y 0.75.
		Assert.Equal(new Vector2(0.25f, 0.25f), glow.renderer.material.mainTextureScale);
		var seen = Enumerable.Range(0, 12).Select(i => { Program.Frames(1); return sheet.offset; }).Distinct().ToList();
		Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }, seen.Select(o => o.x).Distinct().OrderBy(x => x));
		Assert.All(seen, o => Assert.Equal(0.75f, o.y));
	}

	[Fact]
	public void TwoHundredFarStarsSurroundThePlanetAndTheTrailFollowsThePlayer()
	{
		SideA();
		Transform set = Find("STARSET"), trail = Find("Player Trail"), player = Find("Player");
		// The star set is parented to the planet and holds 200 stars on layer 16, each about 8000
		// units from the world origin.
		Assert.Same(Find("Planet"), set.parent);
		Assert.Equal(200, set.childCount);
		Assert.All(set.Cast<Transform>(), s => { Assert.Equal(16, s.gameObject.layer); Assert.InRange(s.position.magnitude, 7999f, 8001f); });
		Hold("MovementY", 1, 15);
		// While walking, the trail trails the player by 0.05 to 0.5 units and faces toward it.
		// After sixty still frames it has caught up to within 0.001.
		Assert.InRange(Vector3.Distance(trail.position, player.position), 0.05f, 0.5f);
		Assert.True(Vector3.Angle(trail.forward, player.position - trail.position) < 1);
		Hold("MovementY", 0, 60);
		Assert.True(Vector3.Distance(trail.position, player.position) < 0.001f);
	}

	[Fact]
	public void GuidesSwingFromThePoleToTheFuelBuildingEveryTwoSeconds()
	{
		SideBTests.Arrive(640);
		Quaternion fuel = Find("Fuel").localRotation;
		// The fuel building is tilted more than 10 degrees. By 2.9 seconds the pivot must be
		// within 15 percent of that angle from the fuel rotation, a log line starting with the
		// pivot's name must exist, and the pivot is gone by 3.2 seconds.
		Assert.True(Quaternion.Angle(fuel, Quaternion.identity) > 10);
		Run("wait 2.9");
		Transform pivot = Find("GUIDE_PIVOT1");
		Assert.Same(Find("Planet"), pivot.parent);
		Assert.NotNull(Find("GUIDE1").GetComponent<TrailRenderer>());
		Assert.True(Quaternion.Angle(pivot.localRotation, fuel) < 0.15f * Quaternion.Angle(fuel, Quaternion.identity));
		Assert.True(Logged("GUIDE_PIVOT1 - "));
		Run("wait 0.3");
		Assert.Null(StandIn.Find("GUIDE_PIVOT1"));
	}

	[Fact]
	public void TheMirrorMoonPointerSpinsAboutWhereItPoints()
	{
		SideBTests.Arrive(760);
		// Two frames give the pointer time to be spawned. Over one more frame the mesh keeps
		// facing the pointer's forward while its up axis turns, so it rolls about the direction it
		// points.
		Run("frames 2");
		Transform pointer = Find("MirrorMoonPointer(Clone)"), mesh = Find("MirrorMoonPointerMesh");
		Vector3 up = mesh.up;
		Run("frames 1");
		Assert.True(Vector3.Angle(mesh.forward, pointer.forward) < 0.1f);
		Assert.True(Vector3.Angle(mesh.up, up) > 1);
	}

	[Fact]
	public void SatellitesOrbitThePlanetSpinningOnTheirAxis()
	{
		SideBTests.Arrive(2);
		// Single fails unless exactly one satellite child is active.
		Transform planet = Find("Planet"), satellite = Find("PlanetSatellites").Cast<Transform>().Single(t => t.gameObject.activeSelf);
		Vector3 at = satellite.position;
		Quaternion spin = satellite.localRotation;
		// Over one second the satellite moves but keeps its distance from the planet (to three
		// decimals). It turns about 20 degrees locally, and its up axis stays on its parent's up.
		Run("wait 1");
		Assert.NotEqual(at, satellite.position);
		Assert.Equal(Vector3.Distance(at, planet.position), Vector3.Distance(satellite.position, planet.position), 3);
		Assert.InRange(Quaternion.Angle(spin, satellite.localRotation), 19f, 21f);
		Assert.True(Vector3.Angle(satellite.up, satellite.parent.up) < 0.1f);
	}

	[Fact]
	public void TheStarterIsReadyOnceTheFuelBarPassesItsMinimum()
	{
		NavigationTests.NewGame(4, 4);
		Load("NAVIGATION");
		Run("frames 2");
		var ready = StandIn.Find("Starter").GetComponent<BooleanFromValues>();
		// On the second frame the first value is still 0 and out of bounds. One frame later it
		// lies between 20 and 1000 and all values are within bounds.
		Assert.Equal(0, ready.myValues[0].output);
		Assert.False(ready.AreAllWithinBounds());
		Run("frames 1");
		Assert.InRange(ready.myValues[0].output, 20, 1000);
		Assert.True(ready.AreAllWithinBounds());
	}
}
