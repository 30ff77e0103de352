// SIDEA: the first planet (radius 5 at the origin, turned by PlayerWalk under a fixed player looking along +z) and its moon.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	/// <summary>
	/// Layer numbers for the moon and planet colliders. MoonLayer is also given to
	/// ShootBeacon.collisionLayer and EclipseManager.moonlayer, so changing it here changes all
	/// three together; the SIDEB builder writes the same two numbers as literals.
	/// </summary>
	const int MoonLayer = 9, PlanetLayer = 14;

	/// <summary>
	/// Each call builds a separate Material with the Diffuse shader and a white colour of the given
	/// alpha, so two calls with the same name never share an instance. Objects share a material
	/// only when the same returned value is reused, as with artefact or pillarActive.
	/// </summary>
	static Material Mat(string name, float alpha = 1f)
	{
		var m = new Material(Shader.Find("Diffuse")) { name = name };
		m.color = new Color(1f, 1f, 1f, alpha);
		return m;
	}

	/// <summary>An object at a world position with a placeholder renderer, under parent (keeping its world place).</summary>
	static GameObject Body(string name, Transform parent, Vector3 at, float scale, Material mat, params Type[] types)
	{
		// Position and scale are set before transform.parent is assigned, and Unity then keeps the
		// world position, rotation and scale. The scale argument therefore acts as a world scale:
		// the atmosphere's 5.4 under the planet's 5 ends up with a local scale of 1.08.
		var go = Make(name, null, types);
		// Every body gets its own new, empty Mesh, and nothing here fills it.
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		go.AddComponent<MeshRenderer>().sharedMaterial = mat;
		go.transform.position = at;
		go.transform.localScale = Vector3.one * scale;
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Same order as Body: the world position is set first and the parent second, so at stays the
	/// object's world place.
	/// </summary>
	static GameObject Empty(string name, Transform parent, Vector3 at, params Type[] types)
	{
		var go = Make(name, null, types);
		go.transform.position = at;
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	/// <summary>A point of the planet's surface (at the start), degrees from the top towards +z and around the vertical.</summary>
	static Vector3 Surface(float fromTop, float around = 0f, float height = 5.2f)
	{
		// The up vector is first tilted by fromTop about x, then turned by around about the
		// vertical, then scaled to height. Surface(0) is (0, 5.2, 0) and Surface(90) is (0, 0,
		// 5.2). A negative fromTop leans towards -z, so Surface(-15, 30) comes out near (-0.67,
		// 5.02, -1.17). The default 5.2 is 0.2 outside the planet collider's radius of 5.
		return Quaternion.Euler(0, around, 0) * (Quaternion.Euler(fromTop, 0, 0) * Vector3.up) * height;
	}

	static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		// An existing Animation is reused, so calling Anim twice on one object adds clips to the
		// same component.
		var a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		// Clips are registered under their own names. One clip object may be added to several
		// Animation components, as the house open clip is below.
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		// The first clip becomes the default. With no clips, as for the mirror player, only the
		// component is ensured and its default clip is left untouched.
		if (clips.Length > 0) a.clip = clips[0];
		return a;
	}

	static AudioSource Sound(string name, Transform parent, float length = 1f, bool loop = false)
	{
		// The third argument is the name in lower case, so "Footsteps" gives "footsteps"; the last
		// argument is always false here.
		return Audio(name, parent, name.ToLower(), length, loop, false);
	}

	/// <summary>
	/// Trigger is the default, so only callers passing false (planet and moon) get solid colliders.
	/// The radius is in the object's local units: radius 1 on the planet of scale 5 is 5 world
	/// units. The layer is always overwritten, so objects passed without a layer argument end up on
	/// layer 0.
	/// </summary>
	static T Sphere<T>(GameObject go, float radius, int layer = 0, bool trigger = true) where T : Collider
	{
		var c = go.AddComponent<T>();
		// The radius applies only when T is a SphereCollider; any other collider type keeps its
		// own size.
		if (c is SphereCollider) ((SphereCollider)(object)c).radius = radius;
		c.isTrigger = trigger;
		go.layer = layer;
		return c;
	}

	/// <summary>
	/// planet is the body the ripples belong to; callers pass either the planet or the moon.
	/// </summary>
	static Ripples AddRipples(GameObject go, Transform planet)
	{
		var r = go.AddComponent<Ripples>();
		r.planet = planet;
		return r;
	}

	/// <summary>
	/// Objects are created before any component field points at them. Most fields are filled only
	/// after every object they refer to exists, so new wiring should come after the object it
	/// names.
	/// </summary>
	public static void BuildSIDEA()
	{
		// First in the scene, so its OnDestroy hands the carried-over stars back before the planet goes.
		var galaxy = Empty("Galaxy", null, Vector3.zero, typeof(GalaxyGenerator)).GetComponent<GalaxyGenerator>();
		Make("SaveOnQuit", null, typeof(SaveOnQuit));
		// One artefact material is shared by the key models, the building ghosts, the house and
		// the weapons. It is also handed to LevelManager and EclipseManager, so a colour change on
		// it shows on all of them.
		var artefact = Mat("artefact", 0.6f);
		var planetMat = Mat("planet ingame");

		// The planet and the player.
		var planet = Body("Planet", null, Vector3.zero, 5f, planetMat, typeof(PlayerWalk), typeof(Shadows), typeof(HideCursor));
		// A solid sphere of radius 1 at scale 5 gives 5 world units on PlanetLayer. Rocks receives
		// this same collider.
		var planetCollider = Sphere<SphereCollider>(planet, 1f, PlanetLayer, false);
		// A child of the planet, so it turns with it.
		Body("Planet Atmosphere", planet.transform, Vector3.zero, 5.4f, Mat("atmosphere", 0.3f), typeof(AtmoFix));

		// The player is not a child of the planet. It stays at (0, 5.3, 0), 0.3 outside the planet
		// collider's radius, while everything parented to the planet moves.
		var player = Empty("Player", null, new Vector3(0, 5.3f, 0), typeof(Camera), typeof(Animation), typeof(CameraEffects), typeof(EndingAnimation));
		var cam = player.GetComponent<Camera>();
		// The tag lets Camera.main find the player camera.
		cam.tag = "MainCamera";
		// A 0.2-radius trigger on layer 0. This one collider is given as playerCollider to every
		// key and leave palace.
		var playerCollider = Sphere<SphereCollider>(player, 0.2f);
		var sky = Make("Sky Camera", null, typeof(Camera)).GetComponent<Camera>();
		// Depth -5 renders this camera before cameras with a higher depth. EclipseManager receives
		// it as SKY.
		sky.depth = -5;

		// The offset is added to the player's world position, giving (0.15, 5.15, 0.3), before the
		// gun is parented to the player.
		var gun = Body("Gun", player.transform, player.transform.position + new Vector3(0.15f, -0.15f, 0.3f), 0.1f, Mat("gun"), typeof(ShootBeacon));
		var walk = StandIn.Clip("walk", 1f, WrapMode.Loop);
		// Order matters: indices 1 to 4 are read back as the toCenter, toSide, centerWalk and
		// sideWalk clips for the player's EndingAnimation. walk, at index 0, becomes the gun's
		// default clip.
		var gunClips = new[] { walk, StandIn.Clip("toCenter", 1f), StandIn.Clip("toSide", 1f), StandIn.Clip("centerWalk", 1f, WrapMode.Loop), StandIn.Clip("sideWalk", 1f, WrapMode.Loop) };
		var gunAnim = Anim(gun, gunClips);
		// Each weapon sits at the gun's position as a child of the gun, with its renderer switched
		// off from the start.
		Func<string, GameObject> weapon = n => { var w = Body(n, gun.transform, gun.transform.position, 0.1f, artefact); w.GetComponent<Renderer>().enabled = false; return w; };
		var rotationWeapon = weapon("Rotation Weapon");
		var beaconWeapon = weapon("Beacon Weapon");
		// Only the rotation weapon stays active; the beacon and local beacon weapons start
		// inactive.
		beaconWeapon.SetActive(false);
		var localBeaconWeapon = weapon("Local Beacon Weapon");
		localBeaconWeapon.SetActive(false);
		var moveWeapon = Empty("Move Weapon", gun.transform, gun.transform.position, typeof(MoveArtifact));
		var keyParts = new Transform[3];
		// Exactly three parts are made under the gun and then moved under the move weapon, keeping
		// their world place. MoveArtifact.keyPart receives this array.
		for (int i = 0; i < 3; i++) { keyParts[i] = weapon("Move Weapon Part " + (i + 1)).transform; keyParts[i].parent = moveWeapon.transform; }

		var walkPlanet = planet.GetComponent<PlayerWalk>();
		walkPlanet.xSpeed = -80;
		walkPlanet.zSpeed = -10;
		// A 0.5-length footsteps source on the player and the gun's Animation are handed to the
		// walking script on the planet.
		walkPlanet.audio1 = Sound("Footsteps", player.transform, 0.5f);
		walkPlanet.anim1 = gunAnim;

		// The moon, its atmosphere and their pivots.
		Vector3 moonAt = Quaternion.Euler(-20, 0, 0) * Vector3.forward * 18f;
		var sun = Empty("Sun", null, new Vector3(0, 25, 90), typeof(LensFlare), typeof(EclipseManager));
		// moonAt is forward tilted 20 degrees upwards and scaled by 18, about (0, 6.16, 16.91).
		// The moon's scale of 1.5 with a collider of radius 1 gives a world radius of 1.5 on
		// MoonLayer.
		var moon = Body("Moon", null, moonAt, 1.5f, Mat("moon"), typeof(MoonRotation), typeof(MoonDetachMove));
		Sphere<SphereCollider>(moon, 1f, MoonLayer, false);
		// MoonRotation starts disabled. The same component is later handed to KeyOfRotation,
		// LeaveRotate and LevelManager.
		moon.GetComponent<MoonRotation>().enabled = false;
		// An empty marker at the moon's centre, under the moon. It serves as MoveArtifact's
		// mirrorTransform and LevelManager's moonTransform, and as the parent of the moon-side
		// bridge pieces.
		var moonBody = Empty("Moon Body", moon.transform, moonAt);
		// The atmosphere starts unparented and gets its own MoonDetachMove, which the loop below
		// sets up the same way as the moon's.
		var moonAtm = Body("Moon Atmosphere", null, moonAt, 1.7f, Mat("moon atmosphere", 0.3f), typeof(AtmoFix), typeof(MoonDetachMove));
		var eclipse = sun.GetComponent<EclipseManager>();
		var warning = Sound("Warning", player.transform);
		// Moon and atmosphere share the sun, eclipse, camera and warning sound, but each gets its
		// own pivot at the planet's centre.
		foreach (GameObject m in new[] { moon, moonAtm })
		{
			var d = m.GetComponent<MoonDetachMove>();
			d.planetMain = planet.transform;
			d.sun = sun.transform;
			d.eclipseManager = eclipse;
			d.cam = cam;
			d.audio1 = warning;
			d.moveCarrier = true;
			d.moonCarrier = Empty(m.name + " Pivot", planet.transform, Vector3.zero).transform;
			// Reparenting comes last, so the world position computed above is kept while both now
			// turn with the planet.
			m.transform.parent = planet.transform;
		}
		var moonDetach = moon.GetComponent<MoonDetachMove>();
		var atmDetach = moonAtm.GetComponent<MoonDetachMove>();
		// Places a small body on the moon's surface: -forward scaled by the moon's world radius of
		// 1.5, turned by x and y degrees, then added to moonAt. onMoon(n, 0, 0) lands at about (0,
		// 6.16, 15.41), on the moon's -z side. These bodies have no parent, and each gets its own
		// material named after it in lower case.
		Func<string, float, float, GameObject> onMoon = (n, x, y) => Body(n, null, moonAt + Quaternion.Euler(x, y, 0) * -Vector3.forward * 1.5f, 0.2f, Mat(n.ToLower()));

		var move = moveWeapon.GetComponent<MoveArtifact>();
		move.detatch = moonDetach;
		// A looping hum of length 2 on the move weapon.
		move.audio1 = Sound("Hum", moveWeapon.transform, 2f, true);
		// mirror is the moon itself, mirrorTransform is the marker at its centre and mirrorAtm is
		// the separate atmosphere.
		move.mirror = moon.transform;
		move.mirrorTransform = moonBody.transform;
		move.mirrorAtm = moonAtm.transform;
		move.keyPart = keyParts;

		var pointer = Empty("Moon Pointer", null, moonAt, typeof(MoonPointer), typeof(PointerRotation));
		// The arrow sits 2 units towards -z from the moon's centre, 0.5 outside its surface. Its
		// renderer is shared by MoonPointer and the player's EndingAnimation.
		var arrow = Body("Moon Arrow", pointer.transform, moonAt + -Vector3.forward * 2f, 0.3f, Mat("arrow"));
		pointer.GetComponent<MoonPointer>().punta = arrow.GetComponent<Renderer>();
		pointer.GetComponent<PointerRotation>().MOON = moon.transform;

		// Keys, the weapon swaps and the house of move.
		var keys = Empty("Keys", null, Vector3.zero).transform;
		// Builds a holder under Keys with a 0.5 trigger and a WeaponSwapAnimation. The animated
		// model is a child at the same spot, and the target is the given weapon under the gun.
		// Callers add the key-specific component to the returned holder.
		Func<string, Vector3, GameObject, GameObject> key = (n, at, target) =>
		{
			var k = Empty(n, keys, at, typeof(WeaponSwapAnimation));
			Sphere<SphereCollider>(k, 0.5f);
			var swap = k.GetComponent<WeaponSwapAnimation>();
			swap.animatedObject = Body(n + " Model", k.transform, at, 0.2f, artefact).transform;
			swap.targetObject = target.transform;
			swap.playerCollider = playerCollider;
			return k;
		};
		// One pickup source on the player is shared by every key.
		var pickup = Sound("Pickup", player.transform);
		var keyRotation = key("Key Of Rotation", Surface(-15, 30), rotationWeapon);
		var kr = keyRotation.AddComponent<KeyOfRotation>();
		// mirrorRotate is the moon's MoonRotation, which was disabled when the moon was built.
		kr.player = player.transform; kr.mirrorRotate = moon.GetComponent<MoonRotation>(); kr.keyOfRotationWeapon = rotationWeapon.transform;
		kr.pickupaudio = pickup; kr.weaponSwap = keyRotation.GetComponent<WeaponSwapAnimation>(); kr.playerCollider = playerCollider;
		var shoot = gun.GetComponent<ShootBeacon>();
		// Adds KeyOfBeacon to a key holder, reads back the holder's WeaponSwapAnimation and gives
		// the animated model a BeaconArtifactAnimate.
		Func<string, Vector3, GameObject, BeaconType, KeyOfBeacon> beaconKey = (n, at, w, type) =>
		{
			var k = key(n, at, w).AddComponent<KeyOfBeacon>();
			k.shoot = shoot; k.keyOfBeconWeapon = w.transform; k.pickupaudio = pickup; k.weaponSwap = k.GetComponent<WeaponSwapAnimation>();
			k.beaconType = type; k.playerCollider = playerCollider;
			k.weaponSwap.animatedObject.gameObject.AddComponent<BeaconArtifactAnimate>();
			return k;
		};
		// The two beacon keys mirror each other: both lean 30 degrees towards -z, turned 40
		// degrees either way.
		var keyBeacon = beaconKey("Key Of Beacon", Surface(-30, -40), beaconWeapon, BeaconType.Normal);
		var keyLocal = beaconKey("Local Beacon Key", Surface(-30, 40), localBeaconWeapon, BeaconType.Local);
		// The local beacon key starts inactive. LevelManager lists it with the reprisal palace as
		// reprisalPalaceVisible, and the normal key as reprisalPalaceNotVisible.
		keyLocal.gameObject.SetActive(false);
		var keyMove = key("Key Of Move", Surface(10, 60), moveWeapon);
		var km = keyMove.AddComponent<KeyOfMove>();
		km.keyOfMoveWeapon = moveWeapon.transform; km.pickupaudio = pickup; km.detatchMoon = moonDetach; km.detatchAtmosphere = atmDetach;
		km.weaponSwap = keyMove.GetComponent<WeaponSwapAnimation>(); km.playerCollider = playerCollider;
		// The move key starts inactive and is also handed to HouseOfMove as its key.
		keyMove.SetActive(false);

		var open = Mat("open");
		var house = Body("House Of Move", null, new Vector3(0, 4.7f, 0.6f), 1.5f, artefact, typeof(HouseOfMove));
		// A non-trigger box collider, so the house is solid.
		house.AddComponent<BoxCollider>();
		var houseOnMoon = onMoon("Moon House Of Move", 20, 20);
		var palaceOpen = StandIn.Clip("movePalace open", 2f);
		// One open clip object is shared by the planet house and its moon copy.
		Anim(house, palaceOpen); Anim(houseOnMoon, palaceOpen);
		var hm = house.GetComponent<HouseOfMove>();
		// actualHouse is the copy on the moon, not this house.
		hm.actualHouse = houseOnMoon.transform; hm.open = open; hm.key = keyMove; hm.eclipseManager = eclipse;
		hm.audio1 = Sound("House Open", house.transform, 2f); hm.isOnMoon = false;

		// The pillars, their pointers on the moon and their names.
		var pillars = Empty("Pillars", null, Vector3.zero).transform;
		var pillarActive = Mat("pillar active");
		var pillarRenderers = new List<Renderer>();
		var moonObjects = new List<Transform> { houseOnMoon.transform };
		// Six pillars on a ring 40 degrees from the top, 60 degrees apart; the sixth, at 360, sits
		// where 0 would.
		for (int i = 1; i <= 6; i++)
		{
			// Each pillar gets its own pillar material, while all share pillarActive. The radius-1
			// trigger is 0.3 world units at scale 0.3.
			var p = Body("Pillar " + i, pillars, Surface(40, i * 60), 0.3f, Mat("pillar"), typeof(AudioSource), typeof(PillarActivation));
			Sphere<SphereCollider>(p, 1f);
			var pa = p.GetComponent<PillarActivation>();
			// 44100 * 3 samples, one channel at 44100 Hz, makes a 3-second clip, set to loop.
			p.GetComponent<AudioSource>().clip = AudioClip.Create("pillar loop", 44100 * 3, 1, 44100, false);
			p.GetComponent<AudioSource>().loop = true;
			pa.activeMat = pillarActive; pa.eclipseManager = eclipse; pa.audio1 = Sound("Pillar Click", p.transform);
			// The pointers run diagonally across the moon: pillar 1 at (-20, 15), pillar 6 at (30,
			// -35). Each pointer goes into moonObjects, and its renderer into
			// PillarActivation.pointer.
			var ptr = onMoon("Pillar Pointer " + i, -30 + 10 * i, 25 - 10 * i);
			ptr.AddComponent<RotatePointer>();
			moonObjects.Add(ptr.transform);
			pa.pointer = ptr.GetComponent<Renderer>();
			pillarRenderers.Add(p.GetComponent<Renderer>());
			// The label object sits at the origin, which for GUIText is the bottom-left corner of
			// the viewport. IsPillarNameVisible is given the pillar, its moon pointer, the moon,
			// the planet and the eclipse.
			var label = Empty("Pillar Name " + i, null, Vector3.zero, typeof(GUIText), typeof(IsPillarNameVisible));
			label.GetComponent<GUIText>().text = "PILLAR " + i;
			var vis = label.GetComponent<IsPillarNameVisible>();
			vis.actual = pa; vis.target = ptr.transform; vis.mirror = moon.transform; vis.planet = planet.transform; vis.eclipseManager = eclipse;
		}

		// Buildings, the leave palaces and the bridge.
		var buildings = Empty("Buildings", null, Vector3.zero).transform;
		// Temples go to night, which feeds LevelManager.buildingsToDeactivate and
		// EclipseManager.planetBuildings. Towers go to sink, which feeds buildingsToSink.
		var night = new List<Transform>();
		var sink = new List<Transform>();
		for (int i = 1; i <= 3; i++)
		{
			// Temples sit at 120, 240 and 360 degrees around, 25 from the top. Each tower sits 60
			// degrees past its temple, further down at 50.
			var b = Body("Temple " + i, buildings, Surface(25, 120 * i), 0.5f, Mat("temple"));
			// The ghost shares the temple's world place and scale, so its local scale under the
			// temple is 1.
			Body("Temple " + i + " Ghost", b.transform, b.transform.position, 0.5f, artefact);
			night.Add(b.transform);
			sink.Add(Body("Tower " + i, buildings, Surface(50, 120 * i + 60), 0.5f, Mat("tower")).transform);
		}
		// The only moon building, given to EclipseManager.moonBuildings.
		var moonBuilding = onMoon("Moon Temple", 0, 40);
		moonObjects.Add(moonBuilding.transform);

		// Makes a leave palace with LeaveWeaponSwapAnimation plus the given kind, a ghost, and a
		// trigger of radius 0.5 in world units. The carried weapon is animated to a slot 0.5 above
		// in world up, not along the surface normal.
		Func<string, Vector3, GameObject, Type, GameObject> palace = (n, at, carried, kind) =>
		{
			var p = Body(n, buildings, at, 0.5f, Mat("palace"), typeof(LeaveWeaponSwapAnimation), kind);
			Body(n + " Ghost", p.transform, at, 0.5f, artefact);
			Sphere<SphereCollider>(p, 1f);
			var swap = p.GetComponent<LeaveWeaponSwapAnimation>();
			swap.animatedObject = carried.transform;
			swap.targetObject = Empty(n + " Slot", p.transform, at + Vector3.up * 0.5f).transform;
			return p;
		};
		var beamPalace = Empty("Beam Palace", buildings, Surface(20, 180));
		var leaveBeaconGo = palace("Leave Beacon", Surface(20, 180), beaconWeapon, typeof(LeaveBeacon));
		// Moved under the beam palace, so the beam palace's active state hides or shows it.
		// SaveStateManager receives the beam palace as leaveBeaconParent.
		leaveBeaconGo.transform.parent = beamPalace.transform;
		AddRipples(Empty("Beam Ripples", beamPalace.transform, Surface(20, 180)), planet.transform);
		var moonBeamPalace = onMoon("Moon Beam Palace", -20, 0);
		// The moon's LeaveBeacon is an empty child of the moon beam palace;
		// LevelManager.leaveBeaconMoon is the only field given it.
		var leaveBeaconMoon = Empty("Leave Beacon Moon", moonBeamPalace.transform, moonBeamPalace.transform.position, typeof(LeaveBeacon));
		AddRipples(leaveBeaconMoon, moon.transform);
		var rotatePalace = palace("Leave Rotate", Surface(20, 90), rotationWeapon, typeof(LeaveRotate));
		var rotatePalaceMoon = onMoon("Leave Rotate Moon", -10, -30);
		var movePalace = palace("Leave Move", Surface(20, 270), moveWeapon, typeof(LeaveMove));
		var movePalaceMoon = onMoon("Leave Move Moon", -10, 30);
		// The reprisal palace takes the local beacon weapon but uses LeaveBeacon, like the beam
		// palace.
		var reprisalPalace = palace("Reprisal Palace", Surface(15, 0), localBeaconWeapon, typeof(LeaveBeacon));
		// All seven palaces start inactive. The LeaveBeacon object itself stays active but is
		// hidden under its inactive parent.
		foreach (GameObject p in new[] { beamPalace, moonBeamPalace, rotatePalace, rotatePalaceMoon, movePalace, movePalaceMoon, reprisalPalace }) p.SetActive(false);
		var palazzo = Empty("Palazzo Activators", null, Vector3.zero, typeof(ActivatePalace)).GetComponent<ActivatePalace>();
		palazzo.Palazzo = Body("Palazzo", buildings, Surface(35, 210), 0.5f, Mat("palace"));
		palazzo.PalazzoMirror = onMoon("Palazzo Mirror", -30, 20);
		var marks = new ActivateRenderer[3];
		for (int i = 0; i < 3; i++)
		{
			// The marks sit at 180, 210 and 240 degrees around, flanking the Palazzo at 210. A
			// trigger of radius 1 at scale 0.1 is 0.1 world units.
			var mark = Body("Palazzo Mark " + (i + 1), buildings, Surface(30, 180 + 30 * i), 0.1f, Mat("mark"), typeof(ActivateRenderer));
			Sphere<SphereCollider>(mark, 1f);
			marks[i] = mark.GetComponent<ActivateRenderer>();
		}
		// The marks are handed over in creation order, so palace1 is the one at 180 degrees.
		palazzo.palace1 = marks[0]; palazzo.palace2 = marks[1]; palazzo.palace3 = marks[2];
		moonObjects.AddRange(new[] { moonBeamPalace.transform, rotatePalaceMoon.transform, movePalaceMoon.transform, palazzo.PalazzoMirror.transform });

		var rocks = Empty("Rocks", null, Vector3.zero, typeof(Rocks)).GetComponent<Rocks>();
		var rock = StandIn.Prefab("Rock");
		var rockMat = Mat("rock ingame");
		// Scale 1 under the prefab. This child carries the collider, the rockMesh component and
		// the Animation.
		var rockMesh = Body("Rock Mesh", rock.transform, Vector3.zero, 1f, rockMat, typeof(BoxCollider), typeof(rockMesh));
		rockMesh.GetComponent<rockMesh>().rockMeshes = new[] { new Mesh { name = "rock a" }, new Mesh { name = "rock b" }, new Mesh { name = "rock c" } };
		var floating = StandIn.Clip("rock floating", 3f, WrapMode.Loop);
		var idle = StandIn.Clip("rock idle", 3f, WrapMode.Loop);
		// idle is registered first, so it becomes the default clip.
		Anim(rockMesh, idle, floating);
		rocks.rockPrefabArray = new[] { rock };
		// 60 rocks come from a single prefab. planetCollider is the solid planet sphere and
		// otherPlanet is the moon.
		rocks.rockNum = 60;
		rocks.otherPlanet = moon.transform; rocks.player = player.transform; rocks.planetCollider = planetCollider;
		rocks.rockFloatingAnim = floating; rocks.rockIdleAnim = idle;

		Func<Transform, Vector3, Vector3, int, string, GameObject[]> pieces = (parent, from, to, n, name) =>
		{
			var list = new GameObject[n];
			// Pieces sit at the midpoints of n equal spans. For n = 5 they are 0.1, 0.3, 0.5, 0.7
			// and 0.9 of the way, so none lies on either end. Each is created inactive with its
			// own 0.92-alpha material.
			for (int i = 0; i < n; i++) { list[i] = Body(name + " " + (i + 1), parent, Vector3.Lerp(from, to, (i + 0.5f) / n), 0.3f, Mat("bridge", 0.92f)); list[i].SetActive(false); }
			return list;
		};
		// This point is the end of the planet-to-moon bridge, the start of the return bridge and
		// the mirror player's ending position, so one value keeps all three in step.
		Vector3 mirrorPlayerAt = new Vector3(0, 7.14f, 10.77f);
		// The activators are children of the bridge, so deactivating the bridge below hides them
		// too.
		var bridge = Body("Bridge", buildings, new Vector3(0, 5.1f, 1f), 0.5f, Mat("bridge", 0.92f));
		var bridgeMoon = onMoon("Bridge Moon", 0, 0);
		moonObjects.Add(bridgeMoon.transform);
		var bridgeEnding = Empty("Bridge Ending", null, Vector3.zero, typeof(BridgeEnding)).GetComponent<BridgeEnding>();
		var activators = new Activator[4];
		var activatorOff = Mat("activator");
		for (int i = 0; i < activators.Length; i++)
		{
			// fromTop runs 3, 5, 7, 9 and around runs -135, -45, 45, 135. That puts one activator
			// in each quadrant, each a little further from the top.
			var a = Body("Activator " + (i + 1), bridge.transform, Surface(3 + 2 * i, 90 * i - 135), 0.1f, activatorOff, typeof(AudioSource), typeof(Activator));
			Sphere<SphereCollider>(a, 1f);
			// 44100 * 2 samples at 44100 Hz is 2 seconds.
			a.GetComponent<AudioSource>().clip = AudioClip.Create("activator", 44100 * 2, 1, 44100, false);
			activators[i] = a.GetComponent<Activator>();
			// Each activator gets a new active material, but they all share unActiveMat.
			activators[i].activeMat = Mat("activator active"); activators[i].unActiveMat = activatorOff; activators[i].eclipseManager = eclipse;
			activators[i].audio1 = Sound("Activator Click", a.transform); activators[i].audioBad = Sound("Activator Bad", a.transform);
		}
		bridgeEnding.activators = activators;
		bridgeEnding.toMirrorPieces = pieces(buildings, new Vector3(0, 5.3f, 1f), mirrorPlayerAt, 5, "Bridge Piece");
		// The return pieces are children of the moon marker, so they move with the moon; the
		// outward pieces stay under buildings on the planet.
		bridgeEnding.toPlanetPieces = pieces(moonBody.transform, mirrorPlayerAt, new Vector3(0, 5.3f, 1f), 5, "Bridge Moon Piece");
		bridgeEnding.shootBeacon = shoot;
		bridge.SetActive(false);
		bridgeMoon.SetActive(false);

		// Beacons.
		var beacon = StandIn.Prefab("Beacon");
		beacon.AddComponent<BeaconBehavior>();
		var localBeacon = StandIn.Prefab("Local Beacon");
		localBeacon.AddComponent<LocalBeaconBehavior>();
		var projectile = StandIn.Prefab("Beacon Projectile");
		projectile.AddComponent<Rigidbody>();
		projectile.AddComponent<shrink>();
		// The projectile carries the beacon prefab through BeaconSpawner, alongside its Rigidbody
		// and shrink.
		projectile.AddComponent<BeaconSpawner>().beacon = beacon;
		shoot.projectile = projectile; shoot.mirror = moon.transform; shoot.planet = planet.transform; shoot.player = player.transform; shoot.cam = cam;
		shoot.shootaudio = Sound("Shoot", gun.transform, 0.3f);
		// Integer division: 44100 / 3 = 14700 samples is a third of a second, and 44100 / 10 =
		// 4410 samples is a tenth.
		shoot.shootLocalAudio = AudioClip.Create("shoot local", 44100 / 3, 1, 44100, false);
		shoot.shootFluxAudio = AudioClip.Create("shoot flux", 44100 / 10, 1, 44100, false);
		// collisionLayer is MoonLayer, the layer of the moon's collider.
		shoot.collisionLayer = MoonLayer; shoot.localBeacon = localBeacon; shoot.houseOfMove = hm;

		// The managers.
		var levelGo = Empty("Level Manager", null, Vector3.zero, typeof(LevelManager), typeof(SaveStateManager), typeof(Cheat), typeof(LoadLevel));
		var level = levelGo.GetComponent<LevelManager>();
		var lb = leaveBeaconGo.GetComponent<LeaveBeacon>();
		var lr = rotatePalace.GetComponent<LeaveRotate>();
		var lm = movePalace.GetComponent<LeaveMove>();
		var rb = reprisalPalace.GetComponent<LeaveBeacon>();
		// The planet's beam LeaveBeacon and the reprisal palace's LeaveBeacon get identical
		// wiring; the moon's LeaveBeacon is not in this loop.
		foreach (LeaveBeacon l in new[] { lb, rb })
		{
			l.shoot = shoot; l.weaponSwap = l.GetComponent<LeaveWeaponSwapAnimation>(); l.playerCollider = playerCollider; l.levelManager = level; l.rocks = rocks;
		}
		lr.mirrorRotate = moon.GetComponent<MoonRotation>(); lr.weaponSwap = rotatePalace.GetComponent<LeaveWeaponSwapAnimation>(); lr.playerCollider = playerCollider;
		lm.detatchMoon = moonDetach; lm.detatchAtmosphere = atmDetach; lm.weaponSwap = movePalace.GetComponent<LeaveWeaponSwapAnimation>(); lm.playerCollider = playerCollider;

		// This array is replaced later, once the Pillar of Hope exists.
		level.planetObjects = new[] { keys, pillars, buildings, rocks.transform, house.transform };
		// ToArray copies the list as it is now. Anything added to moonObjects afterwards needs
		// this assignment repeated, as is done after the hope pointer.
		level.moonObjects = moonObjects.ToArray();
		level.moon = moon.transform; level.moonTransform = moonBody.transform; level.moonAtm = moonAtm.transform; level.planet = planet.transform;
		level.reprisalPalaceNotVisible = new[] { keyBeacon.transform };
		level.reprisalPalaceVisible = new[] { keyLocal.transform, reprisalPalace.transform };
		level.leaveRotateBuilding = rotatePalace.transform; level.leaveRotateMoonBuilding = rotatePalaceMoon.transform;
		level.leaveBeacon = lb; level.leaveBeaconMoon = leaveBeaconMoon.GetComponent<LeaveBeacon>(); level.leaveRotate = lr; level.leaveMove = lm;
		level.buildingsToDeactivate = night.ToArray(); level.buildingsToSink = sink.ToArray();
		level.audioBells = Sound("Bells", levelGo.transform, 4f, true);
		level.bridge = bridge; level.bridgeMoon = bridgeMoon;
		level.moonRotation = moon.GetComponent<MoonRotation>(); level.moonDetachMove = moonDetach; level.atmosphereDetachMove = atmDetach;
		level.playerCamera = cam; level.playerGun = gun.transform; level.moveArtifact = move;
		level.beacon = beacon; level.beaconColor1 = Color.yellow; level.beaconColor2 = Color.red; level.localBeacon = localBeacon;
		// Each ingame material is the instance actually on the objects: rockMat on the rock mesh,
		// artefact, and planetMat. Each master one is a fresh material placed on no object here.
		level.rockIngame = rockMat; level.rockMaster = Mat("rock master");
		level.artefactIngame = artefact; level.artefactMaster = Mat("artefact master", 0.6f);
		level.planetIngame = planetMat; level.planetMaster = Mat("planet master");
		// starIngame is the same instance later given to EclipseManager.stars and to the star
		// prefab's renderer.
		level.starIngame = Mat("star ingame"); level.starMaster = Mat("star master");
		// Looping music of length 240; the player's EndingAnimation receives this same source as
		// bgMusic.
		level.musicBackgroundSideA = Audio("Music", levelGo.transform, "side a music", 240, true, false);

		// SKY is the separate sky camera, not the player camera.
		eclipse.levelManager = level; eclipse.SKY = sky;
		eclipse.skyColorDay = new Color(0.4f, 0.6f, 0.9f, 1f); eclipse.skyColorNight = Color.black;
		eclipse.ambientColorDay = Color.white; eclipse.ambientColorNight = new Color(0.1f, 0.1f, 0.2f, 1f);
		eclipse.starColorDay = Color.black; eclipse.starColorNight = Color.white;
		eclipse.playerpos = player.transform; eclipse.moonlayer = MoonLayer;
		eclipse.stars = level.starIngame; eclipse.outerstars = Mat("outer stars"); eclipse.artefactsMaterial = artefact;
		eclipse.puntatore = pointer.GetComponent<MoonPointer>();
		// The planet side gets the three night temples; the moon side gets only its one temple.
		eclipse.planetBuildings = night.ToArray(); eclipse.moonBuildings = new[] { moonBuilding.transform };
		eclipse.pillars = pillarRenderers.ToArray(); eclipse.rocks = rocks; eclipse.loadLevel = levelGo.GetComponent<LoadLevel>();
		eclipse.leaveBeacon = lb; eclipse.planetBeamPalace = beamPalace.transform; eclipse.moonBeamPalace = moonBeamPalace.transform;
		eclipse.leaveMove = lm; eclipse.planetLeaveMovePalace = movePalace.transform; eclipse.moonLeaveMovePalace = movePalaceMoon.transform;

		var load = levelGo.GetComponent<LoadLevel>();
		// The one LoadLevel component on the manager object is shared by EclipseManager,
		// SaveStateManager and Cheat.
		load.fade = Fade();
		// GUIText is placed in viewport coordinates, so (0.5, 0.1) is bottom centre.
		Empty("Instructions", null, new Vector3(0.5f, 0.1f, 0), typeof(GUIText), typeof(Instructions));

		// Set only here, because LevelManager exists only from the managers block onward.
		shoot.levelManager = level;
		var save = levelGo.GetComponent<SaveStateManager>();
		// SaveStateManager and Cheat get mostly the same references; Cheat also gets the local
		// beacon key.
		save.levelManager = level; save.gun = gun; save.rotationArtifact = kr; save.beaconArtifact = keyBeacon; save.moveArtifact = km; save.houseOfMove = hm;
		save.pillars = pillars; save.leaveBeaconParent = beamPalace.transform; save.leaveBeacon = lb; save.leaveMove = lm; save.leaveRotate = lr;
		save.rocks = rocks; save.loadLevel = load; save.moon = moon.transform; save.atmosphereMoon = moonAtm.transform; save.planet = planet.transform;

		var cheat = levelGo.GetComponent<Cheat>();
		cheat.levelManager = level; cheat.gun = gun; cheat.rotationArtifact = kr; cheat.localBeaconArtifact = keyLocal; cheat.beaconArtifact = keyBeacon;
		cheat.moveArtifact = km; cheat.houseOfMove = hm; cheat.pillars = pillars; cheat.leaveBeacon = lb; cheat.leaveMove = lm; cheat.leaveRotate = lr;
		cheat.rocks = rocks; cheat.loadLevel = load;

		// The endings.
		var ending = Empty("Ending", null, Vector3.zero, typeof(Ending)).GetComponent<Ending>();
		ending.lens = sun.GetComponent<LensFlare>(); ending.shootBeacon = shoot; ending.sideA = true;

		// Height 5.3 instead of the default 5.2, the same as the player's height, placed 32
		// degrees from the top towards +z.
		var hope = Empty("Pillar Of Hope", null, Surface(32, 0, 5.3f), typeof(PillarOfHopeEnding));
		AddRipples(hope, planet.transform);
		var hopeEnd = hope.GetComponent<PillarOfHopeEnding>();
		hopeEnd.audio1 = Sound("Hope", hope.transform, 5f); hopeEnd.audio2 = Sound("Hope Calm", hope.transform, 5f, true);
		hopeEnd.eclipseManager = eclipse;
		// Three renderers share the hope position: the column at scale 0.2, the glow at 0.3 with
		// 0.5 alpha, and the sphere at 0.1.
		hopeEnd.POHrenderer = Body("Pillar Of Hope Column", hope.transform, hope.transform.position, 0.2f, Mat("hope")).GetComponent<Renderer>();
		hopeEnd.POHrenderer2 = Body("Pillar Of Hope Glow", hope.transform, hope.transform.position, 0.3f, Mat("hope glow", 0.5f), typeof(ANImText)).GetComponent<Renderer>();
		hopeEnd.SFERArenderer2 = Body("Pillar Of Hope Sphere", hope.transform, hope.transform.position, 0.1f, Mat("hope sphere")).GetComponent<Renderer>();
		var hopePointer = onMoon("Hope Pointer", 10, -10);
		AddRipples(hopePointer, moon.transform);
		moonObjects.Add(hopePointer.transform);
		// Copied again so that LevelManager's moon list includes the hope pointer.
		level.moonObjects = moonObjects.ToArray();
		hopeEnd.moonPointer = hopePointer.transform; hopeEnd.ending = ending; hopeEnd.player = player.transform; hopeEnd.cam = cam;
		// Replaces the earlier array with one that ends with the Pillar of Hope.
		level.planetObjects = new[] { keys, pillars, buildings, rocks.transform, house.transform, hope.transform };

		// ClampForever holds the last frame. The same clip object drives both the player's and the
		// mirror player's EndingAnimation.
		var endingClip = StandIn.Clip("ending", 10f, WrapMode.ClampForever);
		var mirrorPlayer = StandIn.Prefab("Mirror Player");
		mirrorPlayer.AddComponent<Camera>();
		// No clips are passed, so this only ensures the Animation component that EndingAnimation
		// receives.
		var mirrorAnim = Anim(mirrorPlayer);
		var mirrorEnding = mirrorPlayer.AddComponent<EndingAnimation>();
		mirrorEnding.isMirrorPlayer = true; mirrorEnding.myClip = endingClip; mirrorEnding.myAnimation = mirrorAnim;
		// Body sets this position in world space before parenting, whereas the player's gun adds
		// its offset to the player's position.
		var mirrorGun = Body("Mirror Gun", mirrorPlayer.transform, new Vector3(0.15f, -0.15f, 0.3f), 0.1f, Mat("gun"), typeof(MirrorGunAnimation));
		mirrorGun.GetComponent<MirrorGunAnimation>().anim1 = Anim(mirrorGun, StandIn.Clip("mirror walk", 1f, WrapMode.Loop));

		var end = player.GetComponent<EndingAnimation>();
		end.myClip = endingClip; end.myAnimation = player.GetComponent<Animation>(); end.playerWalk = walkPlanet; end.camera1 = cam;
		// The mirror player is placed at mirrorPlayerAt, turned 180 degrees about the vertical.
		end.theMirrorPlayer = mirrorPlayer; end.mPlayerPosition = mirrorPlayerAt; end.mPlayerRotation = new Vector3(0, 180, 0);
		end.endingScript = ending; end.bridgeEnging = bridgeEnding;
		end.endingAudio = Sound("Ending Walk", player.transform, 10f, true); end.finalAudio = Sound("Final", player.transform, 3f);
		end.bgMusic = level.musicBackgroundSideA; end.planetTransform = planet.transform; end.gun = gun.transform;
		// Read by index from gunClips, whose order is fixed where the gun's clips are made.
		end.toCenterClip = gunClips[1]; end.toSideClip = gunClips[2]; end.centerWalkClip = gunClips[3]; end.sideWalkClip = gunClips[4];
		end.arrowMoon = arrow.GetComponent<Renderer>();

		// The stars carried over from NAVIGATION, else GalaxyGenerator's debug field.
		var star = StandIn.Prefab("Star");
		// The star prefab shares the starIngame instance with LevelManager and EclipseManager.
		star.AddComponent<MeshRenderer>().sharedMaterial = level.starIngame;
		star.AddComponent<StarBillboard>();
		galaxy.star = star; galaxy.planet = planet.transform; galaxy.debugStarsNumber = 200;
		var far = Empty("Far Stars", null, Vector3.zero, typeof(fd)).GetComponent<fd>();
		far.star = star.transform; far.starParent = planet.transform;
		// The trail object is parented to the planet at the player's spot, so it moves with the
		// planet, while PlayerTrail holds the unparented player.
		Empty("Player Trail", planet.transform, player.transform.position, typeof(TrailRenderer), typeof(PlayerTrail)).GetComponent<PlayerTrail>().player = player.transform;
	}
}
