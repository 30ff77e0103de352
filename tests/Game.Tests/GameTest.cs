using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh engine with the host's scenes and empty prefs, and drives it with the host's commands.</summary>
public abstract class GameTest : IDisposable
{
	static int serverPort;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-prefs"));
		Environment.SetEnvironmentVariable("http_proxy", null);
		StandIn.Reset();
		PlayerPrefs.DeleteAll();
		Fresh();
		Scenes.Register();
	}

	/// <summary>The game's statics as a new run of the host starts with them (no galaxy kept yet).</summary>
	protected static void Fresh()
	{
		StarsContainer.created = false;
		StarsContainer.starSystem = StarsContainer.outerStars = null;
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
		CheckOnline.areWeOnline = false;
		GetGlobalUrl.IPs = null;
		EditableTextMesh.currentState = CurrentState.textOff;
		MMSteamStats.Unlocked.Clear();
		MMSteamStats.NamedStars = 0;
		AudioListener.volume = 1;
	}

	public void Dispose() { StandIn.Reset(); }

	/// <summary>Points the game's requests at the server stand-in, started once on a free loopback port.</summary>
	protected static void UseServer()
	{
		if (serverPort == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			serverPort = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			MethodInfo main = Assembly.Load("GameServer").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			new Thread(() => main.Invoke(null, new object[] { new[] { serverPort.ToString() } })) { IsBackground = true }.Start();
			Thread.Sleep(300);
		}
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + serverPort);
	}

	/// <summary>Moves the cockpit's cursor onto the control with the mouse and clicks it: a pixel moves the cursor 0.1 × 0.015 of the view.</summary>
	protected static void Click(string control)
	{
		Vector3 target = Camera.main.WorldToViewportPoint(StandIn.Find(control).transform.position);
		Vector3 cursor = ((CursorManager)UnityEngine.Object.FindObjectOfType(typeof(CursorManager))).navigationMouse.transform.position;
		Vector3 mouse = Input.mousePosition + (target - cursor) / 0.0015f;
		Run(FormattableString.Invariant($"mouse {mouse.x} {mouse.y}"));
		Assert.Equal(control, CursorManager.currentSelection.name);
		Run("click 0");
	}

	protected static void Load(string scene) { StandIn.LoadScene(scene); }
	protected static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
	protected static string Show() { return Program.Show(); }
	protected static bool Logged(string text) { return StandIn.Log.Any(l => l.Contains(text)); }
}
