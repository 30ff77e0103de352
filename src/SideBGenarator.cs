/*
 * Builds one procedurally generated planet scene from a galaxy seed and the planet's distances and
 * index. Awake first calls GenerateGalaxyElements, which maps planet indices to artefact prefab
 * indices. It then seeds Unity's Random with mmDistance plus planetIndex and fills randomValues,
 * which the RandomRange overloads, GetValue and the placement helpers read by fixed index. Next it
 * walks the generation, combo and puzzle percentage tables to pick this planet's puzzle, and
 * activates one building per non-empty slot, choosing its visibility and detector through
 * SetVisibility, SetDetector and SetBuildingPositionOnPlanet. The has* flags are shared state that
 * later slots read, so slot order changes the result. After Awake, Start, Update,
 * ArtefactActivated, PlayBells and FadeOutMusic handle the mirror pointer, moon speed, fuel reveal
 * and audio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class SideBGenarator : MonoBehaviour {
	
	/***** SOLO PER PREVIEW *****/
	public SideBCheat cheat;
	/// <summary>
	/// With debugData in the editor these values are pushed into the static PlanetData; otherwise
	/// Awake overwrites them from PlanetData, so inspector distances are ignored in builds.
	/// </summary>
	public LevelValues levelValues;
	
	
	
	/***** SIDEBGENARATOR VARIABLE *****/
	public PlanetGeneration planetGeneration;
	/// <summary>
	/// Chosen by the combo scan in Awake; its integer value indexes PuzzleGenerator.visibilityCombo
	/// and PuzzleGenerator.puzzles.
	/// </summary>
	public PalaceCombo palaceCombo;
	/// <summary>
	/// Rebuilt in Awake from the combo's VisCombo; each building picks from it with RandomRange
	/// over its Count.
	/// </summary>
	public List<Visibility> availableVisibility;
	/// <summary>
	/// Ordered building slots; a slot's position is also the randomValues index used for that
	/// building.
	/// </summary>
	public Palace[] puzzle;
	[System.NonSerialized]
	public static bool isMirror;
	
	/// <summary>
	/// These flags start false and are set while Awake walks the puzzle. hasRotate, hasLocalBeacon,
	/// hasBeacon and hasMove are set only after a slot's visibility, detector and interaction are
	/// chosen, so each building sees only the flags from earlier slots.
	/// </summary>
	private bool hasGun;
	private bool hasRotate;
	private bool hasBeacon;
	private bool hasLocalBeacon;
	private bool hasMove;
	private bool hasEffects;
	private bool hasTrail;
	private bool hasAuto;
	/// <summary>
	/// Set when a Fuel slot is handled before any artefact exists; CreateArtefact then looks the
	/// planet up in indexToExtra instead of indexToPuzzle.
	/// </summary>
	private bool isArtefactExtra;
	/// <summary>
	/// True only for one exact puzzle layout; it forces Always visibility, the Auto detector and
	/// fuel size 0 for every building.
	/// </summary>
	private bool isSphere;
	private bool hasNight;
	private bool hasDay;
	
	/** PLANETA **/
	public Transform[] planetObjects, moonObjects; //planetObjects[0] e moonObjects[0] sono i rock
	/// <summary>
	/// Once moon scale is known, Awake sets each entry's local y to that scale so it sits on the
	/// resized surface.
	/// </summary>
	public Transform[] moonSurfaceObjects;
	public Transform artefactsParent;
	public ArtefactRarity artefactRarity;
	public BeaconType beaconType;
	
	public Transform moon, planet;
	public Transform[] planetSurfaceObjects;
	
	/// <summary>
	/// GenerateGalaxyElements groups these by ArtefactProperties.rarity; the values stored in
	/// indexToPuzzle and indexToExtra are indices into this array.
	/// </summary>
	public GameObject[] specialObject; //Artefact puzzle+extra
	
	public Transform fuelObject, moonFuelObject;
	public SideBRechargeFuel fuelSphere;
	
	/// <summary>
	/// Both stay null until CreateArtefact runs; the Fuel slot checks planetArtefact to decide
	/// whether the fuel building starts hidden.
	/// </summary>
	private GameObject planetArtefact, moonArtefact;
	
	public Transform moonPivot, atmoMoonPivot, sunPivot;
	public RotateAround planetSatellite, moonSatellite;
	public Rocks rocks;
	
	/// <summary>
	/// Percentage removed from the moon's distance when the moon is pulled near: a distance of 100
	/// with 20 becomes 80.
	/// </summary>
	public float pullDistancePercent = 20;
	
	public Transform autoDetectorPivot; // asse (direzione orizzontale) in cui e' orientato il detector auto
	
	public Palette[] mmPalettes; //mmPalettes[0] palette pianeta; mmPalettes[1] palette luna
	/// <summary>
	/// Index into mmPalettes picked by GetValue in Awake and clamped to the last palette; the
	/// effect tints read it later.
	/// </summary>
	public int paletteIndex;
	
	/* SIDEBALANCING VARIABLES */
	public DynamicElement planetSize, moonSize, moonAtmosphereSize, sunSize, paletteElement;
	public GameObject[] localEffects, effects;
	/// <summary>
	/// Working copy of localEffects; each Effects detector removes the effect it spawned, so no
	/// local effect is spawned twice.
	/// </summary>
	private Array availableEffects;
	
	/// <summary>
	/// Used by GetValue as the full-scale distance along each axis, so a distance of galaxySize
	/// maps to the far end of a range.
	/// </summary>
	public int galaxySize = 998; //valore presente nel ferma spazio della galassia
	
	public GameObject gun, planetMesh, mirrorMesh, atmoMirror;
	public EclipseManager eclipseManager;
	public GameObject beacon, localBeacon, moonPointer;
	
	/// <summary>
	/// Each building type has a house on the planet and a pointer on the mirror moon; the pointer
	/// copies the house's rotations when isMirror is true.
	/// </summary>
	public Transform houseOfRotation, houseOfRotationPointer,
					 houseOfBeacon, houseOfBeaconPointer,
					 houseOfLocalBeacon, houseOfLocalBeaconPointer,
					 houseOfMove, houseOfMovePointer,
					 houseOfTrail, houseOfTrailPointer;
	
	/// <summary>
	/// SetVisibility stores the child of an Underground building here; once non-null, later slots
	/// get Underground only when hasMove is set, and auto revolution starts from this building's
	/// offset.
	/// </summary>
	public Transform trailParent, undergroundPalace;
	
	/// <summary>
	/// Lower bound on the magnitude of the random auto revolution speed.
	/// </summary>
	public float minRevolutionSpeed = 1f;
	public KeyOfBeacon keyOfBeaconNormal, keyOfBeaconFlux;
	
	/* MATERIAL */
	public Material rockIngame, artefactIngame, planetIngame, artefactActive;
	
	public AudioSource artefactActivationSound;
	
	public AudioSource audioBells;
	public AudioClip[] audioClips;
	public AudioSource audioAmbient;
	
	/* uscita */
	public MyFlare myFlare;
	public Ending ending;
	public GalaxyGenerator galaxyGenerator;
	public GameObject[] starSystem;
	
	public GameObject mirrorMoonPointer;
	/// <summary>
	/// Set in Awake for an extra artefact whose indicator is not No; Start then spawns
	/// mirrorMoonPointer.
	/// </summary>
	public bool hasMMPointer;
	
	/// <summary>
	/// Debug text built in Awake: seed, planet index, floored distance, then one line per building
	/// with type, visibility, detector and interaction.
	/// </summary>
	public string helpText;
	
	private List<int> freePlanetIndex;
	private List<Array> specialObjectIndex;
	
	/*HumanValue*/
	private float [] randomValues;
	/// <summary>
	/// Transforms placed so far; SetBuildingPositionOnPlanet checks each new candidate against all
	/// of them and then appends the new building.
	/// </summary>
	private Array otherBuilding;
	
	/// <summary>
	/// Both tables are filled by GenerateGalaxyElements; keys are planet indices and values are
	/// indices into specialObject.
	/// </summary>
	public Hashtable indexToPuzzle; /* <planetIndex, index> */
	public Hashtable indexToExtra; /* <planetIndex, index> */
	
	/// <summary>
	/// Set when ArtefactActivated runs.
	/// </summary>
	private bool fuelActivated;
	
	/***** CONSTRUCTOR *****/
	public SideBGenarator(){
		randomValues = new float[30];
		otherBuilding = new Array();
	}
	
	/***** UTILITY FUNCTIONS *****/
	// min is included, max is excluded
	// randomValueIndex -> è l'indice dell'array randomValues da cui va preso il valore random
	private int RandomRange(int min, int max, int randomValueIndex){
		int value;
		if(min == max)
			value = min;
		else{
			//se il valore è 1 perchè Mathf.Floor(min + 1/(1/(max-min))) farebbe max e escluderebbe
			//l'utlimo valore
			if(randomValues[randomValueIndex] == 1)
				randomValues[randomValueIndex] = 0;
			
			// Dividing by 1/(max-min) is the same as multiplying by the width: r 0.99 with 2..5
			// gives floor(2 + 2.97) = 4, the largest allowed value.
			value = (int)Mathf.Floor(min + randomValues[randomValueIndex] / (1f/(max-min)));
		}
		
		return value;
	}
	
	//min e max compresi
	private float RandomRange(float min, float max, int randomValueIndex){
		return min + (randomValues[randomValueIndex] * (max - min));
	}
	
	// assegna una localEulerAngle
	private void SetRandomRotationOnPlanet(Transform transform, int randomValueIndex){
		// Callers can pass an index past the end, as SetBuildingPositionOnPlanet does while
		// stepping through candidates.
		if(randomValueIndex >= randomValues.Length)
			randomValueIndex = 0;
		
		float xRot = randomValues[randomValueIndex]* 180;
		Vector3 euler = transform.localEulerAngles;
		euler.x = xRot;
		transform.localEulerAngles = euler;
		
		float yRot = 0;
		euler = transform.localEulerAngles;
		euler.y = yRot;
		transform.localEulerAngles = euler;
		randomValueIndex++;
		if(randomValueIndex >= randomValues.Length)
			randomValueIndex = 0;
		
		float zRot = randomValues[randomValueIndex]* 360;
		euler = transform.localEulerAngles;
		euler.z = zRot;
		transform.localEulerAngles = euler;
	}
	
	
	/*********************************** INITIALIZATION *************************************/
	
	public void OnDestroy() {
		// Releases assets nothing references any more once this generator is destroyed.
		Resources.UnloadUnusedAssets();
	}
	
	// start method
	public void Awake(){
		
		
		/** RECUPERO VALORI DIAMONDS **/
		if(levelValues.debugData && Application.isEditor){
			PlanetData.xDistance = levelValues.xDistance;
			PlanetData.yDistance = levelValues.yDistance;
			PlanetData.zDistance = levelValues.zDistance;
			if(levelValues.mmDistance == 0)
				levelValues.mmDistance = new Vector3(levelValues.xDistance, levelValues.yDistance, levelValues.zDistance).magnitude;
			PlanetData.planetIndex = levelValues.planetIndex;
		}else{
			levelValues.xDistance = PlanetData.xDistance;
			levelValues.yDistance = PlanetData.yDistance;
			levelValues.zDistance = PlanetData.zDistance;
			levelValues.mmDistance = new Vector3(levelValues.xDistance, levelValues.yDistance, levelValues.zDistance).magnitude;
			levelValues.planetIndex = PlanetData.planetIndex;
		}
		
		// Uses the same default seed string as GenerateGalaxyElements, so the logged seed is the
		// one actually used.
		helpText = "seed: " + PlayerPrefs.GetString("GalaxySeed", "000022")
					+ " planetIndex: " + levelValues.planetIndex + " mmDistance: " + Mathf.Floor(levelValues.mmDistance)
					+ "\n"; 


		if(!Application.isEditor) {
			cheat.showAllSpecialObjects = false;
			cheat.isMirror = CheatActive.Random;
			cheat.satellites = CheatActive.Random;
			cheat.effect = -1;
			cheat.rotation = CheatActive.Random;
			cheat.revolution = CheatActive.Random;
			cheat.near = CheatActive.Random;
			cheat.planetRadius = -1;
		}
		
		// GenerateGalaxyElements seeds Random with the galaxy seed and draws from it, so it must
		// run before the planet reseed; reseeding afterwards makes randomValues depend only on
		// mmDistance and planetIndex.
		GenerateGalaxyElements();

		// The sum is truncated: mmDistance 612.7 with planetIndex 40 gives seed 652, so distances
		// that differ by less than 1 can share a seed.
		Random.seed = (int)(levelValues.mmDistance + levelValues.planetIndex);
		for(int i = 0; i < randomValues.Length; i++)
			randomValues[i] = Random.value;

		
		/** PLANET GENERATION **/
		int planetGenerationIndex = 0; // indice dei vari planetGeneration disponibili
		// After the scan this holds the chosen entry's planet count and is reused as the base of
		// the combo split.
		int planetGenerationPercent = 0;
		int totalPlanet = 0;
		int indexInGeneration = 0; // numero di pianeti in cui deve comparire il planetGeneration attuale
		
		// Walks the generation table, each entry covering percent*10 consecutive planet indices.
		// Example: percents 30 and 20 give indices 0..299 to the first entry and 300..499 to the
		// second; planetIndex 350 picks the second with indexInGeneration 50. If no entry covers the index, the
		// last entry stays selected and indexInGeneration stays 0.
		foreach(PlanetGenerationPercentage i in PuzzleGenerator.planetGenerationPercentage){
			planetGenerationPercent = (int)(i.percent * 10);
			totalPlanet += planetGenerationPercent;
			planetGeneration = i.planetGeneration;

			if(levelValues.planetIndex < totalPlanet){
				if(planetGenerationIndex == 0)
					indexInGeneration = levelValues.planetIndex;
					else indexInGeneration = levelValues.planetIndex - (totalPlanet - planetGenerationPercent);
				break;
			}
			
			planetGenerationIndex++;
		}
		

		// Without a moon both the moon pivot and its atmosphere are hidden and moved to the
		// origin.
		if (!planetGeneration.moonIsPresent)
		{
			moonPivot.gameObject.SetActive(false);
			atmoMirror.gameObject.SetActive(false);
			moonPivot.transform.position = Vector3.zero;
			atmoMirror.transform.position = Vector3.zero;
		}
		
		/** MIRROR **/
		isMirror = planetGeneration.isMirror;

		if(cheat.isMirror == CheatActive.Yes)
			isMirror = true;
		if(cheat.isMirror == CheatActive.No)
			isMirror = false;

		moonPointer.SetActive(isMirror);
		
		/** MOON AUTOROTATION **/
		if(planetGeneration.autoRotate ||(cheat.rotation == CheatActive.Yes))
			if(cheat.rotation != CheatActive.No){
				MoonRotation moonRotation = moonPivot.GetComponent<MoonRotation>();
				moonRotation.enabled = true;
				moonRotation.automatic = true;
				moonRotation.autoXAxis = RandomRange(-0.3f,0.3f,9);
				moonRotation.autoZAxis = RandomRange(-0.3f,0.3f,0);
			}

		/** PALETTE **/
		if(paletteElement.isEnabled){
			paletteElement.myRange.rMax = mmPalettes.Length-1;

			paletteIndex = (int)GetValue(paletteElement, 5);
			if(paletteIndex >= mmPalettes.Length)
				paletteIndex = mmPalettes.Length-1;
			
			if(cheat.forcePalette && Application.isEditor){
				paletteIndex = cheat.forcePaletteNum;
				Debug.LogWarning("FORCED PALETTE!");
			}
			SetPalette(mmPalettes[paletteIndex], false);
			// The sun flare colour is a blend between two fixed flare colours weighted by random
			// value 7.
			myFlare.sunFlare.color = Color.Lerp(myFlare.color1, myFlare.color2, RandomRange(0f, 1f, 7));
		}
		
		
		
		//creo un array contenente tutti gli oggetti che nel pianeta e nella luna sono oggetti non genarati
		//per poi per ognuno di questi aggiungili come figli del planet e del moon.
		Array m_planetObjects = new Array((IEnumerable)planetObjects);
		Array m_moonObjects = new Array((IEnumerable)moonObjects);
		Array m_planetSurfaceObject = new Array((IEnumerable)planetSurfaceObjects);
		Array m_moonSurfaceObjects = new Array((IEnumerable)moonSurfaceObjects);
		
		/** TAVOLE **/
		int comboPlanets = 0;
		int indexInCombo = 0;
		
		int totalPalace = 0;
		
		
		// Calcolo Planet Generation
		totalPlanet	= 0;
		float comboPercent = 0;
		
		int[] availableCombo = PuzzleGenerator.availableCombo[planetGenerationIndex];
		int slot;
		// Splits the chosen generation's planets across 12 combos, carrying fractions forward.
		// With 250 planets and 33% for each of the first two combos: 82.5 gives 82, carry 0.5;
		// then 82.5 + 0.5 gives 83, carry 0. Planets 0..81 fall in combo 0 and 82..164 in combo 1;
		// index 100 gets combo 1 with indexInCombo 18. The extra 0.01 on the last slot lets a sum
		// like 99.999 reach 100.
		for(slot = 0; slot < 12; slot++ ){
			
			float comboFloat = availableCombo[slot]* planetGenerationPercent/100f;
			if(slot == 12-1)
				comboPercent += 0.01f;
			// comboPlanets is reused below as the number of planets in the chosen combo; it is only that
			// once the loop has broken.
			comboPlanets = Mathf.FloorToInt(comboFloat+comboPercent);
			
			comboPercent = comboPercent + comboFloat - comboPlanets;
			totalPlanet += comboPlanets;
			palaceCombo = (PalaceCombo)slot;
				
			if(indexInGeneration < totalPlanet){
				if(slot == 0)
					indexInCombo = indexInGeneration;
				else indexInCombo = indexInGeneration - (totalPlanet - comboPlanets);
				break;
			}
		}

		// The VisCombo letters decide which visibilities this combo's buildings may draw; None
		// falls back to Always and logs an error.
		VisCombo comboVisCombo = PuzzleGenerator.visibilityCombo[planetGenerationIndex][(int)palaceCombo];
		if(comboVisCombo == VisCombo.None){
			availableVisibility = new List<Visibility>();
			availableVisibility.Add(Visibility.Always);
			Debug.LogError("VisCombo.None should not be selected!!!");
		}else if(comboVisCombo == VisCombo.A){
			availableVisibility = new List<Visibility>();
			availableVisibility.Add(Visibility.Always);
		}else if(comboVisCombo == VisCombo.AN){
			availableVisibility = new List<Visibility>();
			availableVisibility.Add(Visibility.Always);
			availableVisibility.Add(Visibility.Night);
		}else if(comboVisCombo == VisCombo.ADN){
			availableVisibility = new List<Visibility>();
			availableVisibility.Add(Visibility.Always);
			availableVisibility.Add(Visibility.Day);
			availableVisibility.Add(Visibility.Night);

		}else if(comboVisCombo == VisCombo.AGN){
			availableVisibility = new List<Visibility>();
			availableVisibility.Add(Visibility.Always);
			availableVisibility.Add(Visibility.Night);
			availableVisibility.Add(Visibility.Underground);
		}else if(comboVisCombo == VisCombo.AGDN){
			availableVisibility = new List<Visibility>();
			availableVisibility.Add(Visibility.Always);
			availableVisibility.Add(Visibility.Night);
			availableVisibility.Add(Visibility.Day);
			availableVisibility.Add(Visibility.Underground);
		}
		
		// Calcolo puzzle	
		PuzzlePercentage[] puzzles = PuzzleGenerator.puzzles[(int)palaceCombo];
		totalPalace = 0;
		int indexPuzzle = 0;
		int puzzlePlanets = 0;
		float puzzleFloat = 0;
		float puzzlePercent = 0;
		// Same carry-forward split, this time across the puzzles of the chosen combo. indexInCombo selects
		// which puzzle this planet gets. If indexInCombo is never reached, the last puzzle is used.
		for(int i = 0; i < puzzles.Length; i++){
			puzzleFloat = puzzles[i].percent* comboPlanets/100f;
			if(i == puzzles.Length - 1)
				puzzlePercent += 0.01f;
			puzzlePlanets = Mathf.FloorToInt(puzzleFloat+puzzlePercent);
			puzzlePercent = puzzlePercent + puzzleFloat - puzzlePlanets;
			
			totalPalace += puzzlePlanets;

			indexPuzzle = i;
			if(indexInCombo < totalPalace){
				break; //ok
			}
		}
		
		puzzle = puzzles[indexPuzzle].puzzle;

		// This exact seven-slot layout has only a Fuel building, in slot 4; it switches every
		// building to the sphere rules.
		if(puzzle != null && puzzle.SequenceEqual(new Palace[] {Palace.Empty, Palace.Empty, Palace.Empty, Palace.Empty, Palace.Fuel, Palace.Empty, Palace.Empty}))
			isSphere = true; //sfera dentro sfera

		//dizionario di obbietti possibili da instanziare (non necessariamente tutti sul pianeta, ad es. depende dalla distanza)

		/** EFFETTI **/
		availableEffects = new Array((IEnumerable)localEffects);
		
		/** PALACE **/
		Transform houseToActivate = null;
		Transform pointerToActivate = null;
		
		Visibility visibility;
		Detector detector;
		Interaction interaction;
		
		slot = 0;
		// slot is the index inside the puzzle and also the index into randomValues for this
		// building's angle, visibility and detector. Empty slots still advance it, so slot
		// positions stay tied to the same random values.
		foreach(Palace palace in puzzle){ //ciclo sul puzzle palace
			
			if(palace == Palace.Empty){
				slot++;
				continue; //non faccio nulla perche' sarà sempre disattivato
			}
			
			/* Spawn Palaces */
			if(palace == Palace.Rotate){
				houseToActivate = houseOfRotation;
				pointerToActivate = houseOfRotationPointer;
				
			}else if(palace == Palace.Local){
				houseToActivate = houseOfLocalBeacon;
				pointerToActivate = houseOfLocalBeaconPointer;
			
			}else if(palace == Palace.Beacon){
				houseToActivate = houseOfBeacon;
				pointerToActivate = houseOfBeaconPointer;
				
			}else if(palace == Palace.Move){
				houseToActivate = houseOfMove;
				pointerToActivate = houseOfMovePointer;
				
			}else if(palace == Palace.Artefact){
				/*** CREAZIONE BUILDING ***/
				CreateArtefact();
				houseToActivate = planetArtefact.transform;
				if(isMirror)
					pointerToActivate = moonArtefact.transform;
				
				// aggiungo agli array le chiede dell'artefatto
				// il primo e' l'artefatto di rotate
				m_planetObjects.Add(planetArtefact.transform);
				m_planetSurfaceObject.Add(planetArtefact.transform.GetChild(0));
				if(isMirror)
					m_moonSurfaceObjects.Add(moonArtefact.transform.GetChild(0));
				
			}else if(palace == Palace.Fuel){
				houseToActivate = fuelObject;
				pointerToActivate = moonFuelObject;
			}
			
			// positiono il tutto su planet
			houseToActivate.gameObject.SetActive(true);				
			
			// The yaw of the house's child comes from this slot's random value, and the pointer
			// copies it so the moon shows the same building.
			float yRot = randomValues[slot]*360;
			Vector3 houseEulerAngles = houseToActivate.GetChild(0).transform.localEulerAngles;
			houseEulerAngles.y = yRot;
			houseToActivate.GetChild(0).transform.localEulerAngles = houseEulerAngles;
			
			if(isMirror){
				pointerToActivate.gameObject.SetActive(true);
				pointerToActivate.GetChild(0).localEulerAngles = houseToActivate.GetChild(0).localEulerAngles;
			}

			// Fuel size comes from RandomRange(1, 4, 4), which gives 1, 2 or 3, and is 0 for the
			// sphere layout. If an artefact was already created, the fuel stays hidden until
			// ArtefactActivated shows it; otherwise the next artefact counts as extra.
			if(palace == Palace.Fuel){
				int dist = RandomRange(1, 4, 4);
				
				if(isSphere)
					dist = 0;
				
				(houseToActivate.GetComponentInChildren<FuelPalaceScript>()).SetFuelSize((FuelSize)dist);
				
				if(isMirror)
					(pointerToActivate.GetComponentInChildren<FuelPalaceScript>()).SetFuelSize((FuelSize)dist);
					
				if(planetArtefact != null){
					houseToActivate.gameObject.SetActive(false);
					if(isMirror)
						pointerToActivate.gameObject.SetActive(false);
					}
				else
					isArtefactExtra = true;
				
			}else if(palace == Palace.Beacon){
				// random beacon
				beaconType = (randomValues[11] <= 0.65f) ? BeaconType.Normal : BeaconType.Flux;
				if (beaconType == BeaconType.Normal)
					keyOfBeaconNormal.gameObject.SetActive(true);
				else
					keyOfBeaconFlux.gameObject.SetActive(true);
			}
			
			/*** RANDOM VISIBILITY AND DETECTOR ***/
			visibility = availableVisibility[RandomRange(0, availableVisibility.Count, slot)];
			
			
			if(isSphere)
				visibility = Visibility.Always;
			
			// Underground needs a near moon and either a Move house from an earlier slot or auto
			// revolution with no underground building yet; otherwise it becomes Always.
			if(visibility == Visibility.Underground && !((hasMove || (planetGeneration.autoRevolution && undergroundPalace == null)) && planetGeneration.isNear))
				visibility = Visibility.Always;
				
			
			// True when the moon pointer sits on the side of the moon facing away from the planet;
			// the isMirror test short-circuits before a null pointer is passed.
			bool makeMoonAlwaysVisible = (isMirror && IsHidden(pointerToActivate));
			
			// Day and Night are kept only when the moon can move (Move house or auto revolution).
			// Day is kept during an eclipse generation or after an earlier Night building with the
			// pointer not hidden; Night is kept outside eclipse or after an earlier Day building.
			bool makeDayAppearAlways = ((hasMove || planetGeneration.autoRevolution) && (planetGeneration.isInEclipse || (hasNight && !makeMoonAlwaysVisible)));
			bool makeNightAppearAlways = ((hasMove || planetGeneration.autoRevolution) && (!planetGeneration.isInEclipse || (hasDay && !makeMoonAlwaysVisible))); 
			
			// A Day pick that cannot be kept becomes Night when the combo allows Night and Night
			// can be kept, otherwise Always; a Night pick is then handled the same way toward Day.
			if(visibility == Visibility.Day && !makeDayAppearAlways)
				if(availableVisibility.Contains(Visibility.Night) && makeNightAppearAlways)
					visibility = Visibility.Night;
				else visibility = Visibility.Always;			
			if(visibility == Visibility.Night && !makeNightAppearAlways)
				if(availableVisibility.Contains(Visibility.Day) && makeDayAppearAlways)
					visibility = Visibility.Day;
				else visibility = Visibility.Always;
				
			

			
			// genero una posizione sulla palace
			SetBuildingPositionOnPlanet(houseToActivate, slot); 
			if(isMirror)
				pointerToActivate.localEulerAngles = houseToActivate.localEulerAngles;

			// costruisco la lista dei detector per quella particolare palace, lista dalla quale prenderò il detector finale
			List<Detector> availableDetector = new List<Detector>();
			
			if(!hasAuto && slot == 0 && visibility != Visibility.Underground)
				availableDetector.Add(Detector.Auto);
			if(hasLocalBeacon){
				availableDetector.Add(Detector.Local);
				availableDetector.Add(Detector.Local);
			}
			availableDetector.Add(Detector.Effects);
			if(visibility != Visibility.Underground)
				availableDetector.Add(Detector.Ripples);
			if(!hasTrail && visibility != Visibility.Underground)
				availableDetector.Add(Detector.Trail);
			
			// On a mirror planet, when the moon can change position and the pointer can face the
			// planet, Mirror replaces every other choice.
			if(isMirror)
				if((planetGeneration.isInEclipse || planetGeneration.autoRevolution || hasMove) &&
					(hasRotate || planetGeneration.autoRotate || IsInFront(pointerToActivate))){ // se c'è un mirror metto solo il mirror
					availableDetector.Clear();
					availableDetector.Add(Detector.Mirror);
				}
			
			// prendo dalla lista il detector
			detector = availableDetector[RandomRange(0, availableDetector.Count, slot)];


			// The sphere layout overrides the pick with Auto, and Auto then forces Always
			// visibility below.
			if(isSphere)
				detector = Detector.Auto;


				
			//tolgo l'invisibilità qualora sia auto
			if(detector == Detector.Auto)
				visibility = Visibility.Always;
			
			// li setto sulla palace (il mirror lo setto comunque)
			SetVisibility(visibility, houseToActivate, pointerToActivate);
			SetDetector(detector, houseToActivate, pointerToActivate, visibility, palace);
		
			// Only Artefact and Move buildings get an interaction; every other type logs
			// NoInteraction.
			interaction = Interaction.NoInteraction;
			if(palace == Palace.Artefact)
					if(isArtefactExtra){
						ArtefactProperties artefactProperties = planetArtefact.GetComponent<ArtefactProperties>();
						if(artefactProperties.indicator != MirrorMoonIndicator.No)
							hasMMPointer = true;
						if(artefactProperties.indicator == MirrorMoonIndicator.Constellations)
							if(hasBeacon || hasLocalBeacon)
								interaction = Interaction.Beacon;
							else{
								interaction = Interaction.NoInteraction;
								
								ConstellationArtefact artefact = planetArtefact.GetComponentInChildren<ConstellationArtefact>();
								
								//attivo costellazione iniziale
								artefact.startActive = true;
							}

						
						else
							interaction = Interaction.NoInteraction;
						
					}else{
						interaction = Interaction.Contact;
						
						Collider collider = planetArtefact.GetComponentInChildren<Collider>();
						ArtefactCollision artefactCollision = collider.gameObject.AddComponent<ArtefactCollision>();
						artefactCollision.ingameMaterial = artefactIngame;
						artefactCollision.activeMaterial = artefactActive;	
						artefactCollision.activationSound = artefactActivationSound;
						artefactCollision.sideBGenerator = this;
						
						if(isMirror)
							artefactCollision.otherPlanetArtefact = moonArtefact.transform;
					}
			else if(palace == Palace.Move)
				if( (hasRotate && hasBeacon) || hasLocalBeacon)
					interaction = Interaction.Beacon;
				else{
					interaction = Interaction.NoInteraction;
					HouseOfMove houseOfMoveScript = houseOfMove.GetComponentInChildren<HouseOfMove>();
					houseOfMoveScript.ActivateHouse();
				}
				
			helpText += palace.ToString() + " " + visibility.ToString() + " " + detector.ToString()
					+ " " + interaction.ToString() + "\n"; 
			
			
			//Attivo le chindbtr necessarie alla sfera di fuel
			if(palace == Palace.Rotate){
				hasRotate = true;
			}else if(palace == Palace.Local){
				hasLocalBeacon = true;	
			}else if(palace == Palace.Beacon){
				hasBeacon = true;
			}else if(palace == Palace.Move){
				hasMove = true;
			}
			
			slot++;
		}
		
		// The gun's children stay visible only if some rotate, move, beacon or local beacon house
		// exists.
		if(hasMove || hasRotate || hasBeacon || hasLocalBeacon)
			hasGun = true;
		
		Debug.Log(helpText);

		/***** MODIFICO LE DIMENSIONI DEL PIANETA, LUNA, ATM, SUN SE SONO DINAMICHE *****/
		
		/** Valori di ritorno **/
		float planetSizeRObj = 0;
		
		float moonSizeRObj = 0;
		float moonAtmosphereSizeRObj = 0;
		float sunSizeRObj = 0;
		
		/** PLANET SIZE **/
		if(IsValid(planetSize) || cheat.planetRadius != -1){
			planetSizeRObj = GetValue(planetSize, 1);
			// se planetSize is valid cambio la scala del pianeta stesso a seconda del valore di ritorno
			if(cheat.planetRadius != -1) 	
				planetSizeRObj = cheat.planetRadius;
			planetSize.myObject.transform.localScale = new Vector3(planetSizeRObj, planetSizeRObj, planetSizeRObj);
		}
		
		//auto revolution
		if(planetGeneration.autoRevolution || (cheat.revolution == CheatActive.Yes))
			if(cheat.revolution != CheatActive.No){
				MoonDetachMove moonRevolution = moonPivot.GetComponent<MoonDetachMove>();
				MoonDetachMove moonRevolution2 = atmoMirror.GetComponent<MoonDetachMove>();
				float autoSpeed = RandomRange(-Mathf.PI, Mathf.PI, 2);
				if(autoSpeed < 0 && autoSpeed > - minRevolutionSpeed)
					autoSpeed = - minRevolutionSpeed;
				else if(autoSpeed > 0 && autoSpeed < minRevolutionSpeed)
					autoSpeed = minRevolutionSpeed;

				
				if(undergroundPalace == null){
					float autoStart = RandomRange(-Mathf.PI, Mathf.PI, 3);
					moonRevolution.SetAutomatic(true, autoSpeed, autoStart);
					moonRevolution2.SetAutomatic(true, autoSpeed, autoStart);
				}else{
					Vector3 underGraoundPosition = undergroundPalace.position - planet.position;
					moonRevolution.SetAutomatic(true, autoSpeed, underGraoundPosition);
					moonRevolution2.SetAutomatic(true, autoSpeed, underGraoundPosition);
				}
		}
		
		
		/**  MOON SIZE **/
		if(isMirror){ //se esiste la luna, la scalo allo stesso valore del del pianeta
			moonSizeRObj = planetSize.myObject.transform.localScale.x;
			moonSize.myObject.transform.localScale = new Vector3(moonSizeRObj, moonSizeRObj, moonSizeRObj);
		}
		else if(IsValid(moonSize)){ //se la luna non esiste ma e' una dinamica enabled
			if(planetGeneration.isNear)
				moonSize.myRange.rMin = 10;
			else
				moonSize.myRange.rMax = 10;
			 moonSizeRObj = GetValue(moonSize, 2);
			 moonSize.myObject.transform.localScale = new Vector3(moonSizeRObj, moonSizeRObj, moonSizeRObj);
		}
		
		/**  MOON ATMOSPHERE SIZE **/
		if(isMirror){ //se esiste la luna, la scalo allo stesso valore del del pianeta
			moonAtmosphereSizeRObj = moonSizeRObj;
			moonAtmosphereSize.myObject.transform.localScale = new Vector3(moonAtmosphereSizeRObj, moonAtmosphereSizeRObj, moonAtmosphereSizeRObj);
		}
		else if(IsValid(moonAtmosphereSize)){ //se la luna non esiste ma e' una dinamica enabled
			//questi valori sono in percentuali rispetto alla dimensione del pianeta
			moonAtmosphereSize.myRange.rMin *= moonSizeRObj;
			moonAtmosphereSize.myRange.rMax *= moonSizeRObj;
			
			 moonAtmosphereSizeRObj = GetValue(moonAtmosphereSize, 3);
			 moonAtmosphereSize.myObject.transform.localScale = new Vector3(moonAtmosphereSizeRObj, moonAtmosphereSizeRObj, moonAtmosphereSizeRObj);
		}
		
		/**  SUN SIZE **/
		if(IsValid(sunSize)){
			sunSizeRObj = GetValue(sunSize, 4);
			LensFlare sunFlare = sunSize.myObject.GetComponent<LensFlare>();
			sunFlare.brightness = sunSizeRObj;
		}
			
		/** SATELLITES **/
		if((randomValues[2] < 0.1f) || (cheat.satellites == CheatActive.Yes))
			if(cheat.satellites != CheatActive.No){
				planetSatellite.gameObject.SetActive(true);
				int randomInt = RandomRange(0, 4, 3);
				planetSatellite.transform.GetChild(randomInt).gameObject.SetActive(true);
				float xSpeed = RandomRange(-2f, 2f, 4);
				float ySpeed = RandomRange(-2f, 2f, 5);
				planetSatellite.xSpeed = xSpeed;
				planetSatellite.ySpeed = ySpeed;
				if(isMirror){
					moonSatellite.gameObject.SetActive(true);
					moonSatellite.transform.GetChild(randomInt).gameObject.SetActive(true);
					moonSatellite.xSpeed = xSpeed;
					moonSatellite.ySpeed = ySpeed;
				}
			}
		
		/**  EFFECT EXTERNAL PLANET **/
		if((!hasEffects && randomValues[8] < 0.175f) || (cheat.effect != -1)){
			int effectIndex = RandomRange(0, effects.Length, 9);
			if(cheat.effect != -1)
					effectIndex = cheat.effect;
			if(effectIndex >= 0)//se index è, per il cheat, -1 non fare nulla
				AddEffect(effectIndex);
		}
					
		/** COPRO TUTTI GLI OGGETTI AUTOMATICI INSERENDO PLANET E MOON COME GENITORI **/
		foreach(Transform planetObj in m_planetObjects)
			planetObj.parent = planet;
		
		foreach(Transform moonObj in m_moonObjects)
			moonObj.parent = moon;
		
		// Surface objects are lifted to the new radius only when a planet size was applied;
		// otherwise they keep their authored height.
		if(planetSizeRObj > 0){
			foreach(Transform surface in m_planetSurfaceObject){
				Vector3 surfaceLocalPos = surface.localPosition;
				surfaceLocalPos.y = planetSizeRObj;
				surface.localPosition = surfaceLocalPos; 
			}
		}
		
		// se è stata modificata la grandezza del pianeta, devo modificare le posizioni
		if(moonSizeRObj > 0){
			foreach(Transform surface in m_moonSurfaceObjects){
				Vector3 moonLocalPos = surface.localPosition;
				moonLocalPos.y = moonSizeRObj;
				surface.localPosition = moonLocalPos; 
			}
		}
		

		/*** INFINITY GUN ***/
		gun.SetActive(true);
		if(!hasGun)
			foreach(Transform child in gun.transform)
				child.gameObject.SetActive(false);
				
		/** ROTAZIONI RANDOM DEL PIANETA, DELLA LUNA E DEL SOLE **/
		if(!planetGeneration.isInEclipse){	
			int rotValue = RandomRange(0, 360, 1);
			moonPivot.RotateAround (planet.position, Vector3.up, rotValue);
			atmoMirror.transform.RotateAround (new Vector3(0, 0, 0), Vector3.up, rotValue);
			
			/** SUN **/
			for (int i = 2; i < randomValues.Length; i++) {		
				int ranValue = RandomRange(0, 360, i);
				sunPivot.RotateAround(planet.position, Vector3.up, ranValue);
				if(Vector3.Dot(sunPivot.position.normalized, moonPivot.position.normalized) < 0.90f)
					break;
			}
		}
		
		/**  AVVICINO LA LUNA **/
		if(planetGeneration.isNear || cheat.near == CheatActive.Yes)
			if(cheat.near != CheatActive.No){
				float dist = (moonPivot.localPosition - planet.position).magnitude;
				float pulledDist = dist - (dist/100)*pullDistancePercent;

				Vector3 direction = (moonPivot.localPosition - planet.position).normalized;
				moonPivot.localPosition = planet.position + direction*pulledDist;
				atmoMoonPivot.localPosition = planet.position + direction*pulledDist;
				rocks.ActivateGravity();
		}
		
		// The clip is chosen by planet index modulo clip count (index 205 with 4 clips plays clip
		// 1); indices that are multiples of 100, including 0, get no ambient track.
		if(audioClips.Length > 0 && levelValues.planetIndex % 100 != 0){
			audioAmbient.clip = audioClips[levelValues.planetIndex % audioClips.Length];
			audioAmbient.Play();
		}
		
		return;
	}
	
	/// <summary>
	/// Runs after Awake, which is where hasMMPointer is set; the pointer is placed at the first
	/// star system, turned toward the planet and parented to it.
	/// </summary>
	public void Start(){
		if(hasMMPointer && starSystem != null){
			GameObject mirrorPointer = (GameObject)Instantiate(mirrorMoonPointer, Vector3.zero, Quaternion.identity);
			mirrorPointer.transform.position = starSystem[0].transform.position;
			mirrorPointer.transform.LookAt (planet.position);
			mirrorPointer.transform.parent = planet;
		}
	}
	
	/// <summary>
	/// Which table is used depends on isArtefactExtra at the moment of the call; a missing key logs
	/// an error and falls back to prefab 0. Both copies move their collider object to layer 1.
	/// </summary>
	public void CreateArtefact(){
		int index = 0;
		//crea un artefatto reale
		if(isArtefactExtra){
			//prendo il pianet index
			if(indexToExtra.ContainsKey(levelValues.planetIndex))
				index = (int)indexToExtra[levelValues.planetIndex];
			else Debug.LogError("Artefact extra non associato - levelValues.planetIndex " + levelValues.planetIndex);

		}else{
			if(indexToPuzzle.ContainsKey(levelValues.planetIndex))
				index = (int)indexToPuzzle[levelValues.planetIndex];
			else Debug.LogError("Artefact puzzle non associato - levelValues.planetIndex " + levelValues.planetIndex);
		}
		
		planetArtefact = (GameObject)Instantiate(specialObject[index], planet.position, Quaternion.identity);
		if(cheat.showAllSpecialObjects)
			planetArtefact.transform.localRotation = Random.rotationUniform;
			
		(planetArtefact.GetComponentInChildren<Collider>()).gameObject.layer = 1;
		if(isMirror){
			moonArtefact = (GameObject)Instantiate(specialObject[index], moon.position, Quaternion.identity);
			(moonArtefact.GetComponentInChildren<Collider>()).gameObject.layer = 1;
			moonArtefact.transform.parent = artefactsParent;
		}
		
		ArtefactProperties artefactProperties = planetArtefact.GetComponent<ArtefactProperties>();
		

		/** COLLEGAMENTO TRA ARTEFATTO e FUOCO **/
		if( artefactProperties != null && artefactProperties.indicator == MirrorMoonIndicator.Constellations){
			ConstellationArtefact artifactPlanet = planetArtefact.GetComponentInChildren<ConstellationArtefact>();
			artifactPlanet.planet = planet;
			artifactPlanet.audioActivate = artefactActivationSound;
			
			ShootBeacon shootBeacon = gun.GetComponent<ShootBeacon>();
			shootBeacon.constellationArtifact = artifactPlanet;
				
			if(isMirror){
				ConstellationArtefact artifactMoon = moonArtefact.GetComponentInChildren<ConstellationArtefact>();
				artifactMoon.isOnMoon = true;
				artifactMoon.otherArtifact = artifactPlanet;
				artifactMoon.audioActivate = artefactActivationSound;
				
				artifactPlanet.otherArtifact = artifactMoon; 
			}
				
		}
	}
	/// <summary>
	/// Positive cosine means the house lies on the half of the moon that faces the planet.
	/// </summary>
	public bool IsInFront(Transform moonPalace) {
		Vector3 vMoonHouse = (moonPalace.GetChild(0).position - moon.position).normalized;
		Vector3 vMoonPlanet = (planet.position - moon.position).normalized;
		
		float cos = Vector3.Dot(vMoonHouse, vMoonPlanet);
		
		return cos > 0;
	}
	
	//un pallazzo è sempre hidden quando è davanti alla luna (nella parte visibile, circa tra -10 e 90 gradi)
	public bool IsHidden(Transform moonPalace) {
		Vector3 vMoonHouse = (moonPalace.GetChild(0).position - moon.position).normalized;
		Vector3 vMoonPlanet = (planet.position - moon.position).normalized;
		
		float cos = Vector3.Dot(vMoonHouse, vMoonPlanet);

		return cos < -0.2f;
	}
	
	/** SET DETECTOR **/
	public void SetDetector(Detector detector, Transform planetPalace, Transform moonPalace, Visibility visibility, Palace palaceType) {
		switch(detector){
			case Detector.Auto:
				if(hasAuto)
					Debug.LogError("Auto already used!");
					
				hasAuto = true;
				
				planetPalace.localRotation = autoDetectorPivot.localRotation;
				if(isMirror)
					moonPalace.localRotation = autoDetectorPivot.localRotation;
					
				if(isSphere){
					planetPalace.localEulerAngles = new Vector3(10,0,0);
					if(isMirror)
						moonPalace.localEulerAngles = new Vector3(10,0,0);
				}
				break;
				
			case Detector.Mirror:
				break;
				
			case Detector.Local:
				if(!hasLocalBeacon)
					Debug.LogError("Local beacon are needed to set Detector.Local!");
				
				break;
				
			case Detector.Effects:
				hasEffects = true;
				
				int effectIndex = RandomRange(0, availableEffects.length, 9);
				GameObject effect = (GameObject)Instantiate(availableEffects[effectIndex] as GameObject, planet.position, Quaternion.identity);
				effect.transform.localScale = effect.transform.localScale * planet.localScale.x;
				Color effectTint = mmPalettes[paletteIndex].palette[RandomRange(2, 5, 1)];
				ParticleSystem parts = effect.transform.GetChild(0).particleSystem;
				
				parts.startColor = effectTint;
				parts.renderer.material.SetColor("_TintColor", effectTint);
				effect.transform.parent = planet;
				
				effect.transform.localEulerAngles = planetPalace.transform.localEulerAngles;
				
				// Removing the used effect keeps a later Effects detector from spawning the same
				// one.
				availableEffects.RemoveAt(effectIndex);
				break;
				
			case Detector.Ripples:
				Transform ripples = planetPalace.transform.GetChild(0);
				Ripples rippleScript = ripples.gameObject.AddComponent<Ripples>();
				rippleScript.planet = planet;
				//ripples random
				
				int rippleCount = RandomRange(1,4,5);
				float length = RandomRange(1f, 1.5f, 4);
				int timeToWait = RandomRange(0, 6, 6);

				
				rippleScript.ripples.rippleNum = rippleCount;
				rippleScript.ripples.lenght = length;
				rippleScript.ripples.timeToWait = timeToWait;
				
				if(isMirror){
					Transform ripplesMoon = moonPalace.transform.GetChild(0);
					Ripples rippleScriptMoon = ripplesMoon.gameObject.AddComponent<Ripples>();
					rippleScriptMoon.planet = moon;
					rippleScriptMoon.ripples.rippleNum = rippleCount;
					rippleScriptMoon.ripples.timeToWait = timeToWait;
					rippleScriptMoon.ripples.segments = 60;
					rippleScriptMoon.ripples.lenght = length;
				
				}
				break;
				
			case Detector.Trail:
				if(hasTrail)
					Debug.LogError("Trail already used!");
					
				hasTrail = true;
				
				trailParent.gameObject.SetActive(true);
				
				houseOfTrail.gameObject.SetActive(true);
				// The trail house starts placement at random index 7 and takes its yaw from value
				// 6, independent of the slot that chose Trail.
				SetBuildingPositionOnPlanet(houseOfTrail, 7);
				
				float yPalaceRot = randomValues[6]*360;
				Vector3 trailEulerAngles = houseOfTrail.GetChild(0).transform.localEulerAngles;
				trailEulerAngles.y = yPalaceRot;
				houseOfTrail.GetChild(0).transform.localEulerAngles = trailEulerAngles;
				
				Component[] autoBeaconTrailes = trailParent.GetComponentsInChildren(typeof(AutoBeaconTrail));
				// Trails that already have a target get rotations from the last random values
				// downward, one index per trail.
				int index = randomValues.Length -1;
				
				foreach(Component i in autoBeaconTrailes){
					AutoBeaconTrail autoBeaconTrail = i as AutoBeaconTrail;
					if(autoBeaconTrail.target != null){ // il target è già settato a local (vedi build1)
						SetRandomRotationOnPlanet(autoBeaconTrail.target.parent, index);
						index--;
					}else{
						// A trail without a target points at this building, and the TrailTarget
						// added here carries the visibility, the moon copy and, for a fuel
						// building, the fuel sphere.
						autoBeaconTrail.target = planetPalace.GetChild(0);
						TrailTarget trailTarget = planetPalace.gameObject.AddComponent<TrailTarget>();
						trailTarget.autoBeaconTrail = autoBeaconTrail;
						trailTarget.artefactsMaterial = artefactIngame;
						trailTarget.eclipseManager = eclipseManager;
						trailTarget.visibility = visibility;
						
						if(isMirror)
							trailTarget.moonPalace = moonPalace;
						
						if(palaceType == Palace.Fuel)
							trailTarget.sphere = fuelSphere;
							
					}
				}
			
				//pointer
				if(isMirror){
					houseOfTrailPointer.gameObject.SetActive(true);
					houseOfTrailPointer.localEulerAngles = houseOfTrail.localEulerAngles;
					houseOfTrailPointer.GetChild(0).localEulerAngles = houseOfTrail.GetChild(0).localEulerAngles;
				}
				break;
		}
	}
	
	/** SET VISIBILITY **/
	public void SetVisibility(Visibility visibility, Transform planetPalace, Transform moonPalace) {
		switch(visibility){
			case Visibility.Always:
				break;
			case Visibility.Underground:
				// devo rendere il planet il genitore di surfaceObject
				Transform gravityPalace = planetPalace.GetChild(0);
				GravityPalace gravityPalaceScript = gravityPalace.gameObject.AddComponent<GravityPalace>();
				gravityPalaceScript.planet = planet;
				gravityPalaceScript.moon = moon;
				gravityPalaceScript.surfaceObject = true;
				gravityPalaceScript.depth = 2.4f;
				
				undergroundPalace = gravityPalace; //mi serve in autoRevolution
				
				if(isMirror){	
					Transform gravityPalaceMoon = moonPalace.GetChild(0);
					gravityPalaceScript.gravityPalaceMoon = gravityPalaceMoon;
				}
				break;
			case Visibility.Day:
				eclipseManager.AddDayPalaces(planetPalace, moonPalace);
				hasDay = true;
				break;
			case Visibility.Night:
				eclipseManager.AddNightPalaces(planetPalace, moonPalace);
				hasNight = true;
				break;
		}
	}

	/** ADD EFFECT local SPACE **/
	private void AddEffect(int effectIndex){
		GameObject effect = (GameObject)Instantiate(effects[effectIndex], planet.position, Quaternion.identity);
		effect.transform.localScale = effect.transform.localScale * planet.localScale.x;
		Color effectTint = mmPalettes[paletteIndex].palette[RandomRange(2, 5, 0)];
		effect.particleSystem.startColor = effectTint;
		effect.particleSystem.renderer.material.SetColor("_TintColor", effectTint);
		effect.transform.parent = planet;
					
	}
	
	/// <summary>
	/// Tries up to 30 orientations, starting at randomValueIndex and moving one index per try with
	/// wrap-around; each try uses two consecutive values for x and z. The first orientation that is
	/// not within 70 degrees of an earlier building is kept. If none fits, the last try is turned
	/// by plus or minus 70 on x and y, signed by index parity: index 5 gives +70 on x and, since
	/// 5/2 = 2 is even, -70 on y. The building is recorded either way.
	/// </summary>
	public void SetBuildingPositionOnPlanet(Transform newBuilding, int randomValueIndex) {
		
		int originalValue = randomValueIndex;
		
		bool placed = false;
		
		int safeDist = 70;
		
		
		for(int i =0; i< randomValues.Length; i++){
		
			if(randomValueIndex >= randomValues.Length)
				randomValueIndex = 0;
				
			SetRandomRotationOnPlanet(newBuilding, randomValueIndex);
		
			bool fits = true;
			
			Vector3 randomRot = newBuilding.localEulerAngles;
			Vector3 previousRot;
			foreach(Transform t in otherBuilding){
				previousRot = t.localEulerAngles;
				
				if(fits && isOverlappingAngle(randomRot, previousRot, safeDist))
					fits = false;
				
				if(!fits)
					break;
			}
			
			randomValueIndex++;
			if(fits){
				placed = true;
				break;
			}
		}
		
		if(!placed){
			
			int parityX = (originalValue%2 != 0)? 1 : -1;
			
			int rix = originalValue/2;
			int parityY = (rix%2 != 0)? 1 : -1;
			
			newBuilding.Rotate(parityX*safeDist, parityY*safeDist, 0);
		}
		
		otherBuilding.Add(newBuilding);
	}
	
	/// <summary>
	/// Box-tests the two angles, then retries with the old z shifted by 360 when it lies near 0 or
	/// 360: old z 20 becomes 380 and a new z of 340 is inside 310..450. When the old x is within
	/// dist of 0 or 180, x is widened to plus or minus 360, so only the z band is compared.
	/// </summary>
	public bool isOverlappingAngle(Vector3 newPos, Vector3 oldPos, float dist){
		
		bool overlapping;
		Vector3 tmpVector;
		
		overlapping = isOverlapping(newPos, oldPos, dist, dist);
		
		if(!overlapping && (oldPos.z - dist < 0)){
			
			tmpVector = oldPos;
			tmpVector.z = tmpVector.z + 360;
			overlapping = isOverlapping(newPos, tmpVector, dist, dist);
		}
		if(!overlapping && (oldPos.z + dist > 360)){
			tmpVector = oldPos;
			tmpVector.z = tmpVector.z - 360;
			overlapping = isOverlapping(newPos, tmpVector, dist, dist);
		}
		
		if(!overlapping)
			if( oldPos.x - dist < 0 || oldPos.x + dist > 180){
			tmpVector = oldPos;
			tmpVector.x = 0;
			
			overlapping = isOverlapping(newPos, tmpVector, 2*180, dist);
		}
		
		
		return overlapping;
		
	}
	
	/// <summary>
	/// Open-interval box test on x and z only; y is ignored. Old (90, 0, 100) with 70 and 70
	/// matches new x between 20 and 160 and new z between 30 and 170.
	/// </summary>
	public bool isOverlapping(Vector3 newPos, Vector3 oldPos, float distX, float distY){
		bool overlap = false;
		
		if(newPos.x > oldPos.x - distX && newPos.x < oldPos.x + distX && newPos.z > oldPos.z - distY && newPos.z < oldPos.z + distY)
			overlap = true;
			
		return overlap;
	}
	
	/// <summary>
	/// Seeds Random with the galaxy seed, gathers the artefacts available this season by rarity,
	/// splits the puzzle and extra counts from PuzzleGenerator across them, and shuffles the result
	/// into per-slot arrays. It then walks the same generation, combo and puzzle percentages as
	/// Awake to give each artefact planet its prefab, and finally swaps indicator artefacts so they
	/// land on planets at suitable distances.
	/// </summary>
	public void GenerateGalaxyElements(){
		Random.seed = UnityScript.Lang.UnityBuiltins.parseInt(PlayerPrefs.GetString("GalaxySeed", "000022"));
		
		string season = PlayerPrefs.GetString("Season", "0");
		int currentSeason = 0;
		
		if(season.Length > 0)
			currentSeason = UnityScript.Lang.UnityBuiltins.parseInt(season);
		
		Debug.Log("currentSeason: " + currentSeason);
	
		PuzzleGenerator.CalculateArtefactNumber();
		
		Debug.Log("GetArtefactNumber - puzzleArtefact " + PuzzleGenerator.puzzleArtefact + " extraArtefact " + PuzzleGenerator.extraArtefact +
					" noArtefact " + PuzzleGenerator.noArtefact);
	
		int puzzleArtefact = PuzzleGenerator.puzzleArtefact;
		int extraArtefact = PuzzleGenerator.extraArtefact;
		
		
		// These keep the last matching prefab index and stay 0 when none qualifies.
		int constellationIndicator = 0;
		int paletteIndicator = 0;
		int distanceIndicator = 0;
		
		Array[] artefactsRarity;
		
		artefactsRarity = new Array[6];
		for(int k = 0; k < 6 ; k++)
			artefactsRarity[k] = new Array();
			
		int[] rarityCount = new int[6];
		
		
		for(int i = 0; i < specialObject.Length ; i++){
			ArtefactProperties artefactPorperties = specialObject[i].GetComponent<ArtefactProperties>();
			
			if(artefactPorperties != null && artefactPorperties.fromSeason <= currentSeason){
				rarityCount[(int)artefactPorperties.rarity] += 1;
				artefactsRarity[(int)artefactPorperties.rarity].Add(i);
				
				if(artefactPorperties.indicator == MirrorMoonIndicator.Constellations)
					constellationIndicator = i;
				else if (artefactPorperties.indicator == MirrorMoonIndicator.Palette)
					paletteIndicator = i;
				else if (artefactPorperties.indicator == MirrorMoonIndicator.Distance)
					distanceIndicator = i;
			}
		}
		
		int numPuzzleArtefact = rarityCount[0] + rarityCount[1] + rarityCount[2];
		int numExtraArtefact = rarityCount[3] + rarityCount[4] + rarityCount[5];
		
		// The same common, uncommon and rare percentages apply to the puzzle group (rarities 0 to
		// 2) and the extra group (rarities 3 to 5).
		int[] percent = new int[3];
		percent[0] = artefactRarity.common;
		percent[1] = artefactRarity.uncommon;
		percent[2] = artefactRarity.rare;
		
		List<ArtefactArity> tmpPuzzle = new List<ArtefactArity>();
		int total = 0;
		
		/** PUZZLE ARTEFACT **/
		for(int k = 0; k < 3 ; k++){
			
			float occurrency = Mathf.Floor(puzzleArtefact * percent[k] / 100f);
			float singleOccurrency = 0;
			int perfOccurrency = 0;
			
			if(rarityCount[k] != 0)
				singleOccurrency = (occurrency / rarityCount[k]);//10/2
			
			int artefactSum = 0;
			int index = 0;
			float decimals = 0;
			foreach(int i in artefactsRarity[k]){
				if(index == artefactsRarity[k].length - 1) //per l'ultimo, così siamo sicuri di arrotondare per eccesso
					decimals += 0.01f;
				
				perfOccurrency = Mathf.FloorToInt(singleOccurrency + decimals);
					
				if(perfOccurrency < 0)
					perfOccurrency = 0;
				
				if(perfOccurrency > singleOccurrency)
					decimals = singleOccurrency + decimals - perfOccurrency;
				else
					decimals += singleOccurrency - perfOccurrency;
				
				ArtefactArity artefact = new ArtefactArity();
				artefact.artefactIndex = i;
				artefact.number = perfOccurrency;
				
				tmpPuzzle.Add(artefact);
				artefactSum += perfOccurrency;
				index++;
			}
			
			// Any shortfall goes to the last entry added so far, which belongs to an earlier
			// rarity when this rarity has no prefabs.
			if(artefactSum < occurrency)
				if(tmpPuzzle.Count > 0)
					tmpPuzzle[tmpPuzzle.Count - 1].number += (int)(occurrency - artefactSum);
					
			total += (int)occurrency;
				
		}
		
		// Each rarity's count is floored, so totals can fall short: 50 with 33, 33 and 34 percent
		// gives 16 + 16 + 17 = 49, and the first entry gets the missing 1.
		if(total < puzzleArtefact) //non dovrebbe capitare
			tmpPuzzle[0].number += (puzzleArtefact - total);
			
		string logText;
		
		if(Application.isEditor){
			logText = "PUZZLE ARTEFACT:\n";
			foreach(ArtefactArity a1 in tmpPuzzle)
				logText += specialObject[a1.artefactIndex].name + " number " + a1.number + "\n";
				
			Debug.Log(logText);
		}	
		
		/** EXTRA ARAFEFACT **/
		List<ArtefactArity> tmpExtra = new List<ArtefactArity>();
		total = 0;
		for(int k = 0; k < 3 ; k++){
			float occurrency = Mathf.Floor(extraArtefact * percent[k] / 100f);
			
			
			if(rarityCount[k + 3] != 0){
				int artefactSum = 0;
				int index = 0;
				float decimals = 0;
				
				float singleOccurrency = (occurrency / rarityCount[k+3]);//10/2
				
				foreach(int i in artefactsRarity[k + 3]){
					if(index == artefactsRarity[k+3].length - 1) //per l'ultimo, così siamo sicuri di arrotondare per eccesso
						decimals += 0.01f;
					
					int perfOccurrency = Mathf.FloorToInt(singleOccurrency + decimals);
					
					if(perfOccurrency < 0)
						perfOccurrency = 0;
						
					if(perfOccurrency <= singleOccurrency)
						decimals += singleOccurrency - perfOccurrency;
					else
						decimals = singleOccurrency + decimals - perfOccurrency;
						

					ArtefactArity artefact = new ArtefactArity();
					artefact.artefactIndex = i;
					artefact.number = perfOccurrency;
					tmpExtra.Add(artefact);
		
					
					artefactSum += perfOccurrency;
					index++;
				}
				
				if(artefactSum < occurrency && tmpExtra.Count > 0)
					tmpExtra[tmpExtra.Count - 1].number += (int)(occurrency - artefactSum);
		
				total += (int)occurrency;
			}
		}
		
		if(total < extraArtefact)
			tmpExtra[0].number += (extraArtefact - total);
		
		if(Application.isEditor){
			logText = "EXTRA ARTEFACT:\n";
			foreach(ArtefactArity a2 in tmpExtra)
				logText += specialObject[a2.artefactIndex].name + " number " + a2.number + "\n";
				
			Debug.Log(logText);
		}
		
		/** MESCOLO INCOMBINAZIONI PROBABILI IN MODO CASUALE **/
		
		int[] puzzleArtefactsIndex = new int[puzzleArtefact];
		List<int> available = new List<int>();
		
		for(int i = 0; i < puzzleArtefact; i++)
			available.Add(i);
			
		foreach(ArtefactArity a in tmpPuzzle){
			for(int i = 0; i < a.number; i++){
				int rng = Random.Range(0,available.Count);
				puzzleArtefactsIndex[available[rng]] = a.artefactIndex;
				available.RemoveAt(rng);
			}
		}
	
		// extra
		int[] extraArtefactsIndex = new int[extraArtefact];
		available.Clear();
		

		for(int i = 0; i < extraArtefact; i++)
			available.Add(i);
			
		
		foreach(ArtefactArity a in tmpExtra){
			for(int i = 0; i < a.number; i++){
				int rng = Random.Range(0,available.Count);
				extraArtefactsIndex[available[rng]] = a.artefactIndex;
				available.RemoveAt(rng);
			}
		}
		
		
		/* CREO LA CORRISPONDENZA TRA PLANETA E ARTEFATTO */
		indexToPuzzle = new Hashtable();
		indexToExtra = new Hashtable();
		
		StarsContainer starContainer = galaxyGenerator.starContainer;
		if(starContainer)
			starSystem = StarsContainer.starSystem;
		int tmpIndex = 0;
		int tmpIndexPuzzle = 0;
		int tmpIndexExtra = 0;
		int planetGenerationIndex = 0;
		
		float comboPercent = 0;
		
		float puzzlePercent = 0;
	
		
		/* Scansione tra tutti i generation */
		int comboPlanets, puzzlePlanets;
		
		List<int> commondistanceSpecial = new List<int>();
		List<int> uncommondistanceSpecial = new List<int>();
		List<int> commondpaletteSpecial = new List<int>();
		List<int> uncommondpaletteSpecial = new List<int>();		
		
		foreach(PlanetGenerationPercentage i in PuzzleGenerator.planetGenerationPercentage){
			comboPercent = 0;
			for(int k = 0; k < 12; k++){
				float planetCombo = i.percent*10f * PuzzleGenerator.availableCombo[planetGenerationIndex][k] / 100f;
				
				if(k == 12-1)
					comboPercent += 0.01f;
				comboPlanets = Mathf.FloorToInt(planetCombo + comboPercent);
				if(comboPlanets < 0)
					comboPlanets = 0;
				if(comboPlanets <= planetCombo)
					comboPercent = planetCombo + comboPercent - comboPlanets;
				else
					comboPercent += planetCombo - comboPlanets;
				
				puzzlePercent = 0;
				PuzzlePercentage[] puzzles = PuzzleGenerator.puzzles[k];
				
				for(int j = 0; j<puzzles.Length; j++){
					int artefactIndex = ArrayUtil.IndexOf(puzzles[j].puzzle, Palace.Artefact);
					float artefactNumber = (comboPlanets * puzzles[j].percent/100f);
					if(j == puzzles.Length - 1)
						puzzlePercent += 0.01f;
					puzzlePlanets = Mathf.FloorToInt(artefactNumber + puzzlePercent);
					if(puzzlePlanets < 0)
						puzzlePlanets = 0;
					if(puzzlePlanets <= artefactNumber)
						puzzlePercent = artefactNumber + puzzlePercent - puzzlePlanets;
					else
						puzzlePercent += artefactNumber - puzzlePlanets;
						
					if(artefactIndex != -1){
						for(int n = 0; n < puzzlePlanets; n++){
							if(artefactIndex < 4){
								indexToPuzzle.Add(tmpIndex, puzzleArtefactsIndex[tmpIndexPuzzle]);
								tmpIndexPuzzle ++;
								
							}else{
								int tmpIndexArtefact = extraArtefactsIndex[tmpIndexExtra];
								
								/* Special Case */
								if(starSystem != null && starSystem.Length > 0){
									bool special = false;
									Vector3 starPos = starSystem[tmpIndex].GetComponent<StarData>().starPosition;
									Vector3 mmPos = starSystem[0].GetComponent<StarData>().starPosition;
									float distance = Vector3.Distance(starPos, mmPos);
									
									if(distance > 500 && distance < 680 &&  tmpIndexArtefact != paletteIndicator){
										
										uncommondpaletteSpecial.Add(tmpIndex);
										special = true;
									}else if(distance < 500 || distance > 680)
										if(tmpIndexArtefact == paletteIndicator)
											commondpaletteSpecial.Add(tmpIndex);
										
									
									Vector3 centerPos = new Vector3(500,500,500);
									
									if(Vector3.Distance(starPos, centerPos) > 600){
										if(tmpIndexArtefact == constellationIndicator)
											commondistanceSpecial.Add(tmpIndex);	
									}else if(!special && tmpIndexArtefact != constellationIndicator)
										uncommondistanceSpecial.Add(tmpIndex);
								}
								
								indexToExtra.Add(tmpIndex, tmpIndexArtefact);
								tmpIndexExtra ++;
							}
							tmpIndex ++;
						}
					} else
						tmpIndex += puzzlePlanets;
				}
			}
			planetGenerationIndex ++;
		}
		
		// Each planet that must give up the constellation artefact trades with the first remaining
		// candidate; swapping stops when candidates run out.
		foreach(int i in commondistanceSpecial){
			if(uncommondistanceSpecial.Count == 0)
				break;
				
			int currentPlanetIndex = uncommondistanceSpecial[0];
			object tmpVal = indexToExtra[currentPlanetIndex];
			uncommondistanceSpecial.RemoveAt(0);
			
			indexToExtra[i] = tmpVal;
			indexToExtra[currentPlanetIndex] = constellationIndicator;
		}
		
		// Same trade for the palette artefact, applied after the constellation swaps, so it can
		// move an artefact those swaps just placed.
		foreach(int i in commondpaletteSpecial){
			if(uncommondpaletteSpecial.Count == 0)
				break;
				
			int currentPlanetIndex = uncommondpaletteSpecial[0];
			object tmpVal = indexToExtra[currentPlanetIndex];
			uncommondpaletteSpecial.RemoveAt(0);
			
			indexToExtra[i] = tmpVal;
			indexToExtra[currentPlanetIndex] = paletteIndicator;
		}
		
		if(Application.isEditor){
			logText = "INDEX TO EXTRA:\n";
			foreach(int planetIndex in indexToExtra.Keys)
				logText += specialObject[(int)indexToExtra[planetIndex]].name + " planetIndex " + planetIndex + "\n";
				
			Debug.Log(logText);
		}
	}
	
	/// <summary>
	/// The rock colour is palette slot 0 or 1 and the day sky takes the other slot (1 - index).
	/// When isFixed is true every colour comes from a fixed slot; otherwise slots are drawn with
	/// random values 3 to 8. The beacon fades from its colour at full alpha to the same colour at
	/// zero alpha.
	/// </summary>
	public void SetPalette(Palette p, bool isFixed){
		int paletteLength = p.palette.Length;
		
		int index = isFixed? 0 : RandomRange(0, 2, 3);
		
		Color rockColor = p.palette[index];
		rockIngame.color = rockColor;
		planetIngame.color = rockColor;
		
		// Without a mirror, the mirror mesh is tinted with palette slot 2.
		if(!isMirror){
			Component[] meshComponent = mirrorMesh.GetComponentsInChildren(typeof(Renderer));
			Color color = p.palette[2];
			foreach(Component i in meshComponent)
				(i as Renderer).material.color = color;
		}
		
		
		eclipseManager.skyColorDay = p.palette[1 - index];
		atmoMirror.renderer.material.SetColor("_AtmoColor", p.palette[ !isFixed ? RandomRange(2, paletteLength, 4) : 3 ] );
		
		eclipseManager.starColorDay = p.palette[ !isFixed ? RandomRange(2, paletteLength, 5) : 4 ];
		eclipseManager.starColorNight = p.palette[ !isFixed ? RandomRange(2, paletteLength, 6) : 2 ];
		
		
		Color artefactColor = p.palette[ !isFixed ? RandomRange(2,paletteLength, 7) : 3  ];
		artefactIngame.SetColor("_Emission", artefactColor);
		
		Color beaconColor = p.palette[ !isFixed ? RandomRange(4,paletteLength, 8) : 2];
		beaconColor.a = 1;
		(beacon.GetComponent<BeaconBehavior>()).c1 = beaconColor;
		
		Color beaconFadeColor = beaconColor;
		beaconFadeColor.a = 0;
		(beacon.GetComponent<BeaconBehavior>()).c2 = beaconFadeColor;
		
		(localBeacon.GetComponent<LocalBeaconBehavior>()).SetColors(beaconColor, beaconColor);
	}
	
	/// <summary>
	/// Both distance bounds are strict: with a range of 200..800, an mmDistance of exactly 200 is
	/// not valid.
	/// </summary>
	public bool IsValid(DynamicElement dynElement){
		return (dynElement.mmDistanceRange.rMax > levelValues.mmDistance) &&
				(dynElement.mmDistanceRange.rMin < levelValues.mmDistance) &&
				(dynElement.isEnabled);
	}
	
	//il valore di ritorno sarà compreso tra rMax e rMin
	public float GetValue(DynamicElement dynElement, int randomValueIndex){
		
		float rMax = dynElement.myRange.rMax;
		float rMin = dynElement.myRange.rMin;
		
		float defaultValue = dynElement.defaultValue;
		
		Vector3 axis = dynElement.myAxis;
		float retVal = 0;
		
		//distance from galaxyCenter (playerX playerY playerZ) X (axis)
		Vector3 galaxyCenter = new Vector3(axis.x*levelValues.xDistance, axis.y*levelValues.yDistance, axis.z*levelValues.zDistance);
		Vector3 starDim = new Vector3(axis.x*galaxySize, axis.y*galaxySize, axis.z*galaxySize);
		
		float galaxySpaceV = Vector3.Magnitude(galaxyCenter);
		float maxDistV = Vector3.Magnitude(starDim);
		
		float retValPercent = galaxySpaceV/maxDistV;
		
		if(rMax > defaultValue && rMin < defaultValue){ // sono compresi tra i due estremi
			if(RandomRange(rMin, rMax, randomValueIndex) > defaultValue) //si allarga o si stringe?
				retVal = defaultValue + retValPercent*(rMax - defaultValue);
			else
				retVal = defaultValue - retValPercent*(defaultValue - rMin);
		}else
			retVal = rMin + retValPercent*(rMax - rMin);
	
		return (dynElement.integerRange)? Mathf.Round(retVal) : retVal;
	}
	
	
	/******************* ENDING SEQUENCE *********************/
	public void ArtefactActivated(){
		fuelActivated = true;
		fuelObject.gameObject.SetActive(true);
		if(isMirror)
			moonFuelObject.gameObject.SetActive(true);
			
		if(eclipseManager.isEclipseNow())
			eclipseManager.GoToNight();
		else eclipseManager.GoToDay();
		
		// Ripples exist on the artefact only when its detector was Ripples, hence the null check.
		Ripples planetRipples = planetArtefact.transform.GetChild(0).GetComponent<Ripples>();
		if(planetRipples){
			planetRipples.enabled = false;
			if(isMirror)
				(moonArtefact.transform.GetChild(0).GetComponent<Ripples>()).enabled = false;
		}
			
		StartCoroutine(PlayBells());

	}
	
	/// <summary>
	/// Every 30 seconds the bells are restarted if they have stopped; the loop ends only when the
	/// coroutine stops with this component.
	/// </summary>
	public IEnumerator PlayBells() {
		while(true){
			if(!audioBells.isPlaying)
				audioBells.Play();
			yield return new WaitForSeconds(30);
		}
	}
	
	/// <summary>
	/// In the editor with debugPalette, the hex palette is reapplied every frame with fixed slots,
	/// and hex values that parse to black leave the old colour in place. With auto revolution and a
	/// Night building, the moon eases 10% per frame toward speed 0.5 during an eclipse; otherwise
	/// autoSpeed is set to 5.
	/// </summary>
	public void Update() {
		if(cheat.debugPalette && Application.isEditor){
		
			for(int idx =0; idx < 5; idx++){
				Color color = ColorX.HexToRGB( cheat.paletteHex[idx] );
				if(color != Color.black)
					cheat.paletteColors.palette[idx] = color;
				
			}
			SetPalette(cheat.paletteColors, true);
			
			
		}
		if(planetGeneration.autoRevolution && hasNight){
			MoonDetachMove moonRevolution = moonPivot.GetComponent<MoonDetachMove>();
			MoonDetachMove moonRevolution2 = atmoMirror.GetComponent<MoonDetachMove>();
			
			if(eclipseManager.isEclipseNow()){
				float rotSpeed = Mathf.Lerp(moonRevolution.currSpeed, 0.5f, 0.1f);
				moonRevolution.currSpeed = rotSpeed;
				moonRevolution2.currSpeed = rotSpeed;
	
			}else{
				moonRevolution.autoSpeed = 5;
				moonRevolution2.autoSpeed = 5;
			}
		}
		
	}
	
	/// <summary>
	/// Lowers the ambient, bell and local beacon volumes linearly to zero over ending.flareDuration
	/// seconds, then stops the bells and sets the other two volumes to zero exactly.
	/// </summary>
	public IEnumerator FadeOutMusic(){
		
		float t = 0;
		float maxVolume = audioAmbient.volume;
		float bellsVolume = audioBells.volume;
		LocalBeaconBehavior localBeaconBehaviour = localBeacon.GetComponent<LocalBeaconBehavior>();
		float localBeaconVolume = localBeaconBehaviour.volume;
		while(t < ending.flareDuration){
			t += Time.deltaTime;
			audioAmbient.volume = Mathf.Lerp(maxVolume, 0, t/ending.flareDuration);
			audioBells.volume = Mathf.Lerp(bellsVolume, 0, t/ending.flareDuration);
			localBeaconBehaviour.volume = Mathf.Lerp(localBeaconVolume, 0, t/ending.flareDuration);
			yield return null;
		}
		audioBells.Stop();
		audioAmbient.volume = 0;
		localBeaconBehaviour.volume = 0;
	}
}
