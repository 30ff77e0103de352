/*
 * Builds a seeded field of stars around the player, mirrors each star as a pointer on a flat
 * monitor map, and runs travel from star to star. Start creates the pointer container and calls
 * GetStarSystem, which either reuses the star objects cached in StarsContainer's static fields
 * (same seed) or regenerates them from the seed. It then restores visited stars, offline fuel
 * recharge and the camera FOV. Each Update reads the map controls, reprojects every pointer, picks
 * the pointer nearest the monitor centre as currentStar, and starts the Travel coroutine when the
 * starter is pressed. Travel, StopTravel and LateUpdate share spaceship, reachedStar,
 * travelDestinationPointer and the PlayerPrefs keys GalaxySeed, ppos, FuelUnits and VisitedStars.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class MissionManager : MonoBehaviour{

	public bool debugGalaxy;
	/// <summary>
	/// Written to the GalaxySeed pref in Awake, then read back with int.Parse in GetStarSystem, so
	/// it must hold only digits.
	/// </summary>
	public string debugGalaxySeed = "000085";
	public bool debugButton;
	public int debugDist;

	public GameObject mirrorMoon;

	public Transform playerTransform;

	/// <summary>
	/// Sizes starSystem, pointerSystem and starsIDs alike; index 0 is always the star stored in
	/// mirrorMoon.
	/// </summary>
	public int starsNumber = 1000;
	public int outerStarsNumber = 1000;

	public GameObject star;
	public GameObject outerStar;

	/// <summary>
	/// Star i&gt;0 gets integer coordinates from Random.Range(-starsDistance, starsDistance), so
	/// with 500 each axis lies in -500..499; the sectors table is also built from this value.
	/// </summary>
	public int starsDistance = 500;
	/// <summary>
	/// Distance range for the star at index 0, placed on a sphere around this transform;
	/// Random.Range on ints excludes mirrorMaxDistance.
	/// </summary>
	public int mirrorMinDistance = 250;
	public int mirrorMaxDistance = 350;

	/// <summary>
	/// Sampled at a uniform random point in [0,1] to give each billboard its scaleFactor; with the
	/// default keys that is 0.005..0.03, halved for outer stars.
	/// </summary>
	public AnimationCurve intensityDistribution = new AnimationCurve(new Keyframe(0,0.005f), new Keyframe(1,0.03f));

	public GameObject[] starSystem;
	public GameObject[] outerStars;
	public string[] starsIDs;

	public Transform monitor;
	/// <summary>
	/// World x and y are multiplied by this to get a pointer's offset on the monitor, and z is
	/// dropped: a star at x=500 sits 1.0 unit right of the focus point.
	/// </summary>
	public float monitorScale = 0.002f;
	public GameObject playerIcon, selectionPointer, destinationPointer;
	public GameObject pointer;
	/// <summary>
	/// Pointer scale is lerped between these by starsDistance/distance*0.1, clamped to [0,1] by
	/// Mathf.Lerp.
	/// </summary>
	public float pMaxSize = 0.5f, pMinSize = 0.01f;
	public GameObject[] pointerSystem;
	private BoxCollider monitorColl;
	/// <summary>
	/// Half the monitor BoxCollider size, set in Start; it is the clip rectangle for the
	/// destination and travel lines in LateUpdate.
	/// </summary>
	private Extents monitorExtents;

	/// <summary>
	/// Pan offset added to the monitor position when placing pointers and the player icon;
	/// MapControls, FindPlayer and FindTravelDestination move it.
	/// </summary>
	public Vector3 monitorFocus = new Vector3(0,0,0);

	public TextMesh[] travelDescription;
	public TextMesh[] fuelDescription;

	public GameObject currentStar;
	public GameObject reachedStar;
	float currentStarDistance;
	float destinationDistance;

	public GameObject currentPointer, travelDestinationPointer;
	/// <summary>
	/// Reset to true at the top of each Update and set false when the destination pointer is culled
	/// behind the player; LateUpdate then hides the destination line.
	/// </summary>
	bool travelDestinationPointerVisible = true;
	public GameObject reachedStarPointer;
	public GameObject debugTravelDestinationPointer;
	/// <summary>
	/// False while Travel runs and true once StopTravel has run; while false, Update keeps
	/// spaceship.travelling in step with the starter and checks the eco inputs.
	/// </summary>
	public bool travelStopped;

	public PlanetData planetData;
	public GalaxyUpdates galaxyUpdates;

	public Material starMat, outerStarMat;

	/// <summary>
	/// Star indices in visit order, persisted under VisitedStars; each consecutive pair gets one
	/// travel line, so there are Count-1 lines.
	/// </summary>
	public List<int> visitedStars;
	public List<int> namedStars;

	public Color visitedColor;
	public Material visitedMaterial;
	public Material pointerMaterial;
	public Material landedMaterial, nightLandedMaterial;

	public InputMachine[] ecoFriendlyInputs;
	public bool isTravelEco;
	public float travelTime;

	public Material destinationLineMaterial, travelLineMaterial;
	LineRenderer destinationLine;
	List<LineRenderer> travelLines;

	public Camera myCamera;
	public float baseFOV;
	float minFOV, maxFOV, fovMaxLimit;
	public float distortionTime = 4, distortionTimeStop = 3.2f;
	bool activateCameraAnimation;
	/// <summary>
	/// Progress of the FOV animation, from 0 to 1; Travel and StopTravel reset it to 0 and Update
	/// clamps it at 1.
	/// </summary>
	float currFovAnimTime = 1f;

	public Spaceship spaceship;
	public MonitorControls monitorControls;
	public InputMachine visibilitySwitch;

	public GameObject mirrorMoonPointer;
	GameObject selectedStarSkyPointer;

	public StarsContainer starsContainer;
	GameObject pointersContainer;

	/// <summary>
	/// Ten (low, high) ranges that split -starsDistance..starsDistance into fifths; StarName maps
	/// each coordinate to one of ten letters through them.
	/// </summary>
	public Vector2[] sectors;

	public MonitorSwitches monitorSwitches;
	public InputMachine lightsButton;
	public TextMesh discCompletionDescription;
	public SelectorsActivationManager SAM;

	public float maxTimeDistance = 45;
	public float publicTimeNeeded;

	float lastRotX, lastRotY, lastPanX, lastPanY;
	public AudioSource rotateSound, panSound;

	public Transform chargeBar;
	public AnimationCurve fovCurve, fovCurveStop;
	float chargeBarEmptyTime = 0.2f;

	public InputMachine mapMonitoInput;
	public Renderer mapMonitorRenderer;
	public InputMachine statsMonitoInput;
	public Renderer statsMonitorRenderer;

	/// <summary>
	/// The +1 on each upper bound, together with the strict comparisons in StarName, makes a
	/// boundary value fall in the lower sector. With 500, -400 lands in (-500,-399) and 0 lands in
	/// (-100,1). The values come from starsDistance as it stands when the constructor runs.
	/// </summary>
	public MissionManager(){
		sectors = new Vector2[]{
			new Vector2(-starsDistance, -starsDistance*4/5+1),
			new Vector2(-starsDistance*4/5, -starsDistance*3/5+1),
			new Vector2(-starsDistance*3/5, -starsDistance*2/5+1),
			new Vector2(-starsDistance*2/5, -starsDistance*1/5+1),
			new Vector2(-starsDistance*1/5, 1),
			new Vector2(0, starsDistance*1/5+1),
			new Vector2(starsDistance*1/5, starsDistance*2/5+1),
			new Vector2(starsDistance*2/5, starsDistance*3/5+1),
			new Vector2(starsDistance*3/5, starsDistance*4/5+1),
			new Vector2(starsDistance*4/5, starsDistance+1)
		};
	}

	public virtual void  Awake (){
		// Only in the editor: forces the debug seed and resets ppos to the same string GetString
		// falls back to, so no saved star position is restored.
		if ( debugGalaxy && Application.isEditor){
			PlayerPrefs.SetString("GalaxySeed", debugGalaxySeed);
			PlayerPrefs.SetString("ppos", "noPositionSaved");
			StartCoroutine(Instructions.TypeText(8));
		}
	}

	/// <summary>
	/// Fills starSystem, outerStars, pointerSystem and starsIDs. Start must first allocate starsIDs
	/// and create pointersContainer. When the saved seed matches the cached one, the existing star
	/// objects are reused. Otherwise every child of starsContainer is destroyed and the galaxy is
	/// rebuilt from the seed.
	/// </summary>
	public virtual void  GetStarSystem (){

		string hash = null;


		// The seed comes from a string pref, with a fixed fallback when the key is missing; a
		// non-numeric value makes int.Parse throw.
		int seed = int.Parse(PlayerPrefs.GetString("GalaxySeed", "000022"));


		// Cached branch: star objects survive in StarsContainer's static arrays, so only their
		// transforms and the per-scene pointers are rebuilt.
		if( (seed == StarsContainer.lastSeed) && StarsContainer.created){

			// MapControls rotates the container around the player, so it is reset here before the
			// stars are repositioned inside it.
			starsContainer.transform.localPosition = Vector3.zero;
			starsContainer.transform.localRotation = Quaternion.identity;

			starSystem = StarsContainer.starSystem;
			outerStars = StarsContainer.outerStars;

			// Pointers belong to pointersContainer, which Start has just created, so a fresh array
			// is filled even when the stars are reused.
			pointerSystem = new GameObject[starsNumber];

			for (int i=0; i<starsNumber; i++){

				if (i == 0) mirrorMoon = starSystem[i];

				StarBillboard star = starSystem[i].GetComponent(typeof(StarBillboard)) as StarBillboard;
				star.player = playerTransform;
				// Random is not reseeded in this branch, so scale factors are drawn again from
				// whatever state Random is in.
				star.scaleFactor = intensityDistribution.Evaluate(UnityEngine.Random.Range(0,1f));
				star.staticStar = false;

				// StarData stores positions offset by +500, so subtracting 500 restores each
				// star's generated position as a local position in the reset container.
				Vector3 pos = starSystem[i].GetComponent<StarData>().starPosition;
				float tx = pos.x - 500;
				Vector3 spos = starSystem[i].transform.localPosition;
				spos.x = tx;
				starSystem[i].transform.localPosition = spos;
				float ty = pos.y - 500;
				Vector3 sty = starSystem[i].transform.localPosition;
				sty.y = ty;
				starSystem[i].transform.localPosition = sty;
				float tz = pos.z - 500;
				Vector3 stz = starSystem[i].transform.localPosition;
				stz.z = tz; 
				starSystem[i].transform.localPosition = stz;



				Vector3 sp = starSystem[i].transform.position;
				// A pointer starts at the monitor position plus the star's scaled x and y; Update
				// repositions it every frame.
				pointerSystem[i] = (GameObject)Instantiate(pointer, monitor.position + new Vector3(sp.x*monitorScale, sp.y*monitorScale, 0) , Quaternion.identity);
				pointerSystem[i].transform.parent = pointersContainer.transform;
				pointerSystem[i].name = "P" + starSystem[i].name;
				// ID is the seed string followed by the nine-digit coordinate code that StarName
				// writes from character 6 of the name.
				starsIDs[i] = PlayerPrefs.GetString("GalaxySeed", "000022") + starSystem[i].name.Substring( 6, 9 );


				// The coordinate code plus a fixed suffix is hashed and compared with the ppos
				// pref that Travel writes on arrival; a match puts the player back on the star
				// where they last landed.
				hash = Md5.Md5Sum( starSystem[i].name.Substring( 6, 9 ) + "bidet" );
				if(hash == PlayerPrefs.GetString("ppos", "noPositionSaved") ){

					playerTransform.position = starSystem[i].transform.position;
					reachedStar = starSystem[i];
					reachedStarPointer = pointerSystem[i];

					EditableTextMesh.currentState = CurrentState.textLoad;
					// The cartridge is made ready to travel unless PlanetData.backFromSideA is
					// set.
					if(!PlanetData.backFromSideA)
						planetData.cartStatus = CartridgeStatus.readyToTravel;

					planetData.cartridge.selector.selectorActive = true;
					monitorControls.findSpaceship.startValueX = 1;

				}
			}

			// Outer stars are repositioned the same way as the main stars and rescaled to half the
			// intensity curve.
			for (int i=0; i<outerStarsNumber; i++){

				Vector3 pos = outerStars[i].GetComponent<StarData>().starPosition;
				float tx = pos.x - 500;
				Vector3 spos = outerStars[i].transform.localPosition;
				spos.x = tx;
				outerStars[i].transform.localPosition = spos;
				float ty = pos.y - 500;
				Vector3 sty = outerStars[i].transform.localPosition;
				sty.y = ty;
				outerStars[i].transform.localPosition = sty;
				float tz = pos.z - 500;
				Vector3 stz = outerStars[i].transform.localPosition;
				stz.z = tz; 
				outerStars[i].transform.localPosition = stz;

				OuterStarBillboard star = outerStars[i].GetComponent(typeof(OuterStarBillboard)) as OuterStarBillboard;
				star.player = playerTransform;
				star.scaleFactor = 0.5f * intensityDistribution.Evaluate(UnityEngine.Random.Range(0,1f));
				star.UpdateScale();

			}


		}else{

			// Children are gathered into a list first and destroyed afterwards, so the transform
			// is not enumerated while objects are being destroyed.
			List<GameObject> destroyList = new List<GameObject>(starsContainer.transform.childCount);
			foreach (Transform child in starsContainer.transform)
				destroyList.Add(child.gameObject);
			foreach(GameObject go in destroyList)
				Destroy(go);

			int newx =0 , newy =0, newz =0;
			// Seeding Random makes every following draw deterministic: positions, scales, the
			// mirror-moon digits and the outer stars. Adding, removing or reordering any Random
			// call here changes the galaxy produced by every saved seed.
			UnityEngine.Random.seed = seed;
			starSystem = new GameObject[starsNumber];
			pointerSystem = new GameObject[starsNumber];
			for (int i=0; i<starsNumber; i++){

				starSystem[i] = (GameObject)Instantiate(star, transform.position, Quaternion.identity);
				starSystem[i].GetComponent<StarBillboard> ().player = playerTransform;

				if (i == 0){
					// Mirror moon: a random direction scaled by an integer distance in
					// [mirrorMinDistance, mirrorMaxDistance), then truncated to integer
					// coordinates.
					int newdist = UnityEngine.Random.Range(mirrorMinDistance, mirrorMaxDistance);
					Vector3 newposition = UnityEngine.Random.onUnitSphere*newdist;
					newx = (int)newposition.x;
					newy = (int)newposition.y;
					newz = (int)newposition.z;

				}else{

					newx = UnityEngine.Random.Range(-starsDistance, starsDistance);
					newy = UnityEngine.Random.Range(-starsDistance, starsDistance);
					newz = UnityEngine.Random.Range(-starsDistance, starsDistance);
				}



				starSystem[i].transform.position = transform.position + new Vector3(newx, newy, newz);

				StarData sd = starSystem[i].GetComponent<StarData>();
				sd.starIndex = i;
				// Stored with a +500 offset so the cached branch can rebuild the position by
				// subtracting 500.
				sd.starPosition.x = starSystem[i].transform.position.x + 500;
				sd.starPosition.y = starSystem[i].transform.position.y + 500;
				sd.starPosition.z = starSystem[i].transform.position.z + 500;

				Vector3 sp = starSystem[i].transform.position;
				pointerSystem[i] = (GameObject)Instantiate(pointer, monitor.position + new Vector3(sp.x*monitorScale, sp.y*monitorScale, 0) , Quaternion.identity);
				starSystem[i].GetComponent<StarBillboard>().scaleFactor = intensityDistribution.Evaluate(UnityEngine.Random.Range(0,1f));

				// StarName must run before starsIDs and the ppos hash, because both read the name
				// it writes.
				StarName(starSystem[i], i);

				starsIDs[i] = PlayerPrefs.GetString("GalaxySeed", "000022") + starSystem[i].name.Substring( 6, 9);
				starSystem[i].transform.parent = starsContainer.transform;
				pointerSystem[i].transform.parent = pointersContainer.transform;
				pointerSystem[i].name = "P" + starSystem[i].name;

				if (i == 0) mirrorMoon = starSystem[i];

				hash = Md5.Md5Sum( starSystem[i].name.Substring( 6, 9 ) + "bidet" );
				if(hash == PlayerPrefs.GetString("ppos", "noPositionSaved") ){

					playerTransform.position = starSystem[i].transform.position;
					reachedStar = starSystem[i];
					reachedStarPointer = pointerSystem[i];

					EditableTextMesh.currentState = CurrentState.textLoad;
					if(!PlanetData.backFromSideA)
						planetData.cartStatus = CartridgeStatus.readyToTravel;

					planetData.cartridge.selector.selectorActive = true;
					monitorControls.findSpaceship.startValueX = 1;

				}

				//check su stelle "vicine"
				for (int ii=0; ii<i; ii++){
					// Characters from index 6 on are the coordinate code, so an equal suffix means
					// an earlier star already has the same integer position. Both new objects are
					// destroyed and i is stepped back, so the loop's i++ refills the same slot
					// with the next random draws. Index 0 never enters this loop.
					if (starSystem[ii].name.Substring( 6 ) == starSystem[i].name.Substring( 6 )){
						Destroy(starSystem[i]);
						Destroy(pointerSystem[i]);

						i -=1;
						break;

					}
				}
			}
			// The mirror moon keeps its three sector letters and coordinate code but gets two
			// digits from a seeded draw in place of its index. A draw of 42 gives "042", then
			// "42". The code from character 6 is unchanged, so starsIDs[0] and the position hash
			// still match.
			mirrorMoon.name = mirrorMoon.name.Substring( 0, 3 ) + "/" + UnityEngine.Random.Range(0, 999).ToString("000").Substring(1, 2) + mirrorMoon.name.Substring( 6, 9 );
			// The pointer name is kept as "P" plus the star name after the rename.
			pointerSystem[0].name = "P" + mirrorMoon.name;

			// fondale
			GameObject outStars = new GameObject("_OUTERSTARSCONTAINER");
			outStars.transform.parent = starsContainer.transform;
			outStars.transform.localPosition = Vector3.zero;

			outerStars = new GameObject[outerStarsNumber];

			for (int i=0; i<outerStarsNumber; i++){
				
				GameObject outerStar = (GameObject)Instantiate(this.outerStar, transform.position, Quaternion.identity);
				outerStar.name = "Outer star";
				
				// Outer stars lie on a shell between 2.8 and 3 times starsDistance, 1400..1500
				// with the default, far outside the main cube.
				float outdist = UnityEngine.Random.Range(starsDistance*2.8f, starsDistance*3);
				outerStar.transform.position = transform.position + UnityEngine.Random.onUnitSphere*outdist;
				
				StarData sd = outerStar.GetComponent<StarData>();
				sd.starIndex = i;
				sd.starPosition.x = outerStar.transform.position.x + 500;
				sd.starPosition.y = outerStar.transform.position.y + 500;
				sd.starPosition.z = outerStar.transform.position.z + 500;
				
				outerStar.transform.parent = outStars.transform;
				OuterStarBillboard star = outerStar.GetComponent(typeof(OuterStarBillboard)) as OuterStarBillboard;
				star.player = playerTransform;
				star.scaleFactor = 0.5f * intensityDistribution.Evaluate(UnityEngine.Random.Range(0,1f));
				star.UpdateScale();
				outerStars[i] = outerStar;
			}

			// Cached for the next GetStarSystem call with the same seed, which then takes the
			// reuse branch.
			StarsContainer.lastSeed = seed;
			StarsContainer.starSystem = starSystem;
			StarsContainer.outerStars = outerStars;

		}

	}

	/// <summary>
	/// Start runs the one-time setup in order. starsIDs and pointersContainer must exist before
	/// GetStarSystem writes into them, and visitedStars must be loaded before the travel lines and
	/// pointer materials are set up.
	/// </summary>
	public virtual void  Start (){

		starMat.SetColor("_Emission", Color.white);
		outerStarMat.SetColor("_Emission", Color.white);

		// The player is parented to this object, so its localPosition shares this object's frame;
		// SecondaryMonitor prints that localPosition.
		playerTransform.parent = transform;

		starsIDs = new string[starsNumber];

		pointersContainer = new GameObject("POINTERSCONTAINER");
		pointersContainer.transform.parent = monitor;
		pointersContainer.transform.localPosition = new Vector3(0, 0, 0);

		// Overwrites any inspector reference with the StarsContainer found in the scene.
		starsContainer = FindObjectOfType(typeof(StarsContainer)) as StarsContainer;


		GetStarSystem();
		visitedStars = new List<int>(PlayerPrefsX.GetIntArray("VisitedStars"));
		namedStars = new List<int>(PlayerPrefsX.GetIntArray("NamedStars"));

		// List.Remove drops only the first -1 in each list.
		visitedStars.Remove(-1);
		namedStars.Remove(-1);

		// The prefab field is replaced by its scene instance, so from here playerIcon,
		// selectionPointer and destinationPointer refer to objects on the monitor.
		playerIcon = (GameObject)Instantiate(playerIcon, monitor.position + new Vector3(playerTransform.position.x*monitorScale, playerTransform.position.y*monitorScale, 0) , Quaternion.FromToRotation( Vector3.forward, transform.up ) ) ;
		playerIcon.transform.parent = monitor;
		selectionPointer = (GameObject)Instantiate(selectionPointer, monitor.position + new Vector3(playerTransform.position.x*monitorScale, playerTransform.position.y*monitorScale, 0) , Quaternion.FromToRotation( Vector3.forward, transform.up ) );
		selectionPointer.transform.parent = monitor;
		// Zero scale hides the marker until Update finds a selected star; the destination marker
		// below works the same way.
		selectionPointer.transform.localScale = new Vector3(0, 0, 0);
		destinationPointer = (GameObject)Instantiate(destinationPointer, monitor.position + new Vector3(playerTransform.position.x*monitorScale, playerTransform.position.y*monitorScale, 0) , Quaternion.FromToRotation( Vector3.forward, transform.up ) );
		destinationPointer.transform.parent = monitor;
		destinationPointer.transform.localScale = new Vector3(0, 0, 0);

		monitorColl = monitor.gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
		Vector3 extents = monitorColl.size/2;
		monitorExtents = new Extents(-extents.x, extents.x, -extents.y, extents.y);

		// Offline recharge runs only when a fuel value has been saved. Whole recharge periods
		// elapsed since the stored binary DateTime are added to the saved units. For example, 3600
		// s away with a rechargeTime of 60 adds 60 units before clamping to [0, max].
		if ( PlayerPrefs.GetString("FuelUnits") != string.Empty ){
			DateTime currDate = DateTime.Now;
			Int64 retrievedTime = Convert.ToInt64(PlayerPrefs.GetString("LeftNavigationTime", SaveOnQuit.CurrentDateSting()));
			Debug.Log("oldDate: " + DateTime.FromBinary(retrievedTime));
			print("Difference: " + (currDate.Subtract(DateTime.FromBinary(retrievedTime))));
			double secondsDiffFromLastNavigation = (currDate.Subtract(DateTime.FromBinary(retrievedTime))).TotalSeconds;
			float recharge = Mathf.Floor((float)(secondsDiffFromLastNavigation / spaceship.fuel.rechargeTime));
			float fuelleft = int.Parse ( PlayerPrefs.GetString("FuelUnits") ) + recharge;
			Debug.Log("FuelInTime: " + fuelleft + " UnitsSinceLastNavigation: " + recharge);
			spaceship.fuel.units = (int)Mathf.Clamp(fuelleft, 0, spaceship.fuel.max); 
			// A saved value above max replaces the result with 10.
			if (spaceship.fuel.units == null || int.Parse(PlayerPrefs.GetString("FuelUnits")) > spaceship.fuel.max) spaceship.fuel.units = 10; 
		}

		// While the SIDEA pref is below 4, fuel is forced to 0 whatever was restored.
		if (PlayerPrefs.GetInt("SIDEA", 0) < 4) spaceship.fuel.units = 0;

		galaxyUpdates.UpdateStarNamesOffline();

		// FOV falls with the aspect ratio: 16:9 gives 71.2 - 15.9*1.778 ≈ 42.9 and 4:3 gives about
		// 50.0. The camera's inspector FOV acts as a lower bound.
		float ratio = Screen.width*1.0f/Screen.height;
		fovMaxLimit = myCamera.fieldOfView;
		myCamera.fieldOfView = ratio*-15.9f + 71.2f;
		if (myCamera.fieldOfView < fovMaxLimit)
			myCamera.fieldOfView = fovMaxLimit;

		baseFOV = myCamera.fieldOfView;
		minFOV = baseFOV;
		// Travel widens the FOV toward 1.25 times the base value.
		maxFOV = baseFOV*1.25f;

		// Line points are set in the line object's local space, which sits 0.001 in front of the
		// pointers along z.
		GameObject destinationLineObject = new GameObject("destinationLineObject");
		destinationLineObject.transform.parent = pointersContainer.transform;
		destinationLineObject.transform.localPosition = new Vector3(0, 0, -0.001f);
		destinationLine = destinationLineObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
		destinationLine.useWorldSpace = false;
		destinationLine.material = destinationLineMaterial;
		destinationLine.enabled = false;
		destinationLine.SetPosition(0, Vector3.zero);
		destinationLine.SetPosition(1, Vector3.zero);

		// An empty list gives -1 and the loop adds no lines.
		int travelLinesCount = visitedStars.Count - 1;

		travelLines = new List<LineRenderer>();
		for (int i=0; i<travelLinesCount; i++)
			AddTravelLine();

		visitedMaterial.color = Color.black;
		
		
		float alpha = 1f;
		Color tempVMC = visitedMaterial.color;
		tempVMC.a = alpha;
		visitedMaterial.color = tempVMC;
		
		
		// Each pointer gets the plain pointer material, and pointers of visited stars get
		// visitedMaterial, by a linear scan of visitedStars.
		for (int i=0; i<starsNumber; i++){
			if (pointerSystem[i].renderer.material != pointerMaterial) pointerSystem[i].renderer.material = pointerMaterial;
			foreach (int visitedStar in visitedStars) {
				if (visitedStar == i) {
					pointerSystem[i].renderer.material = visitedMaterial;
					break;
				}
			}
		}

		// The sky marker is parented to starsContainer so it turns with the stars when the map is
		// rotated; it stays hidden until a star is selected.
		selectedStarSkyPointer = (GameObject)Instantiate(mirrorMoonPointer, Vector3.zero, Quaternion.identity);
		selectedStarSkyPointer.transform.parent = starsContainer.transform;
		selectedStarSkyPointer.renderer.enabled = false;

	}

	/// <summary>
	/// Adds one hidden line renderer for one pair of consecutive visited stars. Start calls it for
	/// the pairs already saved, and Travel calls it after each arrival, because each new visited
	/// star adds one pair.
	/// </summary>
	public virtual void AddTravelLine () {

		GameObject travelLineObject = new GameObject("travelLineObject");
		travelLineObject.transform.parent = pointersContainer.transform;
		travelLineObject.transform.localPosition = new Vector3(0, 0, -0.001f);
		LineRenderer travelLine = travelLineObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
		travelLine.useWorldSpace = false;
		travelLine.material = travelLineMaterial;
		travelLine.enabled = false;
		travelLine.SetPosition(0, Vector3.zero);
		travelLine.SetPosition(1, Vector3.zero);

		travelLines.Add(travelLine);

	}

	/// <summary>
	/// Builds a name of the form "LLL/NN" + nine digits. For index 5 at (-120, 30, 499), x falls in
	/// (-200,-99) giving U, y in (0,101) giving H and z in (400,501) giving X. The name becomes
	/// "UHX/05380530999". A coordinate in no range keeps the default B, C or D for its axis.
	/// </summary>
	public virtual void StarName(GameObject star, int starNumber){
		Vector3 pos = star.transform.position;
		string[] sectorNames = {"B", "C", "D"};
		string[] sectorLetters = {"A", "E", "I", "U", "Y", "H", "J", "L", "T", "X"};
		int[] sectorNumbers = {(int)pos.x, (int)pos.y, (int)pos.z};

		for (int i=0; i<3; i++){
			for (int j=0; j<sectors.Length; j++){
				if (sectorNumbers[i] > sectors[j].x && sectorNumbers[i] < sectors[j].y) sectorNames[i] = sectorLetters[j];  
			}
		}

		star.name = sectorNames[0] + sectorNames[1] + sectorNames[2];
		// Only the last two digits of the index are kept: 137 gives "137", then "37".
		star.name += "/" + (starNumber).ToString("000").Substring(1, 2);
		// Each coordinate plus 500 is written as three digits, so -500..499 becomes 000..999; this
		// is the code read back with Substring(6, 9).
		star.name += (pos.x+500).ToString("000") + (pos.y+500).ToString("000") + (pos.z+500).ToString("000");
		star.name = star.name.Replace("-", string.Empty);
	}

	public virtual void OnDestroy(){
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Per-frame flow. Map controls are read first, because they rotate the stars and reset the
	/// player's rotation that the culling plane uses. Then pointers are reprojected and the
	/// selection is picked. Fuel, speed and the monitor text are updated before the starter is
	/// checked, and the FOV animation runs last.
	/// </summary>
	public virtual void  Update (){

		MapControls();

		// With the lights on, each readout uses visitedColor while its switch output is below 1,
		// otherwise black; with the lights off everything is black.
		if ( lightsButton.output > 0 ) {

			if ( monitorSwitches.switches[1].output < 1 ) {
				travelDescription[3].color = visitedColor;
				travelDescription[5].color = visitedColor;
			}
			else { 
				travelDescription[3].color = Color.black;
				travelDescription[5].color = Color.black;
			}


			if ( monitorSwitches.switches[3].output < 1 ) fuelDescription[1].color = visitedColor; else fuelDescription[1].color = Color.black;
			if ( monitorSwitches.switches[4].output < 1 ) discCompletionDescription.color = visitedColor; else discCompletionDescription.color = Color.black;
			if ( monitorSwitches.switches[0].output < 1 ){
				visitedMaterial.color = visitedColor;
				
				
				float alpha = 1f;
				Color tempVMC = visitedMaterial.color;
				tempVMC.a = alpha;
				visitedMaterial.color = tempVMC;
				
			}
			else {
				visitedMaterial.color = Color.black;
				
				
				// With switch 0 on, visited pointers are drawn black at 0.35 alpha.
				float alpha = 0.35f;
				Color tempVMC = visitedMaterial.color;
				tempVMC.a = alpha;
				visitedMaterial.color = tempVMC;
				
			}


		}else{
			travelDescription[3].color = Color.black;
			travelDescription[5].color = Color.black;
			fuelDescription[1].color = Color.black;
			discCompletionDescription.color = Color.black;
			visitedMaterial.color = Color.black;
			
			
			float alpha = 1f;
			Color tempVMC = visitedMaterial.color;
			tempVMC.a = alpha;
			visitedMaterial.color = tempVMC;
			
		}


		// Despite their names, maxX and maxY end as the smallest pointer x and y, and minX and
		// minY as the largest; maxZ tracks the smallest squared distance from the centre.
		float maxX = float.PositiveInfinity, minX = float.NegativeInfinity;
		float maxY = float.PositiveInfinity, minY = float.NegativeInfinity;
		float maxZ = 1000000;

		Vector3 pPos = playerTransform.position;
		Vector3 monitorFocusPoint = monitor.position + monitorFocus;
		Vector3 monitorBounds = monitorColl.size/2;

		// MapControls has just reset the player to identity rotation, so this plane faces world
		// forward and stars behind the player's z fall on its negative side.
		Plane plane = new Plane(playerTransform.forward, playerTransform.position);

		travelDestinationPointerVisible = true;

		Debug.DrawLine(playerTransform.position, playerTransform.position + playerTransform.forward * debugDist, Color.red);

		for (int i=0; i<starsNumber; i++){

			Vector3 ssPos = starSystem[i].transform.position;

			if( visibilitySwitch.output > 0 || debugButton ){
				//controllo pointer seleziondo
				if( reachedStarPointer != pointerSystem[i] ){

					// With the visibility switch or debug button on, pointers of stars behind the
					// player are hidden and skipped, so they can never be selected; the reached
					// star's pointer is exempt.
					if( !plane.GetSide(ssPos)){

						pointerSystem[i].renderer.enabled = false;
						if (travelDestinationPointer == pointerSystem[i]) travelDestinationPointerVisible = false;
						continue;
					}

				}
			}
		 
			Transform tra = pointerSystem[i].transform;
			tra.position = monitorFocusPoint + new  Vector3(ssPos.x*monitorScale, ssPos.y*monitorScale, 0);
			// Closer stars get larger pointers. At distance 500, t=0.1 gives 0.01 + 0.1*0.49 ≈
			// 0.059. At 50 or closer, t reaches 1 and the size is pMaxSize.
			float px = starsDistance/Vector3.Distance(ssPos, pPos) * 0.1f;
			float zScale = Mathf.Lerp(pMinSize, pMaxSize, px);
			tra.localScale = new Vector3(zScale, zScale, 1);
			Vector3 a = tra.localPosition;

			// Pointers whose local position lies outside the collider's half-size are hidden but
			// still count toward the bounds and selection below.
			if ( a.x > monitorBounds.x || a.x < -monitorBounds.x || a.y > monitorBounds.y || a.y < -monitorBounds.y){
				pointerSystem[i].renderer.enabled = false;
				playerIcon.SetActive (true);
			}else{
				pointerSystem[i].renderer.enabled = true;
				playerIcon.SetActive (true);
			}
			
			if(a.x < maxX) maxX = a.x;
			if(a.x > minX) minX = a.x;
			if(a.y < maxY) maxY = a.y;
			if(a.y > minY) minY = a.y;


			//distanza da click
			Vector3 pos = (new Vector3(0f, 0f, 0)) - a;
			// Squared distance of the pointer from the container's local origin, the monitor
			// centre.
			float zLimit = pos.sqrMagnitude;
			if(zLimit < maxZ ){

				maxZ = zLimit;
				currentStar = starSystem[i];
				currentPointer = pointerSystem[i];
			}
			// A selection exists only if the nearest pointer is within 0.02 units of the centre
			// (0.0004 squared). A pointer at (0.01, 0.015) gives 0.000325 and is selected.
			if(maxZ > 0.0004f){
				currentStar = null;
				currentPointer =null;
			}

		}

		//pallino mirino da "click"
		if( currentStar && (currentStar != reachedStar) && (visibilitySwitch.output > 0 || debugButton) ){
			// Scaling the marker by distance/100 keeps its on-screen size steady: a star 250 units
			// away gets scale 2.5.
			selectedStarSkyPointer.transform.position = currentStar.transform.position;
			float tempDist = Vector3.Distance(currentStar.transform.position, pPos );
			float factor = tempDist / 100;
			selectedStarSkyPointer.transform.localScale = new Vector3( factor , factor , factor );
			selectedStarSkyPointer.transform.LookAt(pPos);
			selectedStarSkyPointer.renderer.enabled = true;
		}
		else{
			selectedStarSkyPointer.renderer.enabled = false;
		}

		if(reachedStarPointer){
			if ( monitorSwitches.switches[0].output < 1 )	reachedStarPointer.renderer.material = nightLandedMaterial;	else reachedStarPointer.renderer.material = landedMaterial;
		}

		// Once every pointer is on one side of the centre, the matching pan limit is pinned to the
		// current pan output; otherwise it is cleared to infinity.
		if(maxX > 0) monitorControls.panX.maxX = monitorControls.panX.output; else monitorControls.panX.maxX = float.PositiveInfinity;
		if(minX < 0) monitorControls.panX.minX = monitorControls.panX.output; else monitorControls.panX.minX = float.NegativeInfinity;
		if(maxY > 0) monitorControls.panY.maxX = monitorControls.panY.output; else monitorControls.panY.maxX = float.PositiveInfinity;
		if(minY < 0) monitorControls.panY.minX = monitorControls.panY.output; else monitorControls.panY.minX = float.NegativeInfinity;
		
		// A zero scale hides the marker when nothing is selected; the destination marker below
		// follows the same rule.
		if(currentPointer) {
			selectionPointer.transform.position = currentPointer.transform.position;
			selectionPointer.transform.localScale = new Vector3(0.15f, 0, 0.15f);
		}
		else {
			selectionPointer.transform.localScale = new Vector3(0, 0, 0);
		}
		
		if(travelDestinationPointer) {
			destinationPointer.transform.position = travelDestinationPointer.transform.position;
			destinationPointer.transform.localScale = new Vector3(0.15f, 0, 0.15f);
		}
		else {
			destinationPointer.transform.localScale = new Vector3(0, 0, 0);
		}
		
		
		Vector3 playerPos = playerIcon.transform.localPosition;
		if ( playerPos.x > monitorBounds.x || playerPos.x < -monitorBounds.x || playerPos.y > monitorBounds.y || playerPos.y < -monitorBounds.y){
			playerIcon.transform.GetChild(0).renderer.enabled = false;
		}else{
			playerIcon.transform.GetChild(0).renderer.enabled = true;
		}
		
		Vector3 destionationPointerPos = destinationPointer.transform.localPosition;
		if ( destionationPointerPos.x > monitorBounds.x || destionationPointerPos.x < -monitorBounds.x || destionationPointerPos.y > monitorBounds.y || destionationPointerPos.y < -monitorBounds.y)
			destinationPointer.renderer.enabled = false;
		else
			destinationPointer.renderer.enabled = true;



		// Fuel is updated before the speed is derived from it, so the monitor text shows this
		// frame's values.
		RechargeFuel();
		SpaceTravelDataUpdate();
		SecondaryMonitor();

		playerIcon.transform.position = monitorFocus + monitor.position + new Vector3(playerTransform.position.x*monitorScale, playerTransform.position.y*monitorScale, 0);

		// The find flag stops a second coroutine from starting while one is already moving the
		// focus; the target is the current focus minus the icon's local offset.
		if( monitorControls.findSpaceship.output > 0 && !monitorControls.findingSpaceship ){
			monitorControls.findingSpaceship = true;
			StartCoroutine(FindPlayer(monitorFocus-playerIcon.transform.localPosition));
		}
		if( monitorControls.findTravelDestination.output > 0 && !monitorControls.findingTravelDestination ){
			monitorControls.findingTravelDestination = true;
			// Without a travel destination, the find button falls back to the player icon.
			if(travelDestinationPointer) StartCoroutine(FindTravelDestination(monitorFocus-travelDestinationPointer.transform.localPosition)); else StartCoroutine(FindTravelDestination(monitorFocus-playerIcon.transform.localPosition));
			
		}

		if ( monitorControls.findTravelDestination.output > 0 && debugTravelDestinationPointer && !monitorControls.findingTravelDestination){
			monitorControls.findingTravelDestination = true;
			StartCoroutine(FindTravelDestination(monitorFocus-debugTravelDestinationPointer.transform.localPosition));
			debugTravelDestinationPointer = null;
		}

		// Travel starts only when a star other than the reached one is selected, fuel is at least
		// 20, and the cartridge is readyToTravel or stuck. Any other press leads to InvalidTravel.
		if(spaceship.engine.starter.output == 1 && !spaceship.travelling){

			if (currentStar && reachedStar != currentStar && spaceship.fuel.units > 19){
				if (planetData.cartStatus == CartridgeStatus.readyToTravel || planetData.cartStatus == CartridgeStatus.stuck) {
					
					spaceship.travelDestination = currentStar;
					spaceship.travelling = true;
					
					travelDestinationPointer = currentPointer;
					
					planetData.cartStatus = CartridgeStatus.stuck;
					
					float dist = Vector3.Distance( playerTransform.position, spaceship.travelDestination.transform.position );
					// Travel moves speed units per second, so this is the trip length in minutes:
					// 300 units at speed 2 is 150 s, or 2.5.
					travelTime = dist / spaceship.engine.speed / 60f;
					Debug.Log("travelTime: " + travelTime);
					
					StartCoroutine(Travel(spaceship.travelDestination));
				}else{
					
					StartCoroutine (InvalidTravel ());
				}
			}else{
				StartCoroutine (InvalidTravel ());			}
		}

		// Releasing the starter mid-journey clears travelling, which ends the Travel loop without
		// arrival and leads to StopTravel.
		if( spaceship.engine.starter.output == 0 && !travelStopped)
			spaceship.travelling = false;

		if( currentStar && SelectorsActivationManager.stage == 4 )
			SelectorsActivationManager.stage = 5;
		
		
		//calcolo ecotravel
		if(!travelStopped) {
			// ConsumeFuel sets the eco flag at launch; any nonzero listed input during the journey
			// clears it for the rest of the trip.
			foreach (InputMachine ecofriendlyinput in ecoFriendlyInputs) {
				if (ecofriendlyinput.output != 0) isTravelEco = false;
			}
		}



		//camera animation
		if(activateCameraAnimation){
			
			// Progress advances by deltaTime/distortionTime, so with 4 the FOV takes 4 s to follow
			// fovCurve from minFOV to maxFOV.
			currFovAnimTime += Time.deltaTime/distortionTime;
			if (currFovAnimTime > 1f) currFovAnimTime = 1f;
			
			myCamera.fieldOfView = minFOV + (maxFOV-minFOV) * fovCurve.Evaluate(currFovAnimTime);
		}
		else {
			
			currFovAnimTime += Time.deltaTime/distortionTimeStop;
			if (currFovAnimTime > 1f) currFovAnimTime = 1f;
			
			// After a stop the FOV runs back from maxFOV to minFOV, which StopTravel sets to the
			// FOV at stop time and the base FOV.
			myCamera.fieldOfView = maxFOV - (maxFOV-minFOV) * fovCurveStop.Evaluate(currFovAnimTime);
		}

	}

	/// <summary>
	/// Draws the lines after Update has placed the pointers and icon. Each segment is clipped to
	/// monitorExtents, and a null result means nothing of it is on the monitor. The texture repeats
	/// once per 20 world units of the visible part.
	/// </summary>
	public virtual void LateUpdate () {

		if (spaceship.travelling) {

			destinationLine.SetWidth(0.005f, 0.005f);

			Vector3 source = playerIcon.transform.localPosition;
			Vector3 target = destinationPointer.transform.localPosition;

			// The destination is passed first, so clippedLine[0] is the destination end and [1]
			// the player end.
			List<Vector2> clippedLine = CohenSutherland.CohenSutherlandLineClip(monitorExtents, target, source);

			if( clippedLine != null && travelDestinationPointerVisible){

				Vector2 newTarget = clippedLine[0];
				Vector2 newSource = clippedLine[1];

				// UpdateLineRender enables or disables the line a frame later; it is started every
				// frame for every line.
				StartCoroutine(UpdateLineRender(destinationLine, true));

				destinationLine.SetPosition(0, newTarget);
				destinationLine.SetPosition(1, newSource);

				float perc = (newTarget - newSource).magnitude / (target - source).magnitude;
				float distance = Vector3.Magnitude ( playerTransform.position - spaceship.travelDestination.transform.position );
				// For 200 world units with half the segment visible, perc is 0.5 and the texture
				// repeats 5 times.
				destinationLine.material.mainTextureScale = new Vector2 ( distance/20 * perc, 1 );

			} else {
				StartCoroutine(UpdateLineRender(destinationLine, false));
			}

			// Until the SIDEB pref reaches 1, the starter selector and SAM are disabled during
			// travel; SAM is enabled again when not travelling.
			if ( PlayerPrefs.GetInt("SIDEB", 0) < 1 ) {
				spaceship.engine.starter.selector.selectorActive = false;
				SAM.enabled = false;
			}

		} else {
			StartCoroutine(UpdateLineRender(destinationLine, false));

			SAM.enabled = true;
		}

		int travelLinesCount = visitedStars.Count - 1;

		for (int i=0; i<travelLinesCount; i++) {

			// Travel history lines show only with switch 0 below 1, the lights on and the
			// visibility switch at 0.
			if ( monitorSwitches.switches[0].output < 1 && lightsButton.output > 0 && visibilitySwitch.output == 0 ){

				travelLines[i].SetWidth(0.004f, 0.004f);

			// Entries are StarData.starIndex values and index pointerSystem directly.
			int a = visitedStars[i];
			int b = visitedStars[i+1];

			Vector3 source = pointerSystem[a].transform.localPosition;
			Vector3 target = pointerSystem[b].transform.localPosition;

			List<Vector2> clippedLine = CohenSutherland.CohenSutherlandLineClip(monitorExtents, target, source);

			if( clippedLine != null ){

				Vector2 newTarget = clippedLine[0];
				Vector2 newSource = clippedLine[1];

				StartCoroutine(UpdateLineRender(travelLines[i], true));

				travelLines[i].SetPosition(0, newTarget);
				travelLines[i].SetPosition(1, newSource);
				
				float perc = (newTarget - newSource).magnitude / (target - source).magnitude;
				float distance = Vector3.Magnitude ( starSystem[a].transform.position - starSystem[b].transform.position );
				travelLines[i].material.mainTextureScale = new Vector2 ( distance/20 * perc, 1 );
				
			} else {
				
				StartCoroutine(UpdateLineRender(travelLines[i], false));
			}

			}else{
				StartCoroutine(UpdateLineRender(travelLines[i], false));
			} 

		}


	}


	public virtual IEnumerator  UpdateLineRender (LineRenderer line, bool enable){ 

		yield return null;
		line.enabled = enable;

	}

	/// <summary>
	/// Fills the travel and fuel readouts. It can also clear currentStar when the star is too far
	/// away, and because Update calls it before the starter check, that star can't be travelled to
	/// in that frame.
	/// </summary>
	public virtual void  SecondaryMonitor (){
		Vector3 sourcePosition = playerTransform.localPosition;
		Vector3 destinationPosition = new Vector3(0,0,0);
		
		
		// Dots are shown when there is no travel destination.
		string travelDestinationID = ".........";
		destinationDistance = 0;
		if(spaceship.travelDestination) {
			destinationPosition = spaceship.travelDestination.transform.position;
			travelDestinationID = spaceship.travelDestination.name.Substring( 6, 9 );
			destinationDistance =  Vector3.Distance(playerTransform.position, destinationPosition);
		}
		
		bool outOfRange = false;
		if(currentStar) {
			currentStarDistance = Vector3.Distance(playerTransform.position, currentStar.transform.position);
			if ( PlayerPrefs.GetInt("SIDEB", 0) < 1) {
				// Before the SIDEB pref reaches 1, a star more than maxTimeDistance seconds away
				// at the current speed is out of range. At speed 5, a star 300 units away takes 60
				// s, which is more than 45.
				if ( (currentStarDistance/spaceship.engine.speed) > maxTimeDistance ) {
					currentStar = null;
					outOfRange = true;
				}
			}
		}

		if(currentStar){
			// The player's local position is written in the same +500, three-digit-per-axis format
			// as a star's coordinate code.
			travelDescription[0].text = "*" + (sourcePosition.x+500).ToString("000") + (sourcePosition.y+500).ToString("000") + (sourcePosition.z+500).ToString("000");
			travelDescription[1].text = "°" + currentStar.name.Substring(6, 9);
			travelDescription[2].text = " " + currentStarDistance.ToString("0000.0") + " PC";
			travelDescription[3].text = " T " + TimeToDestination(spaceship.engine.speed, currentStarDistance, false);
			travelDescription[4].text = "V" + travelDestinationID;
			// Only the destination time updates publicTimeNeeded.
			travelDescription[5].text = " T " + TimeToDestination(spaceship.engine.travelSpeed, destinationDistance, true);
			travelDescription[6].text = Md5.Md5Sum( PlayerPrefs.GetString("GalaxySeed", "000022") ).Substring(0,10);
		}else{
			travelDescription[0].text = "*" + (sourcePosition.x+500).ToString("000") + (sourcePosition.y+500).ToString("000") + (sourcePosition.z+500).ToString("000");
			
			if(outOfRange){
				travelDescription[1].text = "°" + "?????????";
				travelDescription[2].text = " " + "??????" + " PC";
				travelDescription[3].text = " T " + "????:??";
			}else{
				travelDescription[1].text = "°" + ".........";
				travelDescription[2].text = " " + "......" + " PC";
				travelDescription[3].text = " T " + ".......";
			}
			
			travelDescription[4].text = "V" + travelDestinationID;
			travelDescription[5].text = " T " + TimeToDestination(spaceship.engine.travelSpeed, destinationDistance, true);
			travelDescription[6].text = Md5.Md5Sum( PlayerPrefs.GetString("GalaxySeed", "000022") ).Substring(0,10);
		}
		
		
		float percentage = (float)spaceship.fuel.units/spaceship.fuel.max;
		fuelDescription[0].text = spaceship.fuel.units.ToString("0000") + "_" + percentage.ToString("0.0");
		
		// Same amount ConsumeFuel would spend at launch: 100 units at power 2 gives 25*2 = 50.
		fuelDescription[1].text = (spaceship.fuel.units/4 * spaceship.engine.power.output).ToString("000") + "UN" + spaceship.engine.power.output.ToString("0") + "EP";
		fuelDescription[2].text = spaceship.engine.speed.ToString("00.00") + "PCS";
		
	}

	/// <summary>
	/// Returns distance/speed/60 formatted as whole part and remainder*60. Distance 300 at speed 2
	/// gives 2.5 and "0002:30". With updatePTN set, publicTimeNeeded becomes distance/speed, here
	/// 150.
	/// </summary>
	public virtual string TimeToDestination (float speed, float distance, bool updatePTN){
		float leftDistance = distance;
		float hour = leftDistance/speed/60;
		float hoursFraction = Mathf.Floor(hour);
		float minuteFraction = (hour - hoursFraction)*60;
		string arrivalTime = hoursFraction.ToString("0000") + ":" + minuteFraction.ToString("00");
		
		if(updatePTN)
			publicTimeNeeded = hour*60;

		return arrivalTime;
	}

	public virtual void  MapControls (){
		//FLY CONTROLS
		
		float deltaX  = monitorControls.rotX.output - lastRotX;
		float deltaY  = monitorControls.rotY.output - lastRotY;

		// Rotation is in degrees of input delta times sensitivity times 700. The default 0.015
		// gives 10.5 degrees per unit of input. The stars turn around the player rather than the
		// player turning.
		starsContainer.transform.RotateAround( playerTransform.position, Vector3.up, deltaX * PlayerPrefs.GetFloat("MouseSensitivity", 0.015f)*700 );
		lastRotX = monitorControls.rotX.output;

		starsContainer.transform.RotateAround( playerTransform.position, Vector3.right, deltaY * PlayerPrefs.GetFloat("MouseSensitivity", 0.015f)*700 );
		lastRotY = monitorControls.rotY.output;

		// Keeping the player unrotated lets Update use playerTransform.forward as a fixed culling
		// direction.
		playerTransform.rotation = Quaternion.identity;

		if(deltaX > 0 || deltaY > 0 || deltaX < 0 || deltaY < 0){

			if (!rotateSound.isPlaying)
				rotateSound.Play();

		} else {

			if (rotateSound.isPlaying)
				rotateSound.Stop();
		}

		float deltaPanX  = monitorControls.panX.output - lastPanX;
		float deltaPanY  = monitorControls.panY.output - lastPanY;

		// Pan moves the focus by delta times sensitivity times 3, which is 0.045 per unit at the
		// default.
		monitorFocus.x  = monitorFocus.x + deltaPanX * PlayerPrefs.GetFloat("MouseSensitivity", 0.015f)*3;
		lastPanX = monitorControls.panX.output;
		
		monitorFocus.y = monitorFocus.y + deltaPanY * PlayerPrefs.GetFloat("MouseSensitivity", 0.015f)*3;
		lastPanY = monitorControls.panY.output;

		if(deltaPanX > 0 || deltaPanY > 0 || deltaPanX < 0 || deltaPanY < 0){
			
			if (!panSound.isPlaying)
				panSound.Play();
			
		} else {
			
			if (panSound.isPlaying)
				panSound.Stop();
		}

	}

	/// <summary>
	/// Example: 123.456 and 123.4571 share the floor 123, powerOfTen is 2 and the scale is 100, so
	/// both become 12345 and compare equal. Values on either side of an integer, such as 0.9999 and
	/// 1.0001, always compare unequal. Travel uses the Vector3 overload as its arrival test.
	/// </summary>
	public virtual bool IsApproximatelyEqual(float f1, float f2)
	{
		//The first test is to check if the integer portion is the same.
		//This test is also included in the sub-tests but I find it faster
		//to compute if the numbers are far apart. Eg, if they are 1.0 and 6.5
		//much of our floating point precision will be wasted storing the 
		//non existent decimal values between 1.0 and 6.5.
		if(Mathf.Floor(f1) != Mathf.Floor(f2)) return false;
		
		//Find out how close the numbers are to each other by
		//how many power's of 10 smaller than the larger number
		//the difference is.
		float powerOfTen = f1 == 0 ? 0 : Mathf.Floor(Mathf.Log10(Mathf.Abs(f1)));
		
		//This is 4 because our 32 bit floating point decimal contains
		//6 significant digits (we want to ignore 5~10 points difference err)
		float powerOfTen2 = Mathf.Pow(10f, 4 - powerOfTen);
		
		//Here we turn the numbers into integers by only taking the
		//significant figures
		f1 = Mathf.Floor(f1 * powerOfTen2);
		//f2*powerOfTen2 discards the numbers after the decimal point, then
		//rounds for us so that all numbers have the same amount of digits.
		f2 = Mathf.Floor(f2 * powerOfTen2);
		//Now we return true if the difference between these two numbers is
		//acceptable.
		return Mathf.Abs(f1 - f2) <= 1;
	}
	
	/// <summary>
	/// Stops at the first axis that differs.
	/// </summary>
	public virtual bool IsApproximatelyEqual(Vector3 v1, Vector3 v2)
	{
		bool eq = IsApproximatelyEqual(v1.x, v2.x);
		if(eq == true)
		{
			eq = IsApproximatelyEqual(v1.y, v2.y);
		}
		if(eq == true)
		{
			eq = IsApproximatelyEqual(v1.z, v2.z);
		}
		return eq;
	}



	/// <summary>
	/// Runs the journey one frame at a time. Fuel is consumed and the launch speed copied into
	/// travelSpeed before moving, so the trip runs at the pre-consumption speed. It ends when
	/// Update clears spaceship.travelling or the player arrives, and StopTravel follows in both
	/// cases.
	/// </summary>
	public virtual IEnumerator Travel(GameObject destination){

		travelStopped = false;
		
		activateCameraAnimation = true;
		currFovAnimTime = 0f;
		// The FOV animation widens from the current FOV, so a trip started mid-animation does not
		// jump.
		minFOV = myCamera.fieldOfView;
		maxFOV = baseFOV*1.25f;

		PlanetData.backFromSideB = false;
		PlanetData.sideBCompleted = false;

		if ( SelectorsActivationManager.stage == 5 ){
			SelectorsActivationManager.stage = 6;
			StartCoroutine(Instructions.TypeText(1));
		}

		if(reachedStar) Debug.Log ("Leaving Star: " + reachedStar.name);
		reachedStar = null;
		spaceship.engine.travelSpeed = spaceship.engine.speed;
		ConsumeFuel();

		if(reachedStarPointer){
			reachedStarPointer.renderer.material = visitedMaterial;
			reachedStarPointer = null;
		}
		
		Vector3 newPos = destination.transform.position;
		bool destinationReached = false;
		float startDistance = Vector3.Distance(playerTransform.position, destination.transform.position);
		while ( spaceship.travelling ) {
			
			float step = spaceship.engine.travelSpeed * Time.deltaTime;
			// The destination's position is read again each frame, because rotating the map during
			// travel moves the star around the player. MoveTowards never overshoots.
			newPos = Vector3.MoveTowards( playerTransform.position, destination.transform.position, step);
			
			
			// The arrival test runs before the move, so arrival is detected on the frame after the
			// player reaches the star.
			if (IsApproximatelyEqual(playerTransform.position, destination.transform.position)) {
				destinationReached = true;
				break;
			}
			
			
			playerTransform.position = newPos;
			
			
			float currentDistance = Vector3.Distance(playerTransform.position, destination.transform.position);
			// Progress fraction scaled by 10 for the bar: from 300 units with 75 left, the
			// fraction is 0.75 and the bar's x scale is 7.5.
			float currentDistancePercentage = (startDistance - currentDistance)/startDistance;
			
			chargeBar.localScale = new Vector3 ( currentDistancePercentage*10, chargeBar.localScale.y, chargeBar.localScale.z);
			
			yield return null;
		}
		
		
		if (destinationReached) {
			
			if (isTravelEco) {
				MMSteamStats.UnlockAchievement(MMSteamStats.AchievementId.ECO_TRAVEL);
				MMSteamStats.StoreStats();
			}
			
			// travelTime is in minutes, so this needs at least 10 minutes of travel at launch
			// speed.
			if (travelTime >= 10) {
				MMSteamStats.UnlockAchievement(MMSteamStats.AchievementId.FAST_TRAVEL);
				MMSteamStats.StoreStats();
			}
			
			PlayerPrefs.SetString("FuelUnits", spaceship.fuel.units.ToString());
			reachedStar = destination;
			reachedStarPointer = travelDestinationPointer;
			EditableTextMesh.currentState = CurrentState.textLoad;
			planetData.cartStatus = CartridgeStatus.landed;
			// Stores the same hash GetStarSystem compares with, so the next load places the player
			// at this star.
			string starHash = Md5.Md5Sum( reachedStar.name.Substring( 6, 9 ) + "bidet" );
			PlayerPrefs.SetString("ppos", starHash);
			Debug.Log("Reached the star!! " + reachedStar.name);
			StartCoroutine( EmptyChargeBar() );
			// Adding a visited star adds one consecutive pair, hence one more travel line.
			visitedStars.Add(reachedStar.GetComponent<StarData>().starIndex);
			PlayerPrefsX.SetIntArray("VisitedStars", visitedStars.ToArray());
			AddTravelLine();
			
		}
		StopTravel();
	}

	/// <summary>
	/// Shrinks the bar linearly from its current width to 0 over chargeBarEmptyTime seconds, then
	/// sets it exactly to 0 so frame timing leaves no remainder.
	/// </summary>
	public virtual IEnumerator EmptyChargeBar (){

		float t = chargeBarEmptyTime;
		float currentCharge = chargeBar.localScale.x;
		while (t>0){
			chargeBar.localScale = new Vector3 ( Mathf.Lerp(0, currentCharge, t/chargeBarEmptyTime), chargeBar.localScale.y, chargeBar.localScale.z);
			t -= Time.deltaTime;
			yield return null;
		}
		chargeBar.localScale = new Vector3 ( 0, chargeBar.localScale.y, chargeBar.localScale.z);

	}

	/// <summary>
	/// After 0.1 s, if the starter is still on, it is reset and the reason is flashed. Low fuel
	/// flashes the fuel bar, no selection flashes the stats monitor and selecting the reached star
	/// flashes the map monitor. A cartridge not ready to travel flashes the travel LEDs.
	/// </summary>
	public virtual IEnumerator InvalidTravel () {

		yield return new WaitForSeconds (0.1f);

		if(spaceship.engine.starter.output > 0) {
			spaceship.engine.starter.startValueX = 0;
			if (planetData.cartStatus == CartridgeStatus.readyToTravel || planetData.cartStatus == CartridgeStatus.stuck) {

				if (spaceship.fuel.units < 20) StartCoroutine (planetData.FlashLeds (true, spaceship.fuel.bar.gameObject.renderer, true, planetData.travelParticles, false, planetData.errorSound));
				if (!currentStar) {		
					if ( statsMonitoInput.output <= 0 ) StartCoroutine (planetData.FlashLeds(false, statsMonitorRenderer, true, planetData.travelParticles, false, planetData.errorSound)); else StartCoroutine (planetData.FlashLeds(true, statsMonitorRenderer, true, planetData.travelParticles, false, planetData.errorSound));
				} else if (reachedStar == currentStar) {
					if ( mapMonitoInput.output <= 0 ) StartCoroutine (planetData.FlashLeds(false, mapMonitorRenderer, true, planetData.travelParticles, false, planetData.errorSound)); else StartCoroutine (planetData.FlashLeds(true, mapMonitorRenderer, true, planetData.travelParticles, false, planetData.errorSound));
				}

			}else{

				StartCoroutine (planetData.FlashLeds(true, planetData.travelLeds, false, planetData.travelParticles, true, planetData.errorSound));
			}
		}
	}

	public virtual void  StopTravel (){

		StartCoroutine(Instructions.TypeText(0));

		travelStopped = true;

		activateCameraAnimation = false;
		currFovAnimTime = 0f;
		minFOV = baseFOV;
		// The FOV animation now runs from the current FOV back to the base FOV.
		maxFOV = myCamera.fieldOfView;

		travelDestinationPointer = null;
		spaceship.engine.starter.startValueX = 0;
		spaceship.travelling = false;
		spaceship.travelDestination = null;
		
		StartCoroutine( EmptyChargeBar() );

	}

	float rechargeTimer;
	/// <summary>
	/// Adds one unit each time the timer passes rechargeTime while below max; the timer is reset to
	/// 0, so the fraction past rechargeTime is lost. At max the timer keeps growing, so the first
	/// unit after a launch comes at once.
	/// </summary>
	public virtual void  RechargeFuel (){
		rechargeTimer += Time.deltaTime;
		if (rechargeTimer > spaceship.fuel.rechargeTime && spaceship.fuel.units < spaceship.fuel.max ){	
			rechargeTimer = 0;
			spaceship.fuel.units++;
		}
		
		
		float step = 1000 * Time.deltaTime;
		// The fuel bar moves toward the unit count at up to 1000 units per second.
		spaceship.fuel.bar.startValueX = Mathf.MoveTowards( spaceship.fuel.bar.startValueX, spaceship.fuel.units, step);
	}

	public virtual void  ConsumeFuel (){

		// A quarter of the units, times engine power, is spent: 100 units at power 1 leaves 75.
		// Only power exactly 1 counts as eco.
		spaceship.fuel.units = (int)(spaceship.fuel.units - spaceship.fuel.units/4 * spaceship.engine.power.output);

		if (spaceship.engine.power.output == 1)
			isTravelEco = true;
		else
			isTravelEco = false;
	}

	public virtual void  SpaceTravelDataUpdate (){
		// Speed follows the remaining fuel, so it drops after ConsumeFuel: 100 units at power 2
		// with 0.1 per unit gives 5.
		spaceship.engine.speed = spaceship.fuel.units/4 * spaceship.engine.power.output * spaceship.speedPerFuelUnit;
	}

	public virtual IEnumerator  FindPlayer ( Vector3 playerPosition ){
		// The step is taken from the first frame's deltaTime and reused, so the focus moves a
		// fixed distance per frame. MoveTowards ends exactly on the target, which ends the loop.
		float step = 1 * Time.deltaTime;
		while ( Vector3.Distance(monitorFocus, playerPosition) > 0 ) {
			monitorFocus = Vector3.MoveTowards(monitorFocus, playerPosition, step);
			// The find button is held on until the focus arrives, then released together with the
			// flag that allows a new search.
			monitorControls.findSpaceship.startValueX = 1;
			yield return null;
		}
		
		monitorControls.findingSpaceship = false;
		monitorControls.findSpaceship.startValueX = 0;
	}
	
	public virtual IEnumerator  FindTravelDestination ( Vector3 tD ){ // per trovare pointer destinazione
		// Same fixed per-frame step as FindPlayer; the button is held on until the focus arrives.
		float step = 1 * Time.deltaTime;
		while ( Vector3.Distance(monitorFocus, tD) > 0 ) {
			monitorFocus = Vector3.MoveTowards(monitorFocus, tD, step);
			monitorControls.findTravelDestination.startValueX = 1;
			yield return null;
		}

		monitorControls.findingTravelDestination = false;
		monitorControls.findTravelDestination.startValueX = 0;
	}
	
}
