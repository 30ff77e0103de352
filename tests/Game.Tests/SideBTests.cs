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

	[Fact]
	public void Explore()
	{
		foreach (int i in new[] { 0, 50, 120, 150, 300, 350, 500, 640, 700, 760, 800, 850, 900, 950, 999 })
		{
			StandIn.Reset(); PlayerPrefs.DeleteAll(); StarsContainer.created = false; Scenes.Register();
			var gen = Arrive(i);
			Run("wait 1");
			output.WriteLine(i + " " + gen.planetGeneration.isMirror + gen.planetGeneration.autoRotate + gen.planetGeneration.autoRevolution + gen.planetGeneration.isNear + gen.planetGeneration.isInEclipse + " " + gen.palaceCombo + " " + gen.helpText);
			foreach (var l in StandIn.Log.Where(l => l.Contains("Error") || l.Contains("xception"))) output.WriteLine("   " + l);
		}
	}
}
