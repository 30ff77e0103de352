using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SideBScratch : GameTest
{
	readonly ITestOutputHelper o;
	public SideBScratch(ITestOutputHelper o) { this.o = o; LevelManager.activatedPillars = 0; }

	[Fact]
	public void S1()
	{
		var gen = (SideBGenarator)typeof(SideBTests).GetMethod("Arrive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { 740, true, "0" });
		Run("wait 2");
		o.WriteLine(StandIn.Find("Astrolabe Body").animation.clip.name + " " + StandIn.Find("Constellations").GetComponent<Constellations>().enabled);
		o.WriteLine(Show());
		foreach (var l in StandIn.Log.Where(l => l.Contains("Error"))) o.WriteLine(l);
		gen = (SideBGenarator)typeof(SideBTests).GetMethod("Arrive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { 518, false, "0" });
		Run("wait 0.5");
		var eclipse = StandIn.Find("Sun").GetComponent<EclipseManager>();
		Run("touch KeyOfMove", "wait 2.1", "button SecondaryAction");
		o.WriteLine(eclipse.eclipse + " " + StandIn.Find("MoonPivot").transform.parent);
		Run("axis MovementX 0.1 1");
		o.WriteLine(eclipse.eclipse + " " + StandIn.Find("Spire Body").collider.enabled + StandIn.Find("Spire Body").renderer.enabled);
		o.WriteLine(string.Join(",", eclipse.dayPlanetPalaces.Select(t => t.name)));
		o.WriteLine(StarsContainer.starSystem[5] == null ? "stars gone" : "stars ok");
	}
}
