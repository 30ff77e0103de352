using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SideBTests : GameTest
{
	readonly ITestOutputHelper output;

	public SideBTests(ITestOutputHelper output)
	{
		this.output = output;
		LevelManager.activatedPillars = 0;
		SideBGenarator.isMirror = false;
		PlanetData.sideBCompleted = false;
		PlanetData.fuelToRecharge = 0;
	}

	/// <summary>As navigation leaves it at the reached star: its stars kept in the StarsContainer, the seed, season and PlanetData.</summary>
	static SideBGenarator Arrive(int index, bool virgin = true, string season = "0")
	{
		PlayerPrefs.SetString("GalaxySeed", "000022");
		PlayerPrefs.SetString("Season", season);
		var container = new GameObject("STARSCONTAINER", typeof(StarsContainer));
		Random.seed = 22;
		var stars = new GameObject[1000];
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i] = new GameObject("STR" + i.ToString("000") + "500500500", typeof(StarBillboard), typeof(StarData));
			stars[i].transform.parent = container.transform;
			var data = stars[i].GetComponent<StarData>();
			data.starIndex = i;
			data.starPosition = i == 0 ? new Vector3(500, 500, 500) + Random.onUnitSphere * 300 : new Vector3(Random.Range(0, 1000), Random.Range(0, 1000), Random.Range(0, 1000));
			stars[i].transform.localPosition = data.starPosition - new Vector3(500, 500, 500);
		}
		StarsContainer.starSystem = stars;
		StarsContainer.outerStars = new GameObject[0];
		Vector3 star = stars[index].GetComponent<StarData>().starPosition, mirror = stars[0].GetComponent<StarData>().starPosition;
		PlanetData.xDistance = (int)Mathf.Abs(star.x - mirror.x);
		PlanetData.yDistance = (int)Mathf.Abs(star.y - mirror.y);
		PlanetData.zDistance = (int)Mathf.Abs(star.z - mirror.z);
		PlanetData.planetIndex = index;
		PlanetData.planetName = virgin ? "STR/" + index : stars[index].name;
		PlanetData.planetPos = star;
		PlanetData.backFromSideB = true;
		Load("SIDEB");
		return (SideBGenarator)Object.FindObjectOfType(typeof(SideBGenarator));
	}

	/// <summary>Walks (turns the planet under the player) until the target stands just ahead of the player's feet.</summary>
	static void WalkTo(Transform target)
	{
		Vector3 p = target.position;
		Run("axis MovementX " + (-Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg / 250f).ToString(System.Globalization.CultureInfo.InvariantCulture) + " 1");
		p = target.position;
		Run("axis MovementY " + ((4f - Mathf.Atan2(p.z, p.y) * Mathf.Rad2Deg) / 120f).ToString(System.Globalization.CultureInfo.InvariantCulture) + " 1");
	}

	[Fact]
	public void ExploreFuel()
	{
		var gen = Arrive(500);
		Run("wait 0.5");
		var sphere = StandIn.Find("FuelSphere").transform;
		output.WriteLine(sphere.position + " " + sphere.GetComponent<Renderer>().enabled);
		WalkTo(sphere);
		output.WriteLine(sphere.position + " " + Application.loadedLevelName);
		Run("wait 4");
		output.WriteLine(sphere.position + " " + Application.loadedLevelName + " " + PlayerPrefs.GetInt("SIDEB", 0) + " " + PlanetData.fuelToRecharge);
		foreach (var l in StandIn.Log.Where(l => l.Contains("Error") || l.Contains("xception"))) output.WriteLine("   " + l);
	}

	[Fact]
	public void ExploreEclipse()
	{
		var gen = Arrive(296);
		Run("frames 1");
		var moon = StandIn.Find("Moon").transform; var sun = StandIn.Find("Sun").transform; var pl = StandIn.Find("Player").transform;
		output.WriteLine(moon.position + " " + moon.lossyScale + " " + sun.position + " " + pl.position + " " + ((SphereCollider)moon.collider).radius + " " + moon.gameObject.layer + " " + moon.collider.bounds);
		output.WriteLine(moon.parent.name + " " + moon.parent.position + " " + moon.parent.parent + " " + moon.localPosition); output.WriteLine(Physics.Raycast(sun.position, pl.position - sun.position, 100, 1 << 9).ToString());
	}

	[Fact]
	public void ExploreTime()
	{
		foreach (int i in new[] { 296, 962, 760, 101, 106, 113, 117, 118, 119, 121, 125, 130 })
		{
			StandIn.Reset(); PlayerPrefs.DeleteAll(); StarsContainer.created = false; Scenes.Register();
			var gen = Arrive(i);
			var eclipse = (EclipseManager)Object.FindObjectOfType(typeof(EclipseManager));
			var gp = (GravityPalace)Object.FindObjectOfType(typeof(GravityPalace));
			string line = i + ":";
			for (int t = 0; t < 30; t++)
			{
				Run("wait 1");
				line += " " + (eclipse.eclipse ? "N" : "D") + (gp != null ? gp.transform.localPosition.y.ToString("0.0") : "");
			}
			output.WriteLine(line);
		}
	}

	[Fact]
	public void Explore()
	{
		foreach (int i in Enumerable.Range(100, 40).Concat(Enumerable.Range(750, 40)).Concat(Enumerable.Range(0, 1000).Where(k => k % 37 == 0)))
		{
			StandIn.Reset(); PlayerPrefs.DeleteAll(); StarsContainer.created = false; Scenes.Register();
			var gen = Arrive(i);
			Run("frames 2");
			output.WriteLine(i + " " + gen.planetGeneration.isMirror + gen.planetGeneration.autoRotate + gen.planetGeneration.autoRevolution + gen.planetGeneration.isNear + gen.planetGeneration.isInEclipse + " " + gen.palaceCombo + " " + (gen.indexToExtra.ContainsKey(i) ? gen.specialObject[(int)gen.indexToExtra[i]].name : "") + (gen.indexToPuzzle.ContainsKey(i) ? gen.specialObject[(int)gen.indexToPuzzle[i]].name : "") + " " + gen.helpText.Replace("\n", " | "));
			foreach (var l in StandIn.Log.Where(l => l.Contains("Error") || l.Contains("xception"))) output.WriteLine("   " + l);
		}
	}
}
