/*
 * Runs the disc-and-cartridge console that starts either side of the game. Awake reads saved
 * progress from the PlayerPrefs keys SIDEA and SIDEB and sets the floppy side and the completion
 * percentage. Update watches the level starter and steps the cartridge through its states.
 * StartSideA or StartSideB fill the static travel fields before asking loadManager to load a
 * scene. The static properties outlive scene loads, so the next scene reads what the previous one
 * set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlanetData : MonoBehaviour
{
	/// <summary>
	/// Absolute per-axis distances between the reached star and the mirror moon. StartSideB
	/// truncates them to integers and Awake zeroes them.
	/// </summary>
	private static System.Int32 _xDistance;
	public static int xDistance
	{
		get { return _xDistance ;}
		set {_xDistance = value ;}
	}
	
	private static System.Int32 _yDistance;
	public static int yDistance
	{
		get { return _yDistance ;}
		set {_yDistance = value ;}
	}
	
	private static System.Int32 _zDistance;
	public static int zDistance
	{
		get { return _zDistance ;}
		set {_zDistance = value ;}
	}
	
	/// <summary>
	/// Set together with planetIndex by StartSideB, from the reached star's name and its
	/// StarData.starIndex.
	/// </summary>
	private static System.String _planetName = string.Empty;
	public static string planetName
	{
		get { return _planetName ;}
		set {_planetName = value ;}
	}
	
	private static System.Int32 _planetIndex;
	public static int planetIndex
	{
		get { return _planetIndex ;}
		set {_planetIndex = value ;}
	}
	
	/// <summary>
	/// Destination position: the reached star in StartSideB, the mirror moon in StartSideA.
	/// </summary>
	private static Vector3 _planetPos;
	public static Vector3 planetPos
	{
		get { return _planetPos ;}
		set {_planetPos = value ;}
	}
	
	/// <summary>
	/// These flags record which side was loaded last. StartSideA sets backFromSideA and StartSideB
	/// sets backFromSideB, and each call clears the other flag and sideBCompleted.
	/// </summary>
	private static System.Boolean _backFromSideB;
	public static bool backFromSideB
	{
		get { return _backFromSideB ;}
		set {_backFromSideB = value ;}
	}
	private static System.Boolean _backFromSideA;
	public static bool backFromSideA
	{
		get { return _backFromSideA ;}
		set {_backFromSideA = value ;}
	}
	
	private static System.Boolean _sideBCompleted;
	public static bool sideBCompleted
	{
		get { return _sideBCompleted ;}
		set {_sideBCompleted = value ;}
	}
	
	/// <summary>
	/// Awake clears this flag. StartSideB sets it only when the reached star is the mirror moon and
	/// beta is off.
	/// </summary>
	private static System.Boolean _sideAReprisal;
	public static bool sideAReprisal
	{
		get { return _sideAReprisal ;}
		set {_sideAReprisal = value ;}
	}
	public InputMachine levelStarter;
	public InputMachine floppySide;
	
	public MissionManager missionManager;
	
	/// <summary>
	/// Added to the ship's fuel in the readyToTravel state, then reset to 0 so it is added only
	/// once.
	/// </summary>
	private static int _fuelToRecharge = 0;
	public static int fuelToRecharge
	{
		get { return _fuelToRecharge ;}
		set {_fuelToRecharge = value ;}
	}
	
	/// <summary>
	/// True from the frame a level start is handled until AbortLevelLoad clears it. StartSideA and
	/// StartSideB load nothing while it is false.
	/// </summary>
	public bool startingLevel;
	public float loadWait = 5.0f;
	public CartridgeStatus cartStatus;
	
	public Cartridge cartridge;
	
	public Renderer discLeds;
	public ParticleSystem discParticles;
	
	public AudioSource errorSound;
	
	public Renderer travelLeds;
	public ParticleSystem travelParticles;
	
	
	public LoadManager loadManager;
	
	/// <summary>
	/// Once a level start sets this, SelectorsActivationManager stops re-enabling the stage 3
	/// selectors.
	/// </summary>
	private static System.Boolean _lockDisk = false;
	public static bool lockDisk
	{
		get { return _lockDisk ;}
		set {_lockDisk = value ;}
	}
	public DiscMonitor discMonitor;
	
	public bool beta;
	
	public int sideACompletion;
	
	public Material[] activeLedMats;
	public Material[] unactiveLedMats;
	
	public Material activeLedMat;
	public Material unactiveLedMat;
	/// <summary>
	/// FlashLeds swaps the LED materials each time t passes flickerTime, flickers times in all. The
	/// field t keeps the elapsed time between frames.
	/// </summary>
	private float flickerTime = 0.2f;
	private int flickers = 8;
	private float t;
	
	
	public virtual void Awake()
	{
		// Statics survive a scene load, so the travel values are cleared here. The side flags,
		// sideBCompleted and fuelToRecharge keep whatever the previous scene left.
		xDistance = 0;
		yDistance = 0;
		zDistance = 0;
		planetName = string.Empty;
		planetIndex = 0;
		planetPos = new Vector3(500.0f, 500.0f, 500.0f);
		lockDisk = false;
		sideAReprisal = false;
		
		// Any saved side B progress counts as having come back from side B, even if no flag was
		// set this session.
		if(PlayerPrefs.GetInt("SIDEB", 0) > 0)
			backFromSideB = true;
		
		if(backFromSideB)
		{
			// Puts the floppy on side B: an input value of 1 and a z angle of 180 degrees.
			floppySide.startValueX = 1;
			floppySide.gameObject.transform.localEulerAngles = new Vector3(90.0f, 0.0f, 180.0f);
		}
		
		// Starts the cartridge in landed, which the next Update turns into loadPlanetData while
		// playing the first clip.
		if(backFromSideA && SelectorsActivationManager.stage > 5)
			cartStatus = CartridgeStatus.landed;
		
		// TurnDisc turns the disc over when SIDEA is above 6, SIDEB has no progress and the stage
		// is below 7. Only when that branch is not taken does SIDEA above 3 enable the floppy
		// selector here.
		if(!backFromSideB && PlayerPrefs.GetInt("SIDEA", 0) > 6 && PlayerPrefs.GetInt("SIDEB", 0) < 1 && SelectorsActivationManager.stage < 7)
			StartCoroutine(TurnDisc());
		else if(PlayerPrefs.GetInt("SIDEA", 0) > 3)
			floppySide.selector.selectorActive = true;
		
		// Maps SIDEA to a percentage: 8 or more gives 100, 7 gives 95, 6 gives 80, 5 gives 65, 4
		// gives 50, 3 gives 45, 2 gives 30, 1 gives 15, and anything lower gives 0.
		if(PlayerPrefs.GetInt("SIDEA", 0) > 7)
			sideACompletion = 100;
		else if(PlayerPrefs.GetInt("SIDEA", 0) > 6)
			sideACompletion = 95;
		else if(PlayerPrefs.GetInt("SIDEA", 0) > 5)
			sideACompletion = 80;
		else if(PlayerPrefs.GetInt("SIDEA", 0) > 4)
			sideACompletion = 65;
		else if(PlayerPrefs.GetInt("SIDEA", 0) > 3)
			sideACompletion = 50;
		else if(PlayerPrefs.GetInt("SIDEA", 0) > 2)
			sideACompletion = 45;
		else if(PlayerPrefs.GetInt("SIDEA", 0) > 1)
			sideACompletion = 30;
		else if(PlayerPrefs.GetInt("SIDEA", 0) > 0)
			sideACompletion = 15;
		else
			sideACompletion = 0;
		
		MMSteamStats.SetStat(MMSteamStats.StatId.messageMirrorBridge, sideACompletion);
		
		StartCoroutine(DiscMonitorMessageUpdate(true));
	}
	/// <summary>
	/// Sets the floppy input to 0, then to 1 a second later, which is the value Awake uses for side
	/// B.
	/// </summary>
	public virtual IEnumerator TurnDisc()
	{
		floppySide.startValueX = 0;
		
		yield return new WaitForSeconds(1.0f);
		
		floppySide.startValueX = 1;
	}
	/// <summary>
	/// With scramble set, this writes random digits every frame until scrambleTime has run down,
	/// then restores the configured time. Without it, it writes the side, the completion and the
	/// destination once and returns in the same call.
	/// </summary>
	public virtual IEnumerator DiscMonitorMessageUpdate(bool scramble)
	{
		if(scramble)
		{
			float scrambleTimeMax = discMonitor.scrambleTime;
			while(discMonitor.scrambleTime > 0)
			{
				discMonitor.scrambleTime -= Time.deltaTime;
				
				// Any number from 123456 to 999998 has six digits, so this shows two random
				// digits, for example 48.
				discMonitor.sideText.text = Random.Range (123456, 999999).ToString("000000").Substring(0, 2);
				discMonitor.errorText.text = Random.Range (0.0f, 10.0f).ToString("0.0000").Substring(0, 6);
				yield return null;
			}
			discMonitor.scrambleTime = scrambleTimeMax;
		}
		else
		{
			if(floppySide.output > 0)
			{
				discMonitor.sideText.text = "/B";
				
				// Side B completion is a tenth of the discovered stars, floored: 537 stars shows
				// 053%.
				discMonitor.completionText.text = Mathf.Floor(GalaxyUpdates.seasonDiscoveredStars/10).ToString("000") + "%";
			}
			else
			{
				discMonitor.sideText.text = "A/";
				discMonitor.completionText.text = sideACompletion.ToString("000") + "%";
			}
			if(!scramble)
			{
				// The destination reads /B/ plus the first three letters of the reached star only
				// once the cartridge has read the disc.
				if(cartStatus == CartridgeStatus.readFromDisc)
				{
					if(missionManager.reachedStar != null)
						discMonitor.errorText.text = "/B/" + missionManager.reachedStar.name.Substring(0, 3);
					else discMonitor.errorText.text = "/B/???";
				}
				else discMonitor.errorText.text = "/A/???";
			}
		}
	}
	public virtual void Update()
	{
		// Refreshes the monitor every frame. This call finishes at once because the non-scramble
		// branch never yields.
		StartCoroutine(DiscMonitorMessageUpdate(false));
		if(levelStarter.output > 0)
		{
			// startingLevel guards against starting the scramble and the load again on later
			// frames while levelStarter stays on.
			if(!startingLevel)
			{
				StartCoroutine(DiscMonitorMessageUpdate(true));
				startingLevel = true;
				// Four cases. Side B with a read cartridge starts side B. Side B without one, or
				// side A with one, aborts and flashes the LEDs, with particles only on side B.
				// Side A without one starts side A.
				if(floppySide.output > 0)
				{
					if(cartStatus == CartridgeStatus.readFromDisc)
					{
						StartCoroutine(missionManager.FindPlayer(missionManager.monitorFocus - missionManager.playerIcon.transform.localPosition));
						// StartSideB must run before the status becomes stuck, because it loads
						// only while the status is readFromDisc.
						StartSideB();
						lockDisk = true;
						cartStatus = CartridgeStatus.stuck;
						CursorManager.currentSelection = null;
						levelStarter.selector.selectorActive = false;
						floppySide.selector.selectorActive = false;
					}
					else
					{
						// startingLevel stays true until AbortLevelLoad clears it, so the starter
						// cannot retrigger in the meantime.
						StartCoroutine(AbortLevelLoad());
						StartCoroutine(FlashLeds(true, discLeds, false, discParticles, true, errorSound));
					}
				}
				else
				{
					if(cartStatus == CartridgeStatus.readFromDisc)
					{
						StartCoroutine(AbortLevelLoad());
						StartCoroutine(FlashLeds(true, discLeds, false, discParticles, false, errorSound));
					}
					else
					{
						StartSideA();
						lockDisk = true;
						CursorManager.currentSelection = null;
						levelStarter.selector.selectorActive = false;
						floppySide.selector.selectorActive = false;
					}
				}
			}
		}
		
		// Cartridge cycle: landed plays clip 0 and moves to loadPlanetData. Each later press plays
		// the next clip, moving to readFromDisc, then readyToTravel, and from there back to
		// readFromDisc with clip 3.
		switch(cartStatus)
		{
		case CartridgeStatus.stuck:
			// In the stuck state the cartridge selector is disabled every frame, and no case in
			// this switch leaves that state.
			cartridge.selector.selectorActive = false;
		break;
		case CartridgeStatus.landed:
			cartridge.selector.selectorActive = true;
			cartridge.animation.CrossFade(cartridge.clips[0].name, 0.1f);
			cartStatus = CartridgeStatus.loadPlanetData;
		break;
		case CartridgeStatus.loadPlanetData:
			if(cartridge.input.output > 0)
			{
				// Resetting the input makes one press move only one step.
				cartridge.input.startValueX = 0;
				cartridge.animation.CrossFade(cartridge.clips[1].name, 0.1f);
				cartStatus = CartridgeStatus.readFromDisc;
			}
		break;
		case CartridgeStatus.readFromDisc:
			if(cartridge.input.output > 0)
			{
				cartridge.input.startValueX = 0;
				cartridge.animation.CrossFade(cartridge.clips[2].name, 0.1f);
				cartStatus = CartridgeStatus.readyToTravel;
			}
		break;
		case CartridgeStatus.readyToTravel:
			// Adds the pending fuel and clamps it to the maximum: 8 units plus 5 with a maximum of
			// 10 gives 10. The total is saved only when something was pending.
			missionManager.spaceship.fuel.units += fuelToRecharge;
			if(missionManager.spaceship.fuel.units > missionManager.spaceship.fuel.max)
				missionManager.spaceship.fuel.units = missionManager.spaceship.fuel.max;
			
			if(fuelToRecharge > 0)
				PlayerPrefs.SetString("FuelUnits", missionManager.spaceship.fuel.units.ToString());
			fuelToRecharge = 0;
			
			cartridge.selector.selectorActive = true;
			if(cartridge.input.output > 0)
			{
				cartridge.input.startValueX = 0;
				cartridge.animation.CrossFade(cartridge.clips[3].name, 0.1f);
				cartStatus = CartridgeStatus.readFromDisc;
			}
		break;
		}
	}
	/// <summary>
	/// Loads the SIDEA scene with the mirror moon's position as planetPos. It does nothing unless a
	/// level start is in progress.
	/// </summary>
	public virtual void StartSideA()
	{
		if(startingLevel)
		{
			backFromSideB = false;
			sideBCompleted = false;
			backFromSideA = true;
			
			StarData mirrorMoonData = (StarData)missionManager.mirrorMoon.GetComponent(typeof(StarData));
			planetPos = mirrorMoonData.starPosition;
			StartCoroutine(loadManager.LoadLevelFade("SIDEA", 0, 16, true, loadWait));
		}
	}
	public virtual void StartSideB()
	{	
		// Without a reached star or a read cartridge, the start is aborted instead.
		if(missionManager.reachedStar != null && cartStatus == CartridgeStatus.readFromDisc)
		{
			StarData starData = (StarData)missionManager.reachedStar.GetComponent(typeof(StarData));
			StarData mirrorMoonData = (StarData)missionManager.mirrorMoon.GetComponent(typeof(StarData));
			
			float playerX = starData.starPosition.x;
			float playerY = starData.starPosition.y;
			float playerZ = starData.starPosition.z;
			float mirrorX = mirrorMoonData.starPosition.x;
			float mirrorY = mirrorMoonData.starPosition.y;
			float mirrorZ = mirrorMoonData.starPosition.z;
			
			// For example, a star at (120.7, -30, 45) and the mirror moon at (100, 10, 45) give
			// 20, 40 and 0, because the cast drops the fraction.
			xDistance = (int)Mathf.Abs(playerX-mirrorX);
			yDistance = (int)Mathf.Abs(playerY-mirrorY);
			zDistance = (int)Mathf.Abs(playerZ-mirrorZ);
			planetName = missionManager.reachedStar.name;
			planetIndex = starData.starIndex;
			planetPos = starData.starPosition;
			
			
			if(startingLevel)
			{
				// Reaching the mirror moon loads the MESSAGE scene with foundMM instead of side B.
				// With beta set, nothing is loaded.
				if(missionManager.reachedStar == missionManager.mirrorMoon)
				{
					backFromSideB = true;
					sideBCompleted = false;
					backFromSideA = false;
					if(!beta)
					{
						sideAReprisal = true;
						MessageLoadLevel.messageType = MessageEnum.foundMM;
						StartCoroutine(loadManager.LoadLevelFade("MESSAGE", 0, 16, true, loadWait));
					}
					else Debug.Log("Beta code error");
				}
				else
				{
					backFromSideB = true;
					sideBCompleted = false;
					backFromSideA = false;
					// Names containing a slash skip this check. Otherwise the achievement unlocks
					// only when planetIndex is not in missionManager.namedStars.
					if(!planetName.Contains("/"))
					{
						bool namedStar = false;
						foreach (int num in missionManager.namedStars)
						{
							if(num == planetIndex)
							{
								namedStar = true;
								break;
							}
						}
						if(!namedStar)
						{
							MMSteamStats.UnlockAchievement(MMSteamStats.AchievementId.discoveredNamedStar);
						}
					}
					StartCoroutine(loadManager.LoadLevelFade("SIDEB", 0, 16, true, loadWait));
				}
			}
		}
		else StartCoroutine(AbortLevelLoad());
	}
	/// <summary>
	/// Waits 0.7 seconds, then resets the starter input and startingLevel so a new start can be
	/// handled.
	/// </summary>
	public virtual IEnumerator AbortLevelLoad()
	{
		yield return new WaitForSeconds(0.7f);
		levelStarter.startValueX = 0;
		startingLevel = false;
	}
	/// <summary>
	/// Plays the sound and, optionally, the particles, then alternates between the unactive and
	/// active materials. With 8 flickers of 0.2 seconds this takes about 1.6 seconds and, since the
	/// count is even, ends on the starting colour.
	/// </summary>
	public virtual IEnumerator FlashLeds(bool activeColor, Renderer leds, bool singleMaterial, ParticleSystem error, bool emitParticles, AudioSource errorSound)
	{
		errorSound.Play();
		if(emitParticles)
			error.Play();
		
		int i = 0;
		while(i < flickers)
		{
			t += Time.deltaTime;
			if(t > flickerTime)
			{
				if(activeColor)
				{
					if(!singleMaterial)
						leds.sharedMaterials = unactiveLedMats;
					else leds.sharedMaterial = unactiveLedMat;
					activeColor = false;
				}
				else
				{
					if(!singleMaterial)
						leds.sharedMaterials = activeLedMats;
					else leds.sharedMaterial = activeLedMat;
					activeColor = true;
				}
				i ++;
				t = 0;
			}
			yield return null;
		}
	}
}
