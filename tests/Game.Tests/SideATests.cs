using System.Linq;
using UnityEngine;
using Xunit;

public class SideATests : GameTest
{
	public SideATests()
	{
		PlanetData.sideAReprisal = false;
		EndingAnimation.endingStart = false;
		MessageLoadLevel.messageType = MessageEnum.endSideA - 1;
		AudioListener.volume = 1;
	}

	static GameObject Get(string name) { return StandIn.Find(name); }
	static T Get<T>(string name) where T : class { return StandIn.Find(name).GetComponent<T>(); }
	static int SideA { get { return PlayerPrefs.GetInt("SIDEA", 0); } }
	static bool Eclipse { get { return Get<EclipseManager>("Sun").isEclipseNow(); } }
	static void Hold(string axis, float value, int frames) { StandIn.SetAxis(axis, value); Program.Frames(frames); }

	static void Start(int save = 0)
	{
		if (save > 0) PlayerPrefs.SetInt("SIDEA", save);
		Load("SIDEA");
		Run("frames 2");
	}

	static void PickUpKeys()
	{
		Run("touch Key Of Rotation", "touch Key Of Beacon", "touch House Of Move", "touch Key Of Move", "wait 2.1");
	}

	static void LightPillars()
	{
		for (int i = 1; i <= 6; i++) Run("touch Pillar " + i);
		Run("frames 2");
	}

	[Fact]
	public void WalkingTurnsThePlanetWithStepsAndTheWalkAnimationAndTypesTheMoveHint()
	{
		Start();
		Run("wait 1");
		Assert.Contains("GUIText Instructions:", Show());
		Assert.Contains("[W] [A] [S] [D]", Show());
		var planet = Get("Planet").transform;
		Hold("MovementY", 1, 15);
		Assert.True(Get<AudioSource>("Footsteps").isPlaying);
		Assert.True(Get<Animation>("Gun").IsPlaying("walk"));
		Assert.InRange(Quaternion.Angle(planet.rotation, Quaternion.identity), 4.9f, 5.1f);
		Hold("MovementY", 0, 1);
		Assert.False(Get<AudioSource>("Footsteps").isPlaying);
		Assert.False(Get<Animation>("Gun").isPlaying);
		Hold("MovementX", 1, 15);
		Assert.InRange(Quaternion.Angle(planet.rotation, Quaternion.identity), 39f, 46f);
	}
}
