// SIDEB: a planet made from the reached star. The builder lays out the parts SideBGenarator places, sizes and wires.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each call makes a new builder, so its fields hold only the objects of that one build.
	/// </summary>
	public static void BuildSIDEB() { new SideBBuilder().Build(); }

	/// <summary>
	/// The fields carry objects that several helpers need, so Build must set them first. Mesh falls
	/// back to plain, Artefact uses artefactIngame, Swap and BeaconKey read playerCollider, Weapon
	/// reads gun, and BeaconKey reads shoot.
	/// </summary>
	class SideBBuilder
	{
		Material artefactIngame, plain;
		Transform planet, moon, player;
		Collider playerCollider;
		Camera cam;
		SideBGenarator gen;
		ShootBeacon shoot;
		GameObject gun;

		/// <summary>
		/// Shorthand for a colour, with alpha defaulting to 1.
		/// </summary>
		static Color C(float r, float g, float b, float a = 1f) { return new Color(r, g, b, a); }

		/// <summary>
		/// This Mat takes a colour instead of an alpha. Because it is declared in the nested class,
		/// every Mat call inside the builder resolves to it rather than to the outer one.
		/// </summary>
		static Material Mat(string name, Color color)
		{
			var m = new Material(Shader.Find("Diffuse")) { name = name };
			m.color = color;
			return m;
		}

		/// <summary>
		/// Unlike SideA's Body, the parent is given at creation and local is a local position, so
		/// children follow wherever their parent is. With mat null the plain field is used, which
		/// is still null if Build has not set it yet.
		/// </summary>
		GameObject Mesh(string name, Transform parent, Vector3 local, Material mat = null, params Type[] more)
		{
			var go = Make(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
			foreach (Type t in more) go.AddComponent(t);
			go.GetComponent<MeshFilter>().sharedMesh = new UnityEngine.Mesh();
			go.GetComponent<MeshRenderer>().sharedMaterial = mat ?? plain;
			go.transform.localPosition = local;
			return go;
		}

		/// <summary>
		/// Every clip is 1 second long and registered under its name. names must hold at least one
		/// entry, because the first becomes the default clip. The clips come back in the order
		/// named, and callers rely on this when indexing.
		/// </summary>
		static AnimationClip[] Clips(GameObject go, params string[] names)
		{
			var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			var clips = new AnimationClip[names.Length];
			for (int i = 0; i < names.Length; i++) anim.AddClip(clips[i] = StandIn.Clip(names[i], 1f), names[i]);
			anim.clip = clips[0];
			return clips;
		}

		static DynamicElement Dyn(GameObject target, float min, float max, float def, Vector3 axis, bool integer = false)
		{
			// mmDistanceRange is the same -1 to 10000 for every element; only the other values
			// vary. For example, planetSize allows 2.9 to 3.1 around a default of 3 on the x axis.
			return new DynamicElement { isEnabled = true, myObject = target, myRange = new DynamicRange { rMin = min, rMax = max }, defaultValue = def,
				myAxis = axis, integerRange = integer, mmDistanceRange = new DynamicRange { rMin = -1, rMax = 10000 } };
		}

		// A building pivot at the planet's (or moon's) centre with the building on its surface as child 0.
		Transform House(string name)
		{
			// Child 0 of every pivot is its building, 3 units up, with a solid box collider. Keys,
			// HouseOfMove, fuel parts and the generator's surface lists all reach the building
			// through GetChild(0), so nothing may be added to the pivot before it.
			var pivot = Make(name).transform;
			Mesh(name + "Building", pivot, new Vector3(0, 3, 0), null, typeof(BoxCollider));
			// Pivots start inactive, so everything under them, including active keys, stays hidden
			// until the pivot is switched on.
			pivot.gameObject.SetActive(false);
			return pivot;
		}

		WeaponSwapAnimation Swap(GameObject key, Transform weapon)
		{
			// Here the key itself is the animated object, whereas SideA animates a separate model
			// under the key holder.
			var swap = key.AddComponent<WeaponSwapAnimation>();
			swap.animatedObject = key.transform;
			swap.targetObject = weapon;
			swap.playerCollider = playerCollider;
			return swap;
		}

		Transform Weapon(string name)
		{
			// Each weapon sits at local (0.1, -0.1, 0.3) under the gun, with its own white
			// material and its renderer off; gun must already be set.
			var w = Mesh(name, gun.transform, new Vector3(0.1f, -0.1f, 0.3f), Mat("gun " + name, Color.white));
			w.GetComponent<Renderer>().enabled = false;
			return w.transform;
		}

		KeyOfBeacon BeaconKey(string name, Transform house, BeaconType type, Transform weapon, bool active)
		{
			// The key is a child of the house's building, 0.2 above it, with a non-trigger box
			// collider. Several keys may share one building and one weapon, as the normal and flux
			// beacon keys do.
			var key = Mesh(name, house, new Vector3(0, 0.2f, 0), null, typeof(BoxCollider), typeof(KeyOfBeacon));
			var k = key.GetComponent<KeyOfBeacon>();
			k.shoot = shoot; k.keyOfBeconWeapon = weapon; k.beaconType = type; k.playerCollider = playerCollider;
			k.pickupaudio = Audio(name + " Pickup", key.transform, "pickup", 1, false, false);
			k.weaponSwap = Swap(key, weapon);
			// active sets only the key's own state; the key still shows only when its house pivot
			// is active.
			key.SetActive(active);
			return k;
		}

		FuelPalaceScript Fuel(Transform building)
		{
			// Adds three parts stacked at heights 0, 0.1 and 0.2 under the building.
			var fuel = building.gameObject.AddComponent<FuelPalaceScript>();
			fuel.buildingBottom = Mesh(building.name + "Bottom", building, Vector3.zero).transform;
			fuel.buildingMiddle = Mesh(building.name + "Middle", building, new Vector3(0, 0.1f, 0)).transform;
			fuel.buildingTop = Mesh(building.name + "Top", building, new Vector3(0, 0.2f, 0)).transform;
			return fuel;
		}

		GameObject Artefact(string name, Rarity rarity, MirrorMoonIndicator indicator, int season)
		{
			var prefab = StandIn.Prefab(name);
			// The prefab holds ArtefactProperties, and the visible body sits 3 up with the ingame
			// artefact material and a sphere collider. Only Constellations and Distance add parts
			// here: Constellations gets three clips in the order idle, open, pingpong, and
			// Distance gets five indicator renderers stacked 0.05 apart, from 0 to 0.2. Palette
			// and No get nothing extra.
			var props = prefab.AddComponent<ArtefactProperties>();
			props.rarity = rarity; props.indicator = indicator; props.fromSeason = season;
			var body = Mesh(name + " Body", prefab.transform, new Vector3(0, 3, 0), artefactIngame, typeof(SphereCollider));
			if (indicator == MirrorMoonIndicator.Constellations)
			{
				var ca = body.AddComponent<ConstellationArtefact>();
				AnimationClip[] clips = Clips(body, "constellation idle", "constellation open", "constellation pingpong");
				ca.animationIdle = clips[0]; ca.animationOpen = clips[1]; ca.animationPingPong = clips[2];
				ca.open = Mat("constellation open", C(1, 1, 0.6f)); ca.closed = Mat("constellation closed", C(0.3f, 0.3f, 0.3f));
			}
			if (indicator == MirrorMoonIndicator.Distance)
			{
				var indicators = new Renderer[5];
				for (int i = 0; i < indicators.Length; i++) indicators[i] = Mesh(name + " Indicator" + i, body.transform, new Vector3(0, 0.05f * i, 0)).GetComponent<Renderer>();
				body.AddComponent<DistanceArtifact>().indicators = indicators;
			}
			return prefab;
		}

		GameObject Effect(string name, bool onChild)
		{
			var prefab = StandIn.Prefab(name);
			// With onChild the particle system goes on a child named name + " Particles";
			// otherwise it goes on the prefab itself. The additive material is set on the Renderer
			// of that same object, with one new material per effect.
			var holder = onChild ? Make(name + " Particles", prefab.transform) : prefab;
			holder.AddComponent<ParticleSystem>();
			holder.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive")) { name = name };
			return prefab;
		}

		RotateAround Satellites(string name, Transform around)
		{
			// The holder has no parent; only parentPlanet ties it to the planet or the moon.
			var sat = Make(name, null, typeof(RotateAround)).GetComponent<RotateAround>();
			sat.parentPlanet = around;
			// Four bodies at local heights 4 to 7, each turning about y.
			for (int i = 0; i < 4; i++) Mesh(name + i, sat.transform, new Vector3(0, 4 + i, 0), null, typeof(RotateAroundAxis)).GetComponent<RotateAroundAxis>().yAxis = true;
			// All four bodies and the holder start inactive.
			foreach (Transform part in sat.transform) part.gameObject.SetActive(false);
			sat.gameObject.SetActive(false);
			return sat;
		}

		public void Build()
		{
			// These two must come first: every later Mesh without a material falls back to plain,
			// and Artefact uses artefactIngame.
			plain = Mat("rock", C(0.5f, 0.5f, 0.5f));
			artefactIngame = Mat("artefact ingame", C(1, 1, 1, 0.8f));
			artefactIngame.SetColor("_Emission", Color.white);
			var starMat = Mat("stars", Color.white);
			var outerStarMat = Mat("outer stars", Color.white);

			// First, so that leaving hands the kept stars back (GalaxyGenerator.OnDestroy) before the planet goes.
			var galaxy = Make("GalaxyGenerator", null, typeof(GalaxyGenerator)).GetComponent<GalaxyGenerator>();
			Make("SaveOnQuit", null, typeof(SaveOnQuit));
			// The world turns under the player: the planet is its root.
			planet = Make("Planet", null, typeof(SphereCollider), typeof(PlayerWalk)).transform;
			// Layer 14, the same number SideA names PlanetLayer.
			planet.gameObject.layer = 14;
			// This mesh's material is later read back as the generator's planetIngame.
			var planetMesh = Mesh("PlanetMesh", planet, Vector3.zero, Mat("planet ingame", C(0.5f, 0.5f, 0.5f)));

			player = Make("Player", null, typeof(BoxCollider)).transform;
			player.position = new Vector3(0, 3.45f, 0);
			// playerCollider is set here, before any Swap or BeaconKey call reads it.
			playerCollider = player.GetComponent<Collider>();
			cam = MainCamera();
			cam.transform.parent = player;
			cam.transform.localPosition = Vector3.zero;
			// Pitched 30 degrees about x relative to the player, which points the view downward:
			// forward becomes about (0, -0.5, 0.87).
			cam.transform.localEulerAngles = new Vector3(30, 0, 0);
			Make("Instructions", null, typeof(GUIText), typeof(Instructions)).GetComponent<Instructions>().sideA = false;

			var star = StandIn.Prefab("Star");
			star.AddComponent<StarBillboard>(); star.AddComponent<StarData>();
			galaxy.star = star; galaxy.planet = planet;
			// The generator is created early because the fuel sphere and Cheat need it; its fields
			// are filled at the end.
			gen = Make("SideBGenerator", null, typeof(SideBGenarator)).GetComponent<SideBGenarator>();
			var levelManager = Make("LevelManager", null, typeof(LevelManager), typeof(LoadLevel)).GetComponent<LevelManager>();
			levelManager.sideA = false;
			levelManager.planet = planet;
			levelManager.audioBells = Audio("PillarBells", levelManager.transform, "pillar bells", 8, false, false);
			var loadLevel = levelManager.GetComponent<LoadLevel>();
			loadLevel.fade = Fade();
			// One inactive holder carries the three leave components that LevelManager,
			// EclipseManager and Cheat refer to.
			var leave = Make("SideAExits");
			levelManager.leaveBeacon = leave.AddComponent<LeaveBeacon>();
			levelManager.leaveRotate = leave.AddComponent<LeaveRotate>();
			levelManager.leaveMove = leave.AddComponent<LeaveMove>();
			leave.SetActive(false);

			// Moon, atmosphere and sun hang from the planet; the moon pivot turns and revolves.
			var moonPivot = Make("MoonPivot", planet, typeof(MoonRotation), typeof(MoonDetachMove));
			// The moon pivot hangs from the planet, 12 ahead and 0.6 up.
			moonPivot.transform.localPosition = new Vector3(0, 0.6f, 12);
			moonPivot.GetComponent<MoonRotation>().enabled = false;
			moon = Make("Moon", moonPivot.transform, typeof(SphereCollider)).transform;
			moon.localPosition = Vector3.zero;
			((SphereCollider)moon.collider).radius = 0.15f;
			// Layer 9, the number handed to EclipseManager.moonlayer; SideA names it MoonLayer.
			moon.gameObject.layer = 9;
			var mirrorMesh = Mesh("MoonMesh", moon, Vector3.zero, Mat("moon", C(0.5f, 0.5f, 0.5f)));
			// The atmosphere is a sibling of the moon pivot at the same local spot, not its child,
			// so the pivot's rotation does not carry it. It has its own MoonDetachMove.
			var atmo = Mesh("MoonAtmosphere", planet, new Vector3(0, 0.6f, 12), Mat("atmosphere", Color.white), typeof(MoonDetachMove));
			// The material comes new from Mat, so this colour affects only the atmosphere.
			atmo.GetComponent<Renderer>().sharedMaterial.SetColor("_AtmoColor", Color.white);
			var sunPivot = Make("SunPivot", planet).transform;
			var sun = Make("Sun", sunPivot, typeof(LensFlare), typeof(EclipseManager));
			// The sun sits 25 along its pivot's z axis, so turning the pivot moves the sun around
			// the planet.
			sun.transform.localPosition = new Vector3(0, 0, 25);
			var eclipse = sun.GetComponent<EclipseManager>();

			var carrier = Make("MoonCarrier", planet).transform;
			// Both movers share one carrier under the planet, whereas SideA gives the moon and the
			// atmosphere a pivot each.
			foreach (GameObject mover in new[] { moonPivot, atmo })
			{
				var detach = mover.GetComponent<MoonDetachMove>();
				detach.planetMain = planet; detach.sun = sun.transform; detach.eclipseManager = eclipse; detach.cam = cam; detach.moonCarrier = carrier;
				detach.audio1 = Audio(mover.name + " Denied", mover.transform, "denied", 1, false, false);
			}

			var pointer = Make("MoonPointer", null, typeof(MoonPointer));
			pointer.GetComponent<MoonPointer>().punta = Mesh("MoonPointerTip", pointer.transform, Vector3.zero).GetComponent<Renderer>();

			var rocks = Make("Rocks", null, typeof(Rocks)).GetComponent<Rocks>();
			var rockPrefab = StandIn.Prefab("Rock");
			Mesh("RockMesh", rockPrefab.transform, Vector3.zero, null, typeof(Animation), typeof(BoxCollider));
			// Clips is given child 0 of the rock prefab, where RockMesh was just added. idle comes
			// first, so it is the default clip.
			AnimationClip[] rockClips = Clips(rockPrefab.transform.GetChild(0).gameObject, "rock idle", "rock floating");
			rocks.rockPrefabArray = new[] { rockPrefab };
			rocks.rockNum = 60;
			rocks.rockIdleAnim = rockClips[0]; rocks.rockFloatingAnim = rockClips[1];
			rocks.otherPlanet = moon; rocks.player = player; rocks.planetCollider = planet.GetComponent<Collider>();
			((SphereCollider)rocks.planetCollider).radius = 1;
			// An empty holder with no parent, the moon-side partner of rocks in the generator's
			// lists.
			var moonRocks = Make("MoonRocks").transform;

			// The gun and its keys.
			gun = Make("Gun", cam.transform, typeof(ShootBeacon));
			// The gun sits at the camera's origin, so it follows the camera's 30-degree pitch.
			gun.transform.localPosition = Vector3.zero;
			shoot = gun.GetComponent<ShootBeacon>();
			shoot.levelManager = levelManager; shoot.mirror = moon; shoot.planet = planet; shoot.player = player; shoot.cam = cam;
			shoot.shootaudio = Audio("ShootAudio", gun.transform, "shoot", 0.3f, false, false);
			// 4410 samples at 44100 Hz is a tenth of a second for each clip.
			shoot.shootLocalAudio = AudioClip.Create("shoot local", 4410, 1, 44100, false);
			shoot.shootFluxAudio = AudioClip.Create("shoot flux", 4410, 1, 44100, false);
			var beacon = StandIn.Prefab("Beacon");
			beacon.AddComponent<BeaconBehavior>();
			var localBeacon = StandIn.Prefab("LocalBeacon");
			localBeacon.AddComponent<LocalBeaconBehavior>();
			var projectile = StandIn.Prefab("BeaconProjectile");
			projectile.AddComponent<Rigidbody>();
			projectile.AddComponent<BeaconSpawner>().beacon = beacon;
			shoot.projectile = projectile; shoot.localBeacon = localBeacon;
			// Weapon reads the gun field set above; all four weapons are children of the gun.
			Transform rotationWeapon = Weapon("RotationWeapon"), beaconWeapon = Weapon("BeaconWeapon"), localWeapon = Weapon("LocalBeaconWeapon"), moveWeapon = Weapon("MoveWeapon");
			// Deactivating the gun also hides all four weapons.
			gun.SetActive(false);

			// Planet-side pivots, paired in order with the moon-side ones below; the generator's
			// lists keep the same order.
			Transform houseOfRotation = House("HouseOfRotation"), houseOfBeacon = House("HouseOfBeacon"),
				houseOfLocal = House("HouseOfLocalBeacon"), houseOfMove = House("HouseOfMove"),
				houseOfTrail = House("HouseOfTrail"), fuelObject = House("Fuel");
			Transform rotationPointer = House("HouseOfRotationPointer"), beaconPointer = House("HouseOfBeaconPointer"),
				localPointer = House("HouseOfLocalBeaconPointer"), movePointer = House("HouseOfMovePointer"),
				trailPointer = House("HouseOfTrailPointer"), moonFuelObject = House("MoonFuel");

			var rotationKey = Mesh("KeyOfRotation", houseOfRotation.GetChild(0), new Vector3(0, 0.2f, 0), null, typeof(BoxCollider), typeof(KeyOfRotation)).GetComponent<KeyOfRotation>();
			rotationKey.player = player; rotationKey.mirrorRotate = moonPivot.GetComponent<MoonRotation>(); rotationKey.keyOfRotationWeapon = rotationWeapon;
			rotationKey.playerCollider = playerCollider; rotationKey.pickupaudio = Audio("RotationPickup", rotationKey.transform, "pickup", 1, false, false);
			rotationKey.weaponSwap = Swap(rotationKey.gameObject, rotationWeapon);
			// The normal and flux keys share the beacon house building and the beacon weapon, and
			// both start inactive; only the local key starts active.
			var keyNormal = BeaconKey("KeyOfBeacon", houseOfBeacon.GetChild(0), BeaconType.Normal, beaconWeapon, false);
			var keyFlux = BeaconKey("KeyOfBeaconFlux", houseOfBeacon.GetChild(0), BeaconType.Flux, beaconWeapon, false);
			var keyLocal = BeaconKey("KeyOfLocalBeacon", houseOfLocal.GetChild(0), BeaconType.Local, localWeapon, true);

			var moveHouse = houseOfMove.GetChild(0).gameObject.AddComponent<HouseOfMove>();
			// actualHouse is the planet house's own transform; the moon copy below points at this
			// same planet house.
			moveHouse.actualHouse = moveHouse.transform; moveHouse.isOnMoon = false; moveHouse.eclipseManager = eclipse;
			moveHouse.open = Mat("move open", Color.white);
			moveHouse.audio1 = Audio("MoveHouseOpen", moveHouse.transform, "open", 1, false, false);
			Clips(moveHouse.gameObject, "movePalace open");
			// The open clip is registered as the default but must not play when the object is
			// enabled.
			moveHouse.GetComponent<Animation>().playAutomatically = false;
			var moveKey = Mesh("KeyOfMove", moveHouse.transform, new Vector3(0, 0.2f, 0), null, typeof(BoxCollider), typeof(KeyOfMove)).GetComponent<KeyOfMove>();
			moveKey.keyOfMoveWeapon = moveWeapon; moveKey.playerCollider = playerCollider;
			moveKey.detatchMoon = moonPivot.GetComponent<MoonDetachMove>(); moveKey.detatchAtmosphere = atmo.GetComponent<MoonDetachMove>();
			moveKey.pickupaudio = Audio("MovePickup", moveKey.transform, "pickup", 1, false, false);
			moveKey.weaponSwap = Swap(moveKey.gameObject, moveWeapon);
			// The move key starts inactive; both the planet house and the moon copy name it as
			// their key.
			moveKey.gameObject.SetActive(false);
			moveHouse.key = moveKey.gameObject;
			var moonMoveHouse = movePointer.GetChild(0).gameObject.AddComponent<HouseOfMove>();
			moonMoveHouse.actualHouse = moveHouse.transform; moonMoveHouse.key = moveKey.gameObject; moonMoveHouse.eclipseManager = eclipse;
			// The moon copy shares the planet house's open material and audio source.
			moonMoveHouse.open = moveHouse.open; moonMoveHouse.audio1 = moveHouse.audio1;
			shoot.houseOfMove = moveHouse;

			// The fuel building with its sphere; the moon has a copy without one.
			var fuelPalace = Fuel(fuelObject.GetChild(0));
			// The moon fuel building gets the same three parts but no sphere, and its script is
			// not kept.
			Fuel(moonFuelObject.GetChild(0));
			// The sphere sits at 0.3, above the top part at 0.2.
			var sphere = Mesh("FuelSphere", fuelObject.GetChild(0), new Vector3(0, 0.3f, 0), Mat("sphere", Color.white), typeof(Animation), typeof(SideBRechargeFuel));
			var recharge = sphere.GetComponent<SideBRechargeFuel>();
			// Order matters: index 0 is idle close, 1 is idle open and 2 is close.
			AnimationClip[] sphereClips = Clips(sphere, "sphere idle close", "sphere idle open", "sphere close");
			recharge.idleClose = sphereClips[0]; recharge.idleOpen = sphereClips[1]; recharge.animationClose = sphereClips[2];
			recharge.sphere = sphere.transform; recharge.player = player; recharge.cam = cam; recharge.sideBGenerator = gen;
			recharge.myAudio = Audio("SphereAudio", sphere.transform, "sphere static", 2, true, false);
			// The static clip is the one the Audio helper just put on the source.
			recharge.clipStaticSphere = recharge.myAudio.clip;
			// 44100 samples is 1 second; the explode clips, at 88200 samples, are 2 seconds each.
			recharge.clipSphereClose = AudioClip.Create("sphere close", 44100, 1, 44100, false);
			recharge.sphereExplodeNew = AudioClip.Create("sphere explode new", 88200, 1, 44100, false);
			recharge.sphereExplodeOld = AudioClip.Create("sphere explode old", 88200, 1, 44100, false);
			var guides = planet.gameObject.AddComponent<Guides>();
			// target is the fuel pivot, not its building.
			guides.planet = planet; guides.target = fuelObject;

			var ending = Make("Ending", null, typeof(Ending)).GetComponent<Ending>();
			ending.lens = sun.GetComponent<LensFlare>(); ending.fuelPalace = fuelPalace; ending.shootBeacon = shoot;
			// The ending gets the fuel building's script, and the sphere gets the ending.
			recharge.ending = ending;

			// The beacon trail: one trail aims at the building that draws it, the other at a spot of its own.
			var trailParent = Make("Trails").transform;
			var decoy = Make("TrailDecoy", trailParent).transform;
			// The two trails share the start, planet, moon, level manager, local beacon and shoot
			// sound. Only the second gets an explicit target, a box collider under the decoy.
			for (int i = 0; i < 2; i++)
			{
				var trail = Make("BeaconTrail" + i, trailParent, typeof(AutoBeaconTrail)).GetComponent<AutoBeaconTrail>();
				trail.start = houseOfTrail.GetChild(0); trail.planet = planet; trail.mirror = moon; trail.levelManager = levelManager;
				trail.localBeacon = localBeacon; trail.shootLocalAudio = shoot.shootLocalAudio; trail.carrierSpeed = 20;
				if (i == 1) trail.target = Make("TrailDecoyTarget", decoy, typeof(BoxCollider)).transform;
			}
			// The whole trail group starts inactive.
			trailParent.gameObject.SetActive(false);

			var constellations = Make("Constellations", planet, typeof(Constellations)).GetComponent<Constellations>();
			// The component starts disabled while its fields are still filled in below.
			constellations.enabled = false;
			constellations.mirror = moon.gameObject; constellations.planet = planet; constellations.galaxyGenerator = galaxy;
			constellations.lineMaterial = Mat("constellation line", Color.white);
			constellations.clusterRadius = 400; constellations.minStarDist = 5; constellations.maxLineLength = 25;
			constellations.constLabel = StandIn.Prefab("ConstellationLabel");
			// The label prefab carries GUIText plus TEXTFOLLOW.
			constellations.constLabel.AddComponent<GUIText>(); constellations.constLabel.AddComponent<TEXTFOLLOW>();

			// SKY is the player camera here, whereas SideA uses a separate sky camera; moonlayer 9
			// matches the moon's layer.
			eclipse.levelManager = levelManager; eclipse.SKY = cam; eclipse.playerpos = player; eclipse.moonlayer = 9;
			eclipse.stars = starMat; eclipse.outerstars = outerStarMat; eclipse.artefactsMaterial = artefactIngame;
			eclipse.starConstellation = Mat("star constellation", Color.white); eclipse.planetConstellation = Mat("planet constellation", Color.white);
			// Buildings and pillars get empty arrays rather than being left unset.
			eclipse.puntatore = pointer.GetComponent<MoonPointer>(); eclipse.planetBuildings = new Transform[0]; eclipse.moonBuildings = new Transform[0];
			eclipse.pillars = new Renderer[0]; eclipse.rocks = rocks; eclipse.constellations = constellations; eclipse.loadLevel = loadLevel;
			eclipse.leaveBeacon = levelManager.leaveBeacon; eclipse.leaveMove = levelManager.leaveMove;
			// skyColorDay is not assigned here.
			eclipse.skyColorNight = C(0, 0, 0.05f); eclipse.ambientColorDay = C(0.5f, 0.5f, 0.5f); eclipse.ambientColorNight = C(0.1f, 0.1f, 0.2f);

			var cheat = Make("Cheat", null, typeof(Cheat)).GetComponent<Cheat>();
			cheat.levelManager = levelManager; cheat.gun = gun; cheat.rotationArtifact = rotationKey; cheat.beaconArtifact = keyNormal;
			// Cheat gets a new, empty Pillars object.
			cheat.localBeaconArtifact = keyLocal; cheat.moveArtifact = moveKey; cheat.houseOfMove = moveHouse; cheat.pillars = Make("Pillars").transform;
			cheat.leaveBeacon = levelManager.leaveBeacon; cheat.leaveMove = levelManager.leaveMove; cheat.leaveRotate = levelManager.leaveRotate;
			cheat.rocks = rocks; cheat.loadLevel = loadLevel; cheat.sideBGen = gen;

			var autoPivot = Make("AutoDetectorPivot").transform;
			// The auto detector pivot is tilted 10 degrees about x.
			autoPivot.localEulerAngles = new Vector3(10, 0, 0);
			var mmPointer = StandIn.Prefab("MirrorMoonPointer");
			Mesh("MirrorMoonPointerMesh", mmPointer.transform, Vector3.zero, null, typeof(RotateSonar));

			// Five hex strings and five colours, all still empty or default.
			gen.cheat = new SideBCheat { paletteHex = new string[5], paletteColors = new Palette { palette = new Color[5] } };
			gen.levelValues = new LevelValues();
			// The planet and moon lists pair by index: rocks with moonRocks, then rotation,
			// beacon, local beacon, move, trail and fuel. trailParent has no moon partner, so the
			// planet list is one longer.
			gen.planetObjects = new[] { rocks.transform, houseOfRotation, houseOfBeacon, houseOfLocal, houseOfMove, houseOfTrail, fuelObject, trailParent };
			gen.moonObjects = new[] { moonRocks, rotationPointer, beaconPointer, localPointer, movePointer, trailPointer, moonFuelObject };
			// The surface lists take child 0 of each pivot, that is, the building, in the same
			// order.
			gen.planetSurfaceObjects = new[] { houseOfRotation, houseOfBeacon, houseOfLocal, houseOfMove, houseOfTrail, fuelObject }.Select(t => t.GetChild(0)).ToArray();
			gen.moonSurfaceObjects = new[] { rotationPointer, beaconPointer, localPointer, movePointer, trailPointer, moonFuelObject }.Select(t => t.GetChild(0)).ToArray();
			gen.artefactsParent = Make("Artefacts", moon).transform;
			// Weights of 60, 30 and 10 sum to 100.
			gen.artefactRarity = new ArtefactRarity { common = 60, uncommon = 30, rare = 10 };
			gen.moon = moon; gen.planet = planet;
			// Nine artefacts; only the Crystal and the Monolith have season 1.
			gen.specialObject = new[] {
				Artefact("Obelisk", Rarity.PuzzleCommon, MirrorMoonIndicator.No, 0), Artefact("Arch", Rarity.PuzzleCommon, MirrorMoonIndicator.No, 0),
				Artefact("Spire", Rarity.PuzzleUncommon, MirrorMoonIndicator.No, 0), Artefact("Crystal", Rarity.PuzzleRare, MirrorMoonIndicator.No, 1),
				Artefact("Totem", Rarity.ExtraCommon, MirrorMoonIndicator.No, 0), Artefact("Astrolabe", Rarity.ExtraCommon, MirrorMoonIndicator.Constellations, 0),
				Artefact("Prism", Rarity.ExtraUncommon, MirrorMoonIndicator.Palette, 0), Artefact("Sextant", Rarity.ExtraUncommon, MirrorMoonIndicator.Distance, 0),
				Artefact("Monolith", Rarity.ExtraRare, MirrorMoonIndicator.No, 1) };
			gen.fuelObject = fuelObject; gen.moonFuelObject = moonFuelObject; gen.fuelSphere = recharge;
			gen.moonPivot = moonPivot.transform; gen.atmoMoonPivot = atmo.transform; gen.sunPivot = sunPivot;
			gen.planetSatellite = Satellites("PlanetSatellites", planet); gen.moonSatellite = Satellites("MoonSatellites", moon);
			// Concat builds new arrays with each satellite group appended last, so the planet's
			// satellites end planetObjects and the moon's end moonObjects.
			gen.planetObjects = gen.planetObjects.Concat(new[] { gen.planetSatellite.transform }).ToArray();
			gen.moonObjects = gen.moonObjects.Concat(new[] { gen.moonSatellite.transform }).ToArray();
			gen.rocks = rocks;
			gen.autoDetectorPivot = autoPivot;
			// The palettes hold 5, 6 and 5 colours.
			gen.mmPalettes = new[] {
				new Palette { palette = new[] { C(0.8f, 0.3f, 0.2f), C(0.1f, 0.1f, 0.3f), C(1, 0.8f, 0.2f), C(0.2f, 0.9f, 0.7f), C(0.9f, 0.9f, 1) } },
				new Palette { palette = new[] { C(0.2f, 0.5f, 0.3f), C(0.3f, 0.1f, 0.1f), C(0.9f, 0.4f, 0.9f), C(0.4f, 0.6f, 1), C(1, 1, 0.6f), C(0.6f, 1, 0.6f) } },
				new Palette { palette = new[] { C(0.5f, 0.5f, 0.6f), C(0.05f, 0.05f, 0.1f), C(1, 0.5f, 0.3f), C(0.3f, 1, 1), C(1, 1, 1) } } };
			gen.planetSize = Dyn(planet.gameObject, 2.9f, 3.1f, 3, new Vector3(1, 0, 0));
			// The moon's size runs 1 to 12 with a default of 5 on the y axis; the atmosphere runs
			// 1.05 to 1.2 on z; the sun runs 0.5 to 2 on all three axes.
			gen.moonSize = Dyn(moon.gameObject, 1, 12, 5, new Vector3(0, 1, 0));
			gen.moonAtmosphereSize = Dyn(atmo, 1.05f, 1.2f, 1.1f, new Vector3(0, 0, 1));
			gen.sunSize = Dyn(sun, 0.5f, 2, 1, new Vector3(1, 1, 1));
			// No object, and an integer range from 0 to 0.
			gen.paletteElement = Dyn(null, 0, 0, 0, new Vector3(1, 1, 1), true);
			// Six local effects put their particles on a child; three effects put them on the
			// prefab itself.
			gen.localEffects = Enumerable.Range(0, 6).Select(i => Effect("LocalEffect" + i, true)).ToArray();
			gen.effects = Enumerable.Range(0, 3).Select(i => Effect("Effect" + i, false)).ToArray();
			gen.gun = gun; gen.planetMesh = planetMesh; gen.mirrorMesh = mirrorMesh; gen.atmoMirror = atmo;
			gen.eclipseManager = eclipse; gen.beacon = beacon; gen.localBeacon = localBeacon; gen.moonPointer = pointer;
			gen.houseOfRotation = houseOfRotation; gen.houseOfRotationPointer = rotationPointer;
			gen.houseOfBeacon = houseOfBeacon; gen.houseOfBeaconPointer = beaconPointer;
			gen.houseOfLocalBeacon = houseOfLocal; gen.houseOfLocalBeaconPointer = localPointer;
			gen.houseOfMove = houseOfMove; gen.houseOfMovePointer = movePointer;
			gen.houseOfTrail = houseOfTrail; gen.houseOfTrailPointer = trailPointer;
			gen.trailParent = trailParent;
			gen.keyOfBeaconNormal = keyNormal; gen.keyOfBeaconFlux = keyFlux;
			// plain doubles as the rock material, and planetIngame is the planet mesh's own
			// material instance.
			gen.rockIngame = plain; gen.artefactIngame = artefactIngame; gen.planetIngame = planetMesh.GetComponent<Renderer>().sharedMaterial;
			gen.artefactActive = Mat("artefact active", C(1, 1, 0.5f));
			// These three sources are created with no parent.
			gen.artefactActivationSound = Audio("ArtefactActivation", null, "artefact activation", 2, false, false);
			gen.audioBells = Audio("Bells", null, "bells", 8, false, false);
			gen.audioAmbient = Audio("Ambient", null, "ambient", 120, true, false);
			// 44100 * 120 samples at 44100 Hz is 120 seconds per clip.
			gen.audioClips = new[] { "ambient drone", "ambient wind", "ambient choir" }.Select(n => AudioClip.Create(n, 44100 * 120, 1, 44100, false)).ToArray();
			gen.myFlare = new MyFlare { sunFlare = sun.GetComponent<LensFlare>(), color1 = C(1, 0.9f, 0.7f), color2 = C(0.7f, 0.8f, 1) };
			// starSystem starts as an empty array.
			gen.ending = ending; gen.galaxyGenerator = galaxy; gen.starSystem = new GameObject[0];
			gen.mirrorMoonPointer = mmPointer;
		}
	}
}
