/*
 * Runs the planet-and-moon side of the level. Awake prepares side A: objects are reparented, the
 * shared pillar count is reset, materials are restored and music starts. PullMoon only records a
 * start and target distance, and Update then moves the moon toward the planet until it gets there.
 * Update also rings bells while all pillars are active and, once both leave steps are done, saves
 * progress, sends the moon to the bridge position and starts the bridge fade.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelManager : MonoBehaviour {
	
	//if true you are on side A (planet + moon), if false you are on side B (leaving planet)
	public bool forceSideAReprisal;
	public bool sideA = true; 
	
	//GENERAL OBJECTS
	
	public Transform[] planetObjects;
	public Transform[] moonObjects;
	public Transform moon;
	public Transform moonTransform;
	public Transform moonAtm;
	public Transform planet;
	
	public Transform[] reprisalPalaceNotVisible;
	public Transform[] reprisalPalaceVisible;
	
	public Transform leaveRotateBuilding;
	public Transform leaveRotateMoonBuilding;
	
	public LeaveBeacon leaveBeacon;
	public LeaveBeacon leaveBeaconMoon;
	public LeaveRotate leaveRotate;
	public LeaveMove leaveMove;
	public Transform[] buildingsToDeactivate;
	public Transform[] buildingsToSink;

	public AudioSource audioBells;
	
	public GameObject bridge;
	public GameObject bridgeMoon;
	public MoonRotation moonRotation;
	public MoonDetachMove moonDetachMove;
	public MoonDetachMove atmosphereDetachMove;
	public Camera playerCamera;
	public Transform playerGun;
	public MoveArtifact moveArtifact;
	
	/// <summary>
	/// Static, so it is shared by every instance; Awake on side A resets it to 0, and
	/// allPillarsActive needs at least 6.
	/// </summary>
	public static int activatedPillars;
	
	//MOON PULL VARIABLES
	public float pullDistancePercent= 20;
	/// <summary>
	/// PullMoon removes pullDistancePercent of the current distance, so 50 units at 20 percent
	/// gives a target of 40.
	/// </summary>
	public float pullSeconds = 2f;
	
	private float pullTime;
	private float oldDistance;
	/// <summary>
	/// A targetDistance above 0 marks a pull in progress, and Update sets it back to 0 when the
	/// pull is done; pullTime runs from 0 to 1 between oldDistance and targetDistance.
	/// </summary>
	private float targetDistance=0;
	
	//COLORS
	public GameObject beacon;
	public Color beaconColor1;
	public Color beaconColor2;
	public GameObject localBeacon;
	
	public Material rockIngame;
	public Material rockMaster;
	public Material artefactIngame;
	public Material artefactMaster;
	public Material planetIngame;
	public Material planetMaster;
	public Material starIngame;
	public Material starMaster;
	
	//MUSIC
	public AudioSource musicBackgroundSideA;
	
	//INIT on bridge movement
	private bool startEnd = false;
	/// <summary>
	/// Both flags make the end one-shot: startEnd for the moon's move to the bridge, bridgeActive
	/// for the fade.
	/// </summary>
	private bool bridgeActive = false;
	
	//INIT conf
	public void Awake(){
	
		if(sideA){ //set planet prefs

			if(forceSideAReprisal && Application.isEditor)
				PlanetData.sideAReprisal  = true;


			Debug.Log("PlayerPrefs.GetInt(SIDEA): " + PlayerPrefs.GetInt("SIDEA", 0));
			foreach(Transform o in planetObjects) o.parent = planet;
			foreach(Transform o in moonObjects) o.parent = moonTransform;
			
			activatedPillars = 0;
			
			((BeaconBehavior)beacon.GetComponent(typeof(BeaconBehavior))).c1 = beaconColor1;
			((BeaconBehavior)beacon.GetComponent(typeof(BeaconBehavior))).c2 = beaconColor2;
			
			((LocalBeaconBehavior)localBeacon.GetComponent(typeof(LocalBeaconBehavior))).SetColors(beaconColor1, beaconColor2);
			
			// The in-game materials are overwritten from their masters at each load, so they start
			// from the master values.
			rockIngame.CopyPropertiesFromMaterial(rockMaster);
			artefactIngame.CopyPropertiesFromMaterial(artefactMaster);
			planetIngame.CopyPropertiesFromMaterial(planetMaster);
			starIngame.CopyPropertiesFromMaterial(starMaster);
			
			// These arrays are static, so they are replaced here so that the level starts with
			// them empty.
			BeaconSpawner.planetBeaconArray = new UnityScript.Lang.Array();
			BeaconSpawner.moonBeaconArray = new UnityScript.Lang.Array();
			
			musicBackgroundSideA.Play();

			if(PlanetData.sideAReprisal) {
				foreach(Transform o in reprisalPalaceNotVisible) o.gameObject.SetActive(false);
				foreach(Transform o in reprisalPalaceVisible) o.gameObject.SetActive(true);
			}
		}

		else if(forceSideAReprisal && Application.isEditor)			
			Debug.Log("ERROR: Trying to force sideA repreisal in SideB");
	}
	
	
	//MV the moon towards the planet
	public void Update(){
		if(targetDistance>0) {
			Vector3 direction = (moon.localPosition - planet.position).normalized;		
			
			float distance = (moon.localPosition - planet.position).magnitude;
			
			// The test is signed, so the pull ends both near the target and once it has passed it;
			// the detach movers are then re-enabled.
			if((distance - targetDistance)<0.01f) {
				targetDistance = 0;
				
				moonDetachMove.enabled = true;
				atmosphereDetachMove.enabled = true;
																												
			}
			else {
				// pullTime reaches 1 after pullSeconds: at 2 seconds and 60 fps it grows about
				// 0.0083 per frame, and halfway through, a pull from 50 to 40 sits at 45.
				pullTime += Time.deltaTime/pullSeconds;
				distance = Mathf.Lerp(oldDistance, targetDistance, pullTime);
				
				moon.localPosition = planet.position + direction*distance;
				moonAtm.localPosition = planet.position + direction*distance;
				
				// The detach movers stay off while this code writes the positions directly.
				moonDetachMove.enabled = false;
				atmosphereDetachMove.enabled = false;
			}																																	
		}
		
		// The else pairs with the inner if: with all pillars active the bells loop until
		// leaveBeacon.left, then stop.
		if (allPillarsActive())
			if (leaveBeacon.left) 
				audioBells.Stop();
			else
				if (!audioBells.isPlaying)
					audioBells.Play();
		
		
		
		if (leaveRotate.left && leaveMove.left){ //when sideA is completed
			
			// Only raises the saved value, so a higher stored result is kept.
			if(PlayerPrefs.GetInt("SIDEA", 0)<6)   PlayerPrefs.SetInt("SIDEA", 6); //save best planet result to 6 (7nth planet)
			
			
			//MOON MOVEMENT IN 3 WORD COORDINATES (TO BE ON BRIDGE)
			if(!startEnd) {
				moonRotation.SetTargetRotation(new Vector3( 180 ,0, 0));

				moonDetachMove.SetTargetPosition(new Vector3(0,2.4f, 4f), 1f);
				atmosphereDetachMove.SetTargetPosition(new Vector3(0,2.4f, 4f), 1f);

				startEnd = true;	
			}
			
			if(!bridgeActive ) {			
				// ActivateBrigde sets bridgeActive before its first yield, so it starts only once.
				if(moonRotation.reachedTarget && moonDetachMove.reachedTarget) {
					StartCoroutine(ActivateBrigde());
				}
			}			
		}							
	}
	
	/// <summary>
	/// Every active renderer starts at alpha 0, and each frame alpha closes 1 percent of the gap to
	/// the first planet renderer's alpha, so at least one renderer is needed; with a maximum of 1
	/// the loop stops after about 460 frames.
	/// </summary>
	public IEnumerator ActivateBrigde() {
		
		bridgeActive = true;
						
		//ACTIVATE Brigde
		bridge.SetActive(true);
		bridgeMoon.SetActive(true);
		
		Component[] planetRenderers = bridge.GetComponentsInChildren(typeof(Renderer));
		Component[] moonRenderers = bridgeMoon.GetComponentsInChildren(typeof(Renderer));
		
		
		
		float maxAlpha = (planetRenderers[0] as Renderer).material.color.a;
		
		

		foreach(Component c in planetRenderers)
			if (c.gameObject.activeSelf) (c as Renderer).material.color = (new Color((c as Renderer).material.color.r, (c as Renderer).material.color.g, (c as Renderer).material.color.b, 0));
		
		foreach(Component c in moonRenderers)
			if (c.gameObject.activeSelf) (c as Renderer).material.color = (new Color((c as Renderer).material.color.r, (c as Renderer).material.color.g, (c as Renderer).material.color.b, 0));
		
		float alpha = 0;
		
		while((maxAlpha - alpha)>0.01f) {
			
			foreach(Component c in planetRenderers)
				if (c.gameObject.activeSelf) (c as Renderer).material.color = (new Color((c as Renderer).material.color.r, (c as Renderer).material.color.g, (c as Renderer).material.color.b, alpha));
			
			foreach(Component c in moonRenderers)
				if (c.gameObject.activeSelf) (c as Renderer).material.color = (new Color((c as Renderer).material.color.r, (c as Renderer).material.color.g, (c as Renderer).material.color.b, alpha));
			
			alpha = Mathf.Lerp(alpha, maxAlpha,0.01f);
			
			yield return null;
			
		}
		
		
	}
	
	/// <summary>
	/// Hides one set at once and sinks the other for 30 frames before hiding it; each step lowers y
	/// by 0.2*deltaTime*y, so at y 10 and 60 fps a building drops about 0.033 per frame.
	/// </summary>
	public IEnumerator DeactivateBuildings() {
		
		foreach(Transform t in buildingsToDeactivate) t.gameObject.SetActive(false);


		for(int i=0; i<30; i++) {
			
			foreach(Transform t in buildingsToSink) {
				t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y - 0.2f*Time.deltaTime*t.localPosition.y , t.localPosition.z);
			}
			
			yield return null; 
		}
		
		foreach(Transform t in buildingsToSink) t.gameObject.SetActive(false);
	}
	
	
	
	/// <summary>
	/// Shows the leave buildings and, if asked, waits for the alignment; it then sets the pull
	/// state that Update consumes and starts the sinking.
	/// </summary>
	public IEnumerator PullMoon(bool forceAlign) {
		
		leaveRotateBuilding.gameObject.SetActive(true);
		leaveRotateMoonBuilding.gameObject.SetActive(true);
		if(forceAlign)
			yield return StartCoroutine(AlignMoonWithRay());
		
		pullTime=0;
		
		float moonPlanetDistance = (moon.localPosition - planet.position).magnitude;
		
		oldDistance = moonPlanetDistance;
		targetDistance = moonPlanetDistance - (moonPlanetDistance/100f)*pullDistancePercent;
		
		
		StartCoroutine(DeactivateBuildings());
		
	}
	
	//utility method to rotate and move moon towards the leave beacon
	public IEnumerator AlignMoonWithRay() {
		
		moonDetachMove.SetTargetPosition(leaveBeacon.transform, 10);
		atmosphereDetachMove.SetTargetPosition(leaveBeacon.transform, 10);
		
		//rotate the moon
		Quaternion movementRotation = Quaternion.FromToRotation(leaveBeaconMoon.transform.position - moon.position, leaveBeacon.transform.position - moon.position);
		Quaternion newRotation = movementRotation * moon.localRotation;
		
		moonRotation.SetTargetRotation(newRotation);
		moonRotation.rotationSpeed = 80;
		
		while(!moonRotation.reachedTarget || !moonDetachMove.reachedTarget) 
			yield return null;
		
		moonDetachMove.DisableTarget();
		atmosphereDetachMove.DisableTarget();
		
		moonRotation.DisableTarget();
		moonRotation.rotationSpeed = 10;
		
	}
	
	/// <summary>
	/// Frees the moon and turns off its controllers, PlayerWalk and the artifact; the camera rides
	/// with the moon and the gun stays with the planet. The loop never exits.
	/// </summary>
	public IEnumerator ReleaseMoon() {
		
		moon.parent = null;
		moonAtm.parent = null;
		
		moonDetachMove.enabled = false;
		atmosphereDetachMove.enabled = false;
		
		((PlayerWalk)planet.GetComponent(typeof(PlayerWalk))).enabled = false;
		
		moonRotation.enabled = false;
		
		moveArtifact.gameObject.SetActive(false);
		
		playerCamera.transform.parent = moon;
		playerGun.parent = planet.transform;
		
		Quaternion startRotation = playerCamera.transform.rotation;
		Quaternion endRotation = Quaternion.LookRotation(moon.position-playerCamera.transform.position);
		
		float speed = 0.2f;
		Vector3 dir =  (moon.position - planet.position).normalized;
		float time = 0;
		float slerpTime = 25f;
		
		bool creditStarted = false;
		
		
		float startVolume = musicBackgroundSideA.volume;
		
					
		while(true) {
			
			InputManager.ResetInput();
			
			moon.Translate(dir * Time.deltaTime * speed, Space.World);

			moonAtm.position = moon.position;
			
			// time grows by deltaTime/25, so it reaches 0.2 after 5 seconds and 1 after 25.
			time += (Time.deltaTime/slerpTime);
			
			if(time>0.2f && !creditStarted) {				
				creditStarted = true;
				
				MessageLoadLevel.messageType = MessageEnum.endSideB;
				
				MMSteamStats.StoreStats();
				
				Application.LoadLevelAdditiveAsync("MESSAGE");
			}
			
			// time*5 runs from 0 to 1 over the first 5 seconds, fading the music to silence.
			if(time<=0.2f)
				musicBackgroundSideA.volume = Mathf.Lerp(startVolume,0,time*5);	
			
			// For 25 seconds the camera turns to face the moon; after that, each frame stops the
			// music, unparents the camera and keeps the moon at speed 0.7.
			if(time<=1f)
				playerCamera.transform.rotation = Quaternion.Slerp(startRotation, endRotation, time);
			else {
				musicBackgroundSideA.Stop();
				playerCamera.transform.parent = null;
				
				speed = 0.7f;
			}
			
			
			
			yield return null;
		}
		
		
		
		
	}
	
	public static bool allPillarsActive() {
		return (activatedPillars>5);
	}
}
