/*
 * Tests the star-naming flow between the cockpit and the name server: the online indicator,
 * loading names pushed by others, naming the reached star offline or online, and failed pushes.
 * NewGame writes the PlayerPrefs of a finished side A on a given seed. Cockpit loads NAVIGATION,
 * optionally after MMEP_MENU so that GetGlobalUrl has its addresses. BackFromSideB points the
 * saved position at star 42 and sets PlanetData's return flags, so naming begins. Requests travel
 * through the http_proxy environment variable, which tests set to a dead port or to Answering's
 * fixed-reply listener.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The star names: the online check, the names loaded from the server, naming the reached star and the pushes.
/// The server stand-in keeps its names for the whole run, so each test has a galaxy seed of its own.</summary>
public class StarNamesTests : GameTest
{
	/// <summary>A game after side A, on its own seed, with online galaxy maps or not.</summary>
	static void NewGame(string seed, bool online)
	{
		PlayerPrefs.SetString("GalaxySeed", seed);
		PlayerPrefs.SetString("Season", "1");
		PlayerPrefs.SetInt("Stage", 7);
		// An empty GalaxyMaps string plays offline, and "online" turns the server maps on.
		PlayerPrefs.SetString("GalaxyMaps", online ? "online" : string.Empty);
		PlayerPrefs.SetInt("SIDEA", 8);
		PlayerPrefs.SetInt("SIDEB", 1);
		PlayerPrefs.SetString("ppos", "noPositionSaved");
		PlayerPrefs.SetString("FuelUnits", string.Empty);
		// Both lists start as the single value -1; after naming star 42 online, NamedStars reads
		// {42}.
		PlayerPrefsX.SetIntArray("VisitedStars", new[] { -1 });
		PlayerPrefsX.SetIntArray("NamedStars", new[] { -1 });
	}

	/// <summary>The cockpit, through the menu (which gets the server's addresses) when asked.</summary>
	static void Cockpit(bool viaMenu = true)
	{
		if (viaMenu)
		{
			Load("MMEP_MENU");
			// Waits up to 90 frames for the menu to fill GetGlobalUrl.IPs and stops once the first
			// address is set.
			for (int i = 0; i < 90 && (GetGlobalUrl.IPs == null || GetGlobalUrl.IPs[0] == null); i++) Run("frames 1");
		}
		Load("NAVIGATION");
		Run("wait 0.2");
	}

	/// <summary>Back at star 42 of the seed with side B just done there: the naming starts.</summary>
	static GameObject BackFromSideB(string seed, bool online)
	{
		NewGame(seed, online);
		// This first load, without the menu, exists so that Mission.starSystem is available to
		// pick star 42 from.
		Cockpit(false);
		GameObject star = Mission.starSystem[42];
		// The saved position is the Md5Sum of the star's nine coordinate digits joined to a fixed
		// suffix, and the second Cockpit call reads it.
		PlayerPrefs.SetString("ppos", Md5.Md5Sum(star.name.Substring(6, 9) + "bidet"));
		PlanetData.backFromSideB = PlanetData.sideBCompleted = true;
		// When online, the second load goes through the menu so the server addresses are known.
		Cockpit(online);
		return star;
	}

	static MissionManager Mission { get { return (MissionManager)UnityEngine.Object.FindObjectOfType(typeof(MissionManager)); } }
	static GalaxyUpdates Updates { get { return (GalaxyUpdates)UnityEngine.Object.FindObjectOfType(typeof(GalaxyUpdates)); } }
	static InputMachine Control(string name) { return StandIn.Find(name).GetComponent<InputMachine>(); }
	/// <summary>
	/// Substring(23) drops the "TextMesh StarNameText: " prefix, which is 23 characters long.
	/// </summary>
	static string NameShown() { return Show().Split('\n').First(l => l.StartsWith("TextMesh StarNameText: ")).Substring(23); }
	/// <summary>
	/// Seed plus coordinate digits: seed 000037 and a name whose characters 6 to 14 are 123456789
	/// give 000037123456789.
	/// </summary>
	static string Id(GameObject star) { return PlayerPrefs.GetString("GalaxySeed") + star.name.Substring(6, 9); }

	static void Select(string control)
	{
		// Steps right with the digital axis up to 40 times until the cursor rests on the control,
		// and fails if it never gets there.
		for (int i = 0; i < 40 && (CursorManager.currentSelection == null || CursorManager.currentSelection.name != control); i++)
			Run("axis MovementXDigital 1 0.03");
		Assert.Equal(control, CursorManager.currentSelection.name);
	}

	static void Press(string control) { Select(control); Run("button Action"); }

	/// <summary>Runs frames (up to 5 s) until the condition holds, then one more for the texts.</summary>
	static void Until(Func<bool> done)
	{
		// The condition is tested before the first frame, so a condition that already holds costs
		// only the trailing frame.
		for (int i = 0; i < 150 && !done(); i++) Run("frames 1");
		Assert.True(done());
		Run("frames 1");
	}

	static void Until(CurrentState state) { Until(() => EditableTextMesh.currentState == state); }

	/// <summary>A request straight to the server stand-in, as another player's game makes it.</summary>
	static string ServerGet(string page)
	{
		// The WebClient goes through whatever http_proxy holds at that moment, the same variable
		// the tests switch.
		using (var web = new WebClient { Proxy = new WebProxy(Environment.GetEnvironmentVariable("http_proxy")) })
			return web.DownloadString("http://www.studio.example/mmphp/" + page);
	}

	/// <summary>A server that answers every request with the same text; its proxy address.</summary>
	static string Answering(string body)
	{
		// Port 0 lets the operating system choose a free port, which is read back from
		// LocalEndpoint.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		new Thread(() =>
		{
			// The thread serves one connection at a time with no end; as a background thread it
			// does not keep the test process alive.
			while (true)
				using (TcpClient client = listener.AcceptTcpClient())
				{
					NetworkStream stream = client.GetStream();
					var reader = new System.IO.StreamReader(stream);
					// The request headers are read up to the blank line and ignored.
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					// Content-Length uses body.Length, a character count, which matches the ASCII
					// byte count.
					byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
					stream.Write(reply, 0, reply.Length);
				}
		}) { IsBackground = true }.Start();
		// Used as the proxy, this URL makes every request receive the fixed body.
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	[Fact]
	public void TheOnlineIndicatorFollowsTheServerAndItsButtonPingsAgain()
	{
		NewGame("000031", false);
		Cockpit(false);
		GameObject indicator = StandIn.Find("OnlineIndicator");
		// With empty maps the game is in offline mode and the indicator is hidden.
		Assert.True(CheckOnline.offlineMode);
		Assert.False(indicator.renderer.enabled);

		UseServer();
		PlayerPrefs.SetString("GalaxyMaps", "online");
		Cockpit();
		indicator = StandIn.Find("OnlineIndicator");
		Assert.True(CheckOnline.areWeOnline);
		Assert.True(indicator.renderer.enabled);
		Assert.True(indicator.animation.IsPlaying("OnlineStart"));
		Run("wait 0.6");
		Assert.True(indicator.animation.IsPlaying("Online"));
		var check = (CheckOnline)UnityEngine.Object.FindObjectOfType(typeof(CheckOnline));
		// t counts up between pings, so it exceeds 0.5 after 0.6 s, and pressing the button must
		// bring it back near 0.
		Assert.True(check.t > 0.5f);
		Press("CheckOnlineButton");
		Assert.InRange(check.t, 0, 0.1f);
		Assert.True(CheckOnline.areWeOnline);

		// With the server stopped the menu falls back to addresses that do not answer.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		Cockpit();
		Assert.False(CheckOnline.areWeOnline);
		Assert.True(StandIn.Find("OnlineIndicator").animation.IsPlaying("Offline"));
		// While offline, the check button's selector is inactive.
		Assert.False(Control("CheckOnlineButton").selector.selectorActive);
	}

	[Fact]
	public void TheServersNamesLoadOnceOnlineAndByTheUpdateButtonAndOfflineNamesFromThePrefs()
	{
		UseServer();
		NewGame("000032", true);
		Cockpit(false);
		GameObject a = Mission.starSystem[42], b = Mission.starSystem[43], c = Mission.starSystem[44];
		string idA = Id(a), idB = Id(b);
		// Loaded without the menu, the game is not online yet. The push goes straight to the
		// server, and the later menu load picks it up.
		Assert.False(CheckOnline.areWeOnline);
		// "%20" adds a trailing space, so "ALPHA " fills six characters before the coordinate
		// digits.
		Assert.Equal("1", ServerGet("push_star.php?StarID=" + idA + "&StarName=ALPHA%20&hash=x"));
		Cockpit();
		Until(() => a.name.StartsWith("ALPHA "));
		Assert.Equal("ALPHA " + idA.Substring(6), a.name);
		Assert.Equal(a.name, PlayerPrefs.GetString(idA));
		Assert.Equal(1, GalaxyUpdates.seasonDiscoveredStars);

		// "BETA" has four characters and no padding, while "GAMMA2" has exactly six.
		Assert.Equal("1", ServerGet("push_star.php?StarID=" + idB + "&StarName=BETA&hash=x"));
		Assert.Equal("1", ServerGet("push_star.php?StarID=" + Id(c) + "&StarName=GAMMA2&hash=x"));
		Press("GalaxyUpdateButton");
		Until(() => c.name.StartsWith("GAMMA2"));
		Assert.Equal("GAMMA2" + Id(c).Substring(6), c.name);
		// A name of another length than the game's is dropped.
		Assert.Contains("000000000000000", Updates.onlineGalaxyIDs);
		Assert.DoesNotContain("BETA", b.name);
		Assert.False(Control("GalaxyUpdateButton").selector.selectorActive);
		// After a press the button is off with output 1; after 15 s it can be selected again with
		// output 0.
		Assert.Equal(1, Control("GalaxyUpdateButton").output);
		Run("wait 15");
		Assert.True(Control("GalaxyUpdateButton").selector.selectorActive);
		Assert.Equal(0, Control("GalaxyUpdateButton").output);

		// Offline the names the player gave are kept under "offline" + id.
		PlayerPrefs.SetString("GalaxyMaps", string.Empty);
		// The offline name is the six-character name followed by the coordinate digits.
		PlayerPrefs.SetString("offline" + idB, "MYSTAR" + idB.Substring(6));
		Cockpit(false);
		Assert.Equal("MYSTAR" + idB.Substring(6), b.name);
		Assert.False(StandIn.Find("GalaxyUpdateButton").renderer.enabled);
	}

	[Fact]
	public void OfflineTheReachedStarIsNamedInThePrefsAndABlankNameIsRefused()
	{
		GameObject star = BackFromSideB("000033", false);
		Until(CurrentState.textEditing);
		// Every control is off while naming: a sideways press finds none to step to.
		Run("axis MovementXDigital 1 0.03");
		Run("wait 1");
		Assert.Contains("GUIText Instructions: NAME YOUR STAR", Show());
		Assert.NotNull(StandIn.Find("WHITE CAMERA"));
		Assert.Equal(1, Control("StarNameMonitorSwitch").output);
		Assert.Equal(CartridgeStatus.stuck, Mission.planetData.cartStatus);
		// The empty name field shows a cursor bar and five spaces, six characters in all.
		Assert.Equal("|     ", NameShown());
		// Enter on an empty name leaves editing without a stored name and sets the cartridge to
		// ready to travel.
		Run("type \\n", "frames 1");
		Assert.Equal(CurrentState.textEditable, EditableTextMesh.currentState);
		Assert.Equal(CartridgeStatus.readyToTravel, Mission.planetData.cartStatus);
		Run("wait 0.5");
		Assert.Null(StandIn.Find("WHITE CAMERA"));
		// With no name given, the field shows the first six characters of the star's name.
		Assert.Equal(star.name.Substring(0, 6), NameShown());

		Select("StarNameText");
		Run("button Action");
		Assert.Equal(CurrentState.textEditing, EditableTextMesh.currentState);
		// "x-y 7" is stored as "XY7   ": letters are upper-cased, the dash and space are dropped,
		// and the result is padded to six.
		Run("type x-y 7\\n");
		Until(CurrentState.textOff);
		Assert.Equal("XY7   " + Id(star).Substring(6), PlayerPrefs.GetString("offline" + Id(star)));
		Assert.Equal("XY7   ", NameShown());
		Assert.Equal(CurrentState.textOff, EditableTextMesh.currentState);
		// Naming offline unlocks no achievement.
		Assert.Empty(MMSteamStats.Unlocked);
	}

	[Fact]
	public void OfflineWithNoSeedStoredTheNameIsKeptUnderTheDefaultSeed()
	{
		GameObject star = BackFromSideB("000022", false);
		string coordinates = star.name.Substring(6, 9);
		// The seed is deleted only after the load, and the name is then stored under 000022.
		PlayerPrefs.DeleteKey("GalaxySeed");
		Until(CurrentState.textEditing);
		Run("type vega\\n");
		Until(CurrentState.textOff);
		Assert.Equal("VEGA  " + coordinates, PlayerPrefs.GetString("offline000022" + coordinates));
		Assert.Equal("VEGA  " + coordinates, star.name);
	}

	[Fact]
	public void OnlineTheNameIsPushedAndASecondRunLoadsItBackFromTheServer()
	{
		UseServer();
		GameObject star = BackFromSideB("000034", true);
		string id = Id(star);
		Until(CurrentState.textEditing);
		// The Action button confirms the name in place of Enter.
		Run("type nova", "button Action");
		Until(CurrentState.textOff);
		Assert.True(StandIn.Find("ConfirmNameSound").audio.isPlaying);
		Assert.Equal(new[] { MMSteamStats.AchievementId.ACH_ACTUALLY_BEING_USEFUL }, MMSteamStats.Unlocked.ToArray());
		Assert.Equal(1, MMSteamStats.NamedStars);
		Assert.Equal(new[] { 42 }, PlayerPrefsX.GetIntArray("NamedStars"));
		// A confirmed name clears sideBCompleted, and the server returns the entry as the id, "_"
		// and the full name.
		Assert.False(PlanetData.sideBCompleted);
		Assert.Equal("NOVA  " + id.Substring(6), PlayerPrefs.GetString(id));
		Assert.Equal("NOVA  ", NameShown());
		Assert.Equal(id + "_NOVA  " + id.Substring(6), ServerGet("full_star.php?Seed=000034&hash=x"));

		// A new run on the same prefs, another player's (without the name kept): the server gives it back.
		PlayerPrefs.DeleteKey(id);
		PlayerPrefs.Save();
		// The static star arrays and the created flag are cleared, so the cockpit builds its stars
		// anew as a new run would.
		StandIn.Reset();
		Fresh();
		StarsContainer.created = false;
		StarsContainer.starSystem = StarsContainer.outerStars = null;
		Scenes.Register();
		Cockpit();
		Until(() => NameShown() == "NOVA  ");
		Assert.Equal("NOVA  " + id.Substring(6), Mission.starSystem[42].name);
		Assert.Equal("NOVA  " + id.Substring(6), PlayerPrefs.GetString(id));
	}

	[Theory]
	[InlineData("000035", null, "ERROR2", CurrentState.textEditable)]
	[InlineData("000135", "stopped", "ERROR0", CurrentState.textEditable)]
	[InlineData("000235", "3", "ERROR3", CurrentState.textEditable)]
	[InlineData("000335", "busy", "ERROR4", CurrentState.textOff)]
	public void ARefusedOrFailedPushShowsItsErrorAndGoesBack(string seed, string reply, string error, CurrentState after)
	{
		UseServer();
		GameObject star = BackFromSideB(seed, true);
		Until(CurrentState.textEditing);
		// Named by another player since the load.
		if (reply == null) ServerGet("push_star.php?StarID=" + Id(star) + "&StarName=TAKEN%20&hash=x");
		else Environment.SetEnvironmentVariable("http_proxy", reply == "stopped" ? "http://127.0.0.1:1" : Answering(reply));
		Run("type nova\\n");
		// Waits up to 150 frames until the state reaches errorFatal or a later value, which relies
		// on the declaration order of CurrentState.
		for (int i = 0; i < 150 && EditableTextMesh.currentState < CurrentState.errorFatal; i++) Run("frames 1");
		Assert.Equal(error, NameShown());
		Assert.True(StandIn.Find("ErrorSound").audio.isPlaying);
		// The server is restored before waiting for the state that follows the error.
		UseServer();
		Until(after);
		// Only the "busy" reply leaves side B uncompleted and ends with the text off.
		Assert.Equal(reply != "busy", PlanetData.sideBCompleted);
		Assert.Empty(MMSteamStats.Unlocked);
	}

	[Fact]
	public void ALoadThatFailsOrFindsNoNamesLeavesTheGalaxyAsItIs()
	{
		UseServer();
		NewGame("000036", true);
		Cockpit();
		// No names were pushed for this seed, so the first load finds none.
		Until(() => Updates.finishedUpdatingGalaxy);
		Assert.Empty(Updates.onlineGalaxyIDs);

		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		Press("GalaxyUpdateButton");
		Until(() => Logged("There was an error retrieving the galaxy: "));
		Assert.Equal(CurrentState.textOff, EditableTextMesh.currentState);
		Assert.True(Updates.finishedUpdatingGalaxy);

		// Cooled off and with the server back, the button loads the names again.
		UseServer();
		GameObject star = Mission.starSystem[42];
		Assert.Equal("1", ServerGet("push_star.php?StarID=" + Id(star) + "&StarName=DENEB%20&hash=x"));
		// After the 15 s cool-off the button can be pressed again, and it loads the new name.
		Run("wait 15");
		Press("GalaxyUpdateButton");
		Until(() => star.name.StartsWith("DENEB "));
	}

	[Fact]
	public void PushStarNameSendsTheStarIdToTheServer()
	{
		UseServer();
		NewGame("000037", true);
		Cockpit();
		var push = StandIn.Find("GalaxyUpdates").GetComponent<PushStarName>();
		// Push is a coroutine, so it is started on the component itself and given 0.3 s to finish.
		push.StartCoroutine(push.Push("000037123456789"));
		Run("wait 0.3");
		Assert.False(Logged("There was an error pushing the star"));
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		push.StartCoroutine(push.Push("000037123456789"));
		Run("wait 0.3");
		Assert.True(Logged("There was an error pushing the star: "));
	}
}
