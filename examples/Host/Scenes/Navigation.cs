// The NAVIGATION scene: the ship's cockpit with the star map, the console and the disc and cartridge.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Holds the selectors of every control built with listed left true. It is static, so
	/// BuildNAVIGATION clears it before building; the list is later given to the CursorManager.
	/// </summary>
	static readonly List<Selector> consoleSelectors = new List<Selector>();
	/// <summary>
	/// Read by Control when it builds each Rendering, so BuildNAVIGATION assigns both before making
	/// the first control.
	/// </summary>
	static Material activeSelectorMat, unactiveSelectorMat;

	static Material Mat(Color color)
	{
		var m = new Material(Shader.Find("Diffuse"));
		m.color = color;
		return m;
	}

	/// <summary>
	/// The mesh filter and renderer are added ahead of the extra types, so go.renderer exists when
	/// the white material is set.
	/// </summary>
	static GameObject Visible(string name, Transform parent, params Type[] more)
	{
		var go = Make(name, parent, new[] { typeof(MeshFilter), typeof(MeshRenderer) }.Concat(more).ToArray());
		go.renderer.material = Mat(Color.white);
		return go;
	}

	/// <summary>
	/// Works like Visible, but adds the components one by one to the object returned by
	/// StandIn.Prefab.
	/// </summary>
	static GameObject PrefabWith(string name, params Type[] types)
	{
		var go = StandIn.Prefab(name);
		foreach (Type t in new[] { typeof(MeshFilter), typeof(MeshRenderer) }.Concat(types)) go.AddComponent(t);
		go.renderer.material = Mat(Color.white);
		return go;
	}

	static TextMesh Text(string name, Transform parent) { return Make(name, parent, typeof(TextMesh), typeof(MeshRenderer)).GetComponent<TextMesh>(); }

	/// <summary>
	/// Each named clip lasts 0.5 seconds and is stored under its own name. Nothing plays
	/// automatically, and the clips come back in the order of the names, which callers index:
	/// Switch takes 0 as on and 1 as off.
	/// </summary>
	static AnimationClip[] Animated(GameObject go, params string[] names)
	{
		var anim = go.AddComponent<Animation>();
		AnimationClip[] clips = names.Select(n => StandIn.Clip(n, 0.5f)).ToArray();
		foreach (AnimationClip c in clips) anim.AddClip(c, c.name);
		anim.playAutomatically = false;
		return clips;
	}

	/// <summary>A console control: an InputMachine with its Selector, a body and a collider the cursor can hit.</summary>
	static InputMachine Control(string name, Transform parent, float x, float y, inputType input, behaviorType behavior, outputType output, selectorTypes type, bool listed = true)
	{
		// Every control is a small box under parent at local (x, y), with its BoxCollider as the
		// target the cursor hits.
		var go = Visible(name, parent, typeof(BoxCollider), typeof(Selector), typeof(InputMachine));
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(0.15f, 0.1f, 0.05f);
		var selector = go.GetComponent<Selector>();
		selector.selectorType = type;
		// The control's own renderer, material slot 0, uses the two shared selector materials as
		// its active and inactive looks.
		selector.rendering = new Rendering { activeMat = activeSelectorMat, unactiveMat = unactiveSelectorMat, selectorRenderers = new[] { go.renderer }, materialIndex = new[] { 0 }, overrideColor = true };
		// Unlisted controls stay out of consoleSelectors. BuildNAVIGATION adds the exit, online
		// and update buttons to the cursor's list by hand.
		if (listed) consoleSelectors.Add(selector);
		var im = go.GetComponent<InputMachine>();
		im.selector = selector;
		im.inputType = input;
		im.behaviorType = behavior;
		im.outputType = output;
		// By default the bounds are unlimited; Button narrows them to 0 to 1.
		im.minX = float.NegativeInfinity;
		im.maxX = float.PositiveInfinity;
		// Controls start with an empty authored list; EnginePower replaces it with its own values.
		im.authoredVariables.authoredValues = new float[0];
		return im;
	}

	/// <summary>A button that each click turns on or off.</summary>
	static InputMachine Button(string name, Transform parent, float x, float y, bool listed = true)
	{
		InputMachine im = Control(name, parent, x, y, inputType.click, behaviorType.setBoolean, outputType.clamp, selectorTypes.click, listed);
		// Click input with setBoolean behaviour and clamp output, limited to 0 to 1, so the button
		// holds either off (0) or on (1).
		im.minX = 0; im.maxX = 1;
		return im;
	}

	/// <summary>A two-way switch with its animation, click sound and LED colour.</summary>
	static InputMachine Switch(string name, Transform parent, float x, float y, bool listed = true)
	{
		// The animation, the sound and the LED all read this InputMachine with a threshold of 0.5.
		// At 1 the switch plays SwitchOn, the on sound and green emission; at 0 it plays
		// SwitchOff, the off sound and black.
		InputMachine im = Button(name, parent, x, y, listed);
		var go = im.gameObject;
		AnimationClip[] clips = Animated(go, "SwitchOn", "SwitchOff");
		var anim = go.AddComponent<AnimationFromValue>();
		anim.externalInputObject = im; anim.threshold = 0.5f; anim.blendingTime = 0.1f;
		anim.overThreshold = new MyAnimationClips { myClip = clips[0], clipWrapMode = clipWrapMode.clamp };
		anim.underThreshold = new MyAnimationClips { myClip = clips[1], clipWrapMode = clipWrapMode.clamp };
		var sound = go.AddComponent<SoundFromValue>();
		sound.externalInputObject = new[] { im }; sound.threshold = 0.5f; sound.playOnStart = false;
		// Each click sound is 4410 samples at 44100 Hz, a tenth of a second.
		sound.overThreshold = new MySoundClips { myClip = AudioClip.Create("switch on", 4410, 1, 44100, false) };
		sound.underThreshold = new MySoundClips { myClip = AudioClip.Create("switch off", 4410, 1, 44100, false) };
		go.AddComponent<AudioType>();
		var led = go.AddComponent<MaterialFromValue>();
		led.externalInputObject = im; led.threshold = 0.5f; led.blendingTime = 0.2f; led.colorType = colorType.EmissiveColor;
		led.underThresholdInclusive = new MyMaterials { myColor = Color.black };
		led.overThreshold = new MyMaterials { myColor = Color.green };
		return im;
	}

	static InputMachine Slider(string name, Transform parent, float x, float y, inputType input, outputType output)
	{
		// Horizontal slides get an x-only selector; any other input type, vertical slides
		// included, gets sliderXY.
		return Control(name, parent, x, y, input, behaviorType.increaseByValue, output, input == inputType.horizontalSlide ? selectorTypes.sliderX : selectorTypes.sliderXY);
	}

	/// <summary>
	/// Builds new inputVariables for each axis on every call, so no two followers share axis
	/// settings.
	/// </summary>
	static axisVariables Axes() { return new axisVariables { x = new inputVariables(), y = new inputVariables(), z = new inputVariables() }; }

	static TransformFromValues Follower(string name, Transform parent, bool relative)
	{
		var t = Visible(name, parent, typeof(TransformFromValues)).GetComponent<TransformFromValues>();
		t.relative = relative;
		t.setPosition = Axes(); t.setRotation = Axes(); t.setScale = Axes();
		return t;
	}

	/// <summary>A knob that follows a slider through its own InputMachine (InheritValues) and moves with it.</summary>
	static void Knob(InputMachine slider)
	{
		// The knob is a child of the slider and is not relative. Its local x reads its own
		// InputMachine with factor 0.05, and InheritValues feeds that machine from the slider.
		TransformFromValues knob = Follower(slider.name + "Knob", slider.transform, false);
		var im = knob.gameObject.AddComponent<InputMachine>();
		im.inputType = inputType.auto; im.behaviorType = behaviorType.setValue;
		im.authoredVariables.authoredValues = new float[0];
		var inherit = knob.gameObject.AddComponent<InheritValues>();
		inherit.externalInputObject = slider; inherit.setOutput = true;
		knob.setPosition.x.externalInputObject = im; knob.setPosition.x.factor = 0.05f;
	}

	/// <summary>
	/// The clip takes the object's name, does not play on awake, and carries an AudioType.
	/// </summary>
	static AudioSource ConsoleSound(string name, Transform parent, float length, bool loop = false)
	{
		AudioSource source = Audio(name, parent, name, length, loop, false);
		source.gameObject.AddComponent<AudioType>();
		return source;
	}

	static SelectorsArray Inputs(params InputMachine[] inputs) { return new SelectorsArray { inputs = inputs }; }

	public static void BuildNAVIGATION()
	{
		// Also resets the list, because the field outlives each build and would otherwise gather
		// selectors from earlier loads.
		consoleSelectors.Clear();
		activeSelectorMat = Mat(new Color(0.9f, 0.9f, 0.9f, 1));
		unactiveSelectorMat = Mat(new Color(0.2f, 0.2f, 0.2f, 1));

		Make("StarsContainer", null, typeof(StarsContainer));
		// Made before the mission, so its Start (text off) runs before the mission's (text load at the saved star).
		var nameText = Visible("StarNameText", null, typeof(TextMesh), typeof(BoxCollider), typeof(Selector), typeof(EditableTextMesh));
		// Contact looks up the Player object by name. It is built without a Collider, so touch and
		// click messages in this scene carry a null collider.
		var player = Make("Player");
		var cockpit = Make("Cockpit", player.transform).transform;
		Camera camera = MainCamera();
		// The camera hangs under the cockpit, which sits under the player, so moving the player
		// carries the view with it.
		camera.transform.parent = cockpit;
		camera.fieldOfView = 40;
		camera.gameObject.AddComponent<AudioListener>();
		camera.gameObject.AddComponent<GUILayer>();
		// The idle clip is 4 seconds long and loops.
		camera.gameObject.AddComponent<Animation>().clip = StandIn.Clip("CameraIdle", 4, WrapMode.Loop);
		var rotate = camera.gameObject.AddComponent<RotateCamera>();
		var console = Make("Console", cockpit).transform;
		// The console sits 2 units ahead of the cockpit; the controls below are placed in its
		// local x and y.
		console.localPosition = new Vector3(0, 0, 2);

		// Power and lights.
		InputMachine power = Switch("PowerSwitch", console, -1.2f, -0.7f);
		var systemOn = Make("SystemOn", cockpit, typeof(SystemOn)).GetComponent<SystemOn>();
		systemOn.systemOn = power;
		systemOn.systemLight = Make("SystemLight", cockpit, typeof(Light)).GetComponent<Light>();
		// The system light starts dark, at intensity 0.
		systemOn.systemLight.intensity = 0;

		// Monitors and their switches: 0 map, 1 travel data, 2 star name, 3 fuel, 4 disc.
		var monitorSwitches = new GameObject("MonitorSwitches").AddComponent<MonitorSwitches>();
		monitorSwitches.activeMonitorMat = Mat(new Color(0.1f, 0.3f, 0.1f, 1));
		monitorSwitches.unactiveMonitorMat = Mat(Color.black);
		string[] monitorNames = { "MapMonitor", "TravelMonitor", "StarNameMonitor", "FuelMonitor", "DiscMonitor" };
		monitorSwitches.switches = new InputMachine[5];
		monitorSwitches.monitors = new Renderer[5];
		for (int i = 0; i < 5; i++)
		{
			// Monitor switches run along the bottom row, y -0.7, at x -0.9, -0.6, -0.3, 0 and 0.3.
			// Power at -1.2, sound and music at 0.6 and 0.9, and the starter at 1.2 complete the
			// row in steps of 0.3.
			monitorSwitches.switches[i] = Switch(monitorNames[i] + "Switch", console, -0.9f + 0.3f * i, -0.7f);
			GameObject screen = Visible(monitorNames[i], console);
			// The map monitor, index 0, sits centred above. The other four line up at x -1.2,
			// -0.6, 0 and 0.6.
			screen.transform.localPosition = i == 0 ? new Vector3(0, 0.3f, 0.05f) : new Vector3(-1.8f + 0.6f * i, -0.25f, 0.05f);
			monitorSwitches.monitors[i] = screen.renderer;
		}
		// The monitor switches are parented after the loop; the switches and screens were already
		// placed under the console.
		monitorSwitches.transform.parent = console;
		InputMachine sounds = Switch("SoundSwitch", console, 0.6f, -0.7f), musics = Switch("MusicSwitch", console, 0.9f, -0.7f);
		var soundManager = Make("SoundManager", console, typeof(SoundManager)).GetComponent<SoundManager>();
		soundManager.soundsOn = sounds; soundManager.musicsOn = musics;
		// The music has no parent, is 120 seconds long, loops and plays on awake, and is tagged as
		// music for the sound manager's music switch.
		AudioSource music = Audio("NavigationMusic", null, "navigation music", 120, true, true);
		music.gameObject.AddComponent<AudioType>().myAudioType = AudioTypeEnum.music;

		// Map controls.
		InputMachine rotX = Slider("RotateX", console, -1.2f, -0.45f, inputType.horizontalSlide, outputType.infinite);
		InputMachine rotY = Slider("RotateY", console, -0.9f, -0.45f, inputType.verticalSlide, outputType.infinite);
		InputMachine panX = Slider("PanX", console, -0.6f, -0.45f, inputType.horizontalSlide, outputType.clamp);
		InputMachine panY = Slider("PanY", console, -0.3f, -0.45f, inputType.verticalSlide, outputType.clamp);
		foreach (InputMachine slider in new[] { rotX, rotY, panX, panY }) Knob(slider);
		InputMachine findShip = Button("FindSpaceship", console, 0, -0.45f);
		InputMachine findDestination = Button("FindDestination", console, 0.3f, -0.45f);
		InputMachine lights = Switch("LightsSwitch", console, 0.6f, -0.45f);
		InputMachine visibility = Switch("VisibilitySwitch", console, 0.9f, -0.45f);

		// Engine, starter and fuel.
		InputMachine enginePower = Control("EnginePower", console, 1.2f, -0.45f, inputType.click, behaviorType.increaseByValue, outputType.loop, selectorTypes.click);
		// Engine power advances by 1 per click with loop output, and its authored values are 1, 2
		// and 3.
		enginePower.stepValueX = 1;
		enginePower.authoredVariables = new AuthoredVariables { authoredOutput = true, authoredValues = new float[] { 1, 2, 3 } };
		InputMachine starter = Button("Starter", console, 1.2f, -0.7f);
		var ready = starter.gameObject.AddComponent<BooleanFromValues>();
		// FuelBar is left unlisted and stays out of every selector list, so the cursor never
		// selects it.
		InputMachine fuelBar = Control("FuelBar", console, 0.6f, -0.25f, inputType.click, behaviorType.setValue, outputType.infinite, selectorTypes.click, false);
		// The starter's readiness reads two values: fuel with a minimum of 20, and engine power
		// with thresholds from 1 to 3.
		ready.myValues = new[] { new MyValues { externalInputObject = fuelBar, minThreshold = 20 }, new MyValues { externalInputObject = enginePower, minThreshold = 1, maxThreshold = 3 } };
		TransformFromValues gauge = Follower("FuelGauge", console, false);
		// The gauge's x scale is 0.001 times the fuel value; a fuel of 100 gives a width of 0.1.
		gauge.setScale.x.externalInputObject = fuelBar; gauge.setScale.x.factor = 0.001f;
		TransformFromValues needle = Follower("FuelNeedle", console, false);
		needle.setPosition.x.externalInputObject = enginePower;
		needle.gameObject.AddComponent<FuelIndicator>().fuelBar = fuelBar;
		Transform chargeBar = Visible("ChargeBar", console).transform;
		chargeBar.localPosition = new Vector3(0, 0.55f, 0);
		// The charge bar starts with zero width and is passed to the MissionManager below.
		chargeBar.localScale = new Vector3(0, 0.02f, 1);

		// The map monitor: its collider bounds where the pointers show.
		Transform monitor = monitorSwitches.monitors[0].transform;
		// A 0.8 by 0.4 collider on the map monitor bounds where the pointers are shown.
		monitor.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.4f, 0.01f);

		// Disc, cartridge, LEDs and the level starter, in the row between the switches and the map controls, with the exit and online buttons.
		InputMachine floppySide = Button("FloppySide", console, -0.3f, -0.575f);
		InputMachine levelStarter = Button("LevelStarter", console, 0, -0.575f);
		InputMachine cartridgeInput = Button("Cartridge", console, 0.3f, -0.575f);
		var planet = Make("PlanetData", console, typeof(PlanetData)).GetComponent<PlanetData>();
		planet.levelStarter = levelStarter; planet.floppySide = floppySide;
		// Indexes 0 to 3 of these clips are landed, load, read and eject, in the order given to
		// Animated.
		AnimationClip[] cartridgeClips = Animated(cartridgeInput.gameObject, "CartridgeLanded", "CartridgeLoad", "CartridgeRead", "CartridgeEject");
		planet.cartridge = new Cartridge { input = cartridgeInput, selector = cartridgeInput.selector, animation = cartridgeInput.animation, clips = cartridgeClips };
		planet.discMonitor = new DiscMonitor { sideText = Text("DiscSide", console), errorText = Text("DiscError", console), completionText = Text("DiscCompletion", console) };
		planet.discLeds = Visible("DiscLeds", console).renderer;
		planet.travelLeds = Visible("TravelLeds", console).renderer;
		planet.discParticles = Make("DiscParticles", console, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		planet.travelParticles = Make("TravelParticles", console, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		planet.errorSound = ConsoleSound("ErrorSound", console, 0.5f);
		planet.activeLedMat = Mat(Color.red); planet.unactiveLedMat = Mat(Color.black);
		planet.activeLedMats = new[] { planet.activeLedMat, planet.activeLedMat };
		planet.unactiveLedMats = new[] { planet.unactiveLedMat, planet.unactiveLedMat };
		// Each LED array fills two material slots with the same material, and the disc LEDs start
		// with the inactive pair.
		planet.discLeds.sharedMaterials = planet.unactiveLedMats;

		var loader = Make("LoadManager", cockpit, typeof(LoadManager), typeof(LensFlare)).GetComponent<LoadManager>();
		loader.playerCamera = camera;
		loader.fade = loader.GetComponent<LensFlare>();
		loader.loadSound = ConsoleSound("LoadSound", cockpit, 5);
		GameObject loadElement = PrefabWith("LoadElement");
		// Builds two loader bars, at y 0.6 and 0.7, which share the single LoadElement prefab.
		loader.loaderAnimations = new[] { 0, 1 }.Select(i =>
		{
			var bar = Make("Loader" + i, console, typeof(LoaderAnimation)).GetComponent<LoaderAnimation>();
			bar.transform.localPosition = new Vector3(-0.5f, 0.6f + 0.1f * i, 0);
			bar.loadElement = loadElement;
			return bar;
		}).ToArray();
		planet.loadManager = loader;

		// The lid and the exit button that leave for the menu.
		InputMachine exitLid = Switch("ExitLid", console, 1.2f, -0.575f, false);
		InputMachine exitButton = Button("ExitButton", console, 0.9f, -0.575f, false);
		var exit = Make("ExitToMenuDevice", console, typeof(ExitToMenuDevice)).GetComponent<ExitToMenuDevice>();
		// The exit device gets its own full-screen Fade, separate from any other scene's.
		exit.exitLidButton = exitLid; exit.exitButton = exitButton; exit.monitorSwitches = monitorSwitches; exit.systemOn = systemOn; exit.fade = Fade();

		// The online indicator and the galaxy update button.
		InputMachine checkButton = Button("CheckOnlineButton", console, -1.2f, -0.575f, false);
		var online = Make("CheckOnline", console, typeof(CheckOnline)).GetComponent<CheckOnline>();
		online.CheckOnlineButton = checkButton;
		// The online check starts with t at positive infinity.
		online.t = float.PositiveInfinity;
		GameObject indicator = Visible("OnlineIndicator", console);
		online.onlineIndicator = new OnlineIndicator { GFX = new[] { indicator.renderer }, animationClips = Animated(indicator, "OnlineStart", "Online", "Offline"), animationGFX = indicator.animation };
		InputMachine updateButton = Button("GalaxyUpdateButton", console, -0.9f, -0.575f, false);
		var addSelector = updateButton.gameObject.AddComponent<AddNewSelector>();
		// The update button's selector is tied to the GalaxyMaps player preference, read as a text
		// string and matched against "online".
		addSelector.playerPrefName = "GalaxyMaps"; addSelector.playerPrefType = playerPrefType.TextString; addSelector.playerPrefMatchToActivateString = "online";
		addSelector.selector = updateButton.selector;
		var updates = Make("GalaxyUpdates", null, typeof(GalaxyUpdates), typeof(PushStarName)).GetComponent<GalaxyUpdates>();
		updates.updateButton = updateButton;
		// Both lists of online galaxies start empty.
		updates.onlineGalaxyIDs = new string[0]; updates.onlineGalaxyNames = new string[0];

		// The hint line.
		var hints = Make("Instructions", null, typeof(GUIText), typeof(Instructions));
		hints.GetComponent<Instructions>().sideA = false;

		// The tutorial stages.
		var sam = Make("SelectorsActivationManager", null, typeof(SelectorsActivationManager)).GetComponent<SelectorsActivationManager>();
		// Eight tutorial stages, each listing the inputs it makes active; the last stage lists
		// none.
		sam.activeStageSelectors = new[]
		{
			Inputs(power),
			Inputs(monitorSwitches.switches.Concat(new[] { sounds, musics }).ToArray()),
			Inputs(rotX, rotY, panX, panY, findShip, lights, visibility),
			Inputs(floppySide, levelStarter),
			Inputs(enginePower),
			Inputs(starter),
			Inputs(findDestination),
			Inputs()
		};
		// Three inputs are needed to move between stages: power, the map monitor switch and
		// lights.
		sam.stageInputsNeeded = new[] { Inputs(power), Inputs(monitorSwitches.switches[0]), Inputs(lights) };
		sam.debugInputs = Inputs();

		// The star name on the name monitor.
		nameText.transform.parent = console;
		nameText.transform.localPosition = new Vector3(0, -0.25f, 0);
		nameText.transform.localScale = new Vector3(0.4f, 0.1f, 0.05f);
		var nameSelector = nameText.GetComponent<Selector>();
		// With no renderers and no material indexes, this selector's Rendering changes no
		// materials.
		nameSelector.rendering = new Rendering { activeMat = activeSelectorMat, unactiveMat = unactiveSelectorMat, selectorRenderers = new Renderer[0], materialIndex = new int[0] };
		nameSelector.selectorType = selectorTypes.type;
		var naming = nameText.GetComponent<EditableTextMesh>();
		naming.selector = nameSelector; naming.galaxyUpdates = updates; naming.planetData = planet;
		naming.monitorSwitches = monitorSwitches; naming.systemOn = systemOn;
		naming.activeColor = Color.white; naming.unactiveColor = Color.black; naming.specialTextColor = Color.yellow;
		// Collects the selector of every input in the stages, in stage order. Controls outside the
		// stages, such as exit, online and update, are not included.
		naming.allSelectors = sam.activeStageSelectors.SelectMany(s => s.inputs).Select(im => im.selector).ToArray();
		naming.instructionsGUIText = hints.GetComponent<GUIText>();
		naming.textMonitor = monitorSwitches.monitors[2];
		naming.monitorMaterial = monitorSwitches.activeMonitorMat; naming.activeMonitorMaterial = Mat(Color.white); naming.monitorBlackMaterial = monitorSwitches.unactiveMonitorMat;
		naming.errorSound = planet.errorSound; naming.confirmNameSound = ConsoleSound("ConfirmNameSound", console, 1);
		naming.gameCamera = camera;
		naming.whiteWall = PrefabWith("WhiteWall");

		// The cursor and the selection of controls.
		var cursor = Make("CursorManager", null, typeof(CursorManager), typeof(SystemSelector));
		var cursorManager = cursor.GetComponent<CursorManager>();
		cursorManager.selectionTexture = Make("SelectionTexture", null, typeof(GUITexture)).GetComponent<GUITexture>();
		// The cursor gets six textures, six joypad textures and seven mouse textures, each 32 by
		// 32.
		cursorManager.textureTypes = Enumerable.Range(0, 6).Select(i => new Texture2D(32, 32)).ToArray();
		cursorManager.joypadTextureTypes = Enumerable.Range(0, 6).Select(i => new Texture2D(32, 32)).ToArray();
		cursorManager.mouseTypes = Enumerable.Range(0, 7).Select(i => new Texture2D(32, 32)).ToArray();
		// The cursor can select the listed controls in creation order, then the five unlisted
		// selectors named here.
		cursorManager.selectors = consoleSelectors.Concat(new[] { exitLid.selector, exitButton.selector, checkButton.selector, updateButton.selector, nameSelector }).ToArray();
		var systemSelector = cursor.GetComponent<SystemSelector>();
		systemSelector.cursorManager = cursorManager; systemSelector.editTextMesh = naming;

		Make("SaveOnQuit", null, typeof(SaveOnQuit)).GetComponent<SaveOnQuit>().navigation = true;

		// The mission, last so that the controls it reads have their outputs of the frame: the galaxy, the map and the ship.
		var mm = Make("MissionManager", null, typeof(MissionManager)).GetComponent<MissionManager>();
		// One chained assignment gives the same MissionManager to the camera rotation, planet
		// data, galaxy updates and star name editor.
		rotate.missionManager = planet.missionManager = updates.missionManager = naming.starSystem = mm;
		mm.playerTransform = player.transform;
		mm.myCamera = camera;
		mm.starMat = Mat(Color.white); mm.outerStarMat = Mat(Color.white);
		mm.star = PrefabWith("Star", typeof(StarBillboard), typeof(StarData));
		mm.star.renderer.sharedMaterial = mm.starMat;
		mm.outerStar = PrefabWith("OuterStar", typeof(OuterStarBillboard), typeof(StarData));
		mm.outerStar.renderer.sharedMaterial = mm.outerStarMat;
		mm.pointerMaterial = Mat(Color.white);
		mm.pointer = PrefabWith("Pointer");
		mm.pointer.renderer.sharedMaterial = mm.pointerMaterial;
		mm.playerIcon = PrefabWith("PlayerIcon");
		var iconMark = Visible("PlayerIconMark", null);
		// The mark is built in the scene and then moved under the player icon prefab object.
		iconMark.transform.parent = mm.playerIcon.transform;
		mm.selectionPointer = PrefabWith("SelectionPointer");
		mm.destinationPointer = PrefabWith("DestinationPointer");
		mm.mirrorMoonPointer = PrefabWith("SkyPointer");
		mm.monitor = monitor;
		// Seven travel texts go under the travel monitor and three fuel texts under the fuel
		// monitor, in the order of their names.
		mm.travelDescription = new[] { "TravelSource", "TravelTarget", "TravelDistance", "TravelTime", "TravelDestination", "DestinationTime", "SeedCode" }.Select(n => Text(n, monitorSwitches.monitors[1].transform)).ToArray();
		mm.fuelDescription = new[] { "FuelUnits", "FuelCost", "EngineSpeed" }.Select(n => Text(n, monitorSwitches.monitors[3].transform)).ToArray();
		mm.discCompletionDescription = planet.discMonitor.completionText;
		mm.planetData = planet; mm.galaxyUpdates = updates; mm.SAM = sam; mm.monitorSwitches = monitorSwitches;
		mm.visitedColor = new Color(1, 0.5f, 0, 1);
		mm.visitedMaterial = Mat(Color.black); mm.landedMaterial = Mat(Color.green); mm.nightLandedMaterial = Mat(Color.yellow);
		mm.destinationLineMaterial = Mat(Color.white); mm.travelLineMaterial = Mat(Color.white);
		// The eco-friendly inputs are the lights switch followed by the five monitor switches.
		mm.ecoFriendlyInputs = new[] { lights }.Concat(monitorSwitches.switches).ToArray();
		// The spaceship bundles the engine power and starter inputs with the fuel bar and a
		// recharge time of 60.
		mm.spaceship = new Spaceship { engine = new Engine { power = enginePower, starter = starter }, fuel = new Fuel { bar = fuelBar, rechargeTime = 60 } };
		mm.monitorControls = new MonitorControls { panX = panX, panY = panY, rotX = rotX, rotY = rotY, findSpaceship = findShip, findTravelDestination = findDestination };
		mm.visibilitySwitch = visibility; mm.lightsButton = lights;
		mm.rotateSound = ConsoleSound("RotateSound", console, 1, true); mm.panSound = ConsoleSound("PanSound", console, 1, true);
		mm.chargeBar = chargeBar;
		// Both curves are linear, from (0, 0) to (1, 1).
		mm.fovCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		mm.fovCurveStop = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		mm.mapMonitoInput = monitorSwitches.switches[0]; mm.mapMonitorRenderer = monitorSwitches.monitors[0];
		mm.statsMonitoInput = monitorSwitches.switches[1]; mm.statsMonitorRenderer = monitorSwitches.monitors[1];
	}
}
