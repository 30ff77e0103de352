using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EclipseManager : MonoBehaviour {
	/// <summary>
	/// Alpha given to artefact-material renderers while they are "ghosted" (daytime, or a palace
	/// not yet left); those renderers stay enabled and only fade, so 0.03 leaves them barely
	/// visible.
	/// </summary>
	public float ghostTransparency = 0.03f;
	public LevelManager levelManager;
	
	public Camera SKY;
	public Color skyColorDay;
	public Color skyColorNight;

	public Color ambientColorDay;
	public Color ambientColorNight;
	public Color starColorDay;
	public Color starColorNight;
	public Transform playerpos;
	/// <summary>
	/// A layer index, not a mask: the raycasts build the mask as 1 &lt;&lt; moonlayer, so layer 8
	/// gives 256 and only colliders on that layer can block the ray.
	/// </summary>
	public int moonlayer;
	public Material stars;
	public Material outerstars;
	public Material starConstellation;
	public Material planetConstellation;
	public Material artefactsMaterial;
	public MoonPointer puntatore;
	public Transform[] planetBuildings;
	public Transform[] moonBuildings;
	public Renderer[] pillars;
	public Rocks rocks;
	public Constellations constellations;
	public LoadLevel loadLevel;
	/// <summary>
	/// Filled at runtime through AddDayPalaces and AddNightPalaces, and read only when
	/// levelManager.sideA is false.
	/// </summary>
	[HideInInspector]public List<Transform> dayPlanetPalaces = new List<Transform>();
	[HideInInspector]public List<Transform> dayMoonPalaces = new List<Transform>();
	[HideInInspector]public List<Transform> nightPlanetPalaces = new List<Transform>();
	[HideInInspector]public List<Transform> nightMoonPalaces = new List<Transform>();
	public LeaveBeacon leaveBeacon;
	public Transform planetBeamPalace;
	public Transform moonBeamPalace;
	public LeaveMove leaveMove;
	public Transform planetLeaveMovePalace;
	public Transform moonLeaveMovePalace;
	/// <summary>
	/// True while the night state is applied; Update compares it with each frame's raycast so
	/// GoToNight or GoToDay runs once per transition, not every frame.
	/// </summary>
	public bool eclipse;
	public bool beta;
	LensFlare lensFlare;
	/// <summary>
	/// Base brightness captured in Start; the flicker in Update adds to this base instead of
	/// compounding on the current value.
	/// </summary>
	float sunBrightness;
	/// <summary>
	/// Latches set on the first day frame where the beam or leave-move condition holds, so those
	/// palaces are activated and styled once rather than every frame.
	/// </summary>
	bool pillarActive = false;
	bool gravityOn = false;

	/// <summary>
	/// The planet palace is always appended but the moon one only when present, so the moon lists
	/// can be shorter and are not index-aligned with the planet lists.
	/// </summary>
	public void AddDayPalaces(Transform planet, Transform moon){
		dayPlanetPalaces.Add(planet);
		if (moon != null)
			dayMoonPalaces.Add(moon);
	}

	public void AddNightPalaces(Transform planet, Transform moon){
		nightPlanetPalaces.Add(planet);
		if (moon != null)
			nightMoonPalaces.Add(moon);
	}

	// Use this for initialization
	public virtual void  Start (){
		// A LensFlare must be on the same GameObject; its starting brightness becomes the flicker
		// base.
		lensFlare = (LensFlare)GetComponent(typeof(LensFlare));
		sunBrightness = lensFlare.brightness;

		// A ray from this object toward the player, capped at 100 units and tested only against
		// the moon layer; a hit means the moon blocks it, so play starts in the night state. Both
		// branches run a full switch, so the serialized eclipse value does not decide the first
		// state.
		Vector3 playerdir = playerpos.position - transform.position;
		if (Physics.Raycast(transform.position , playerdir , 100 , 1 << moonlayer)) {
			GoToNight ();
		}else {
			GoToDay ();
		}
	}
	
	public virtual bool isEclipseNow (){
		return eclipse;
	}
	
	public virtual void  GoToNight (){
		RenderSettings.ambientLight = ambientColorNight;
		stars.SetColor("_Emission",starColorNight);
		outerstars.SetColor("_Emission",starColorNight);
		if (starConstellation)
			starConstellation.SetColor("_Emission",starColorNight);
		if (planetConstellation)
			planetConstellation.SetColor("_Emission",starColorNight);
		puntatore.punta.enabled=true;
		
		foreach (Transform b in planetBuildings) {
			foreach (Renderer r in b.GetComponentsInChildren<Renderer>()) {
				// Renderer.material hands back an instanced copy whose name gains a suffix, hence
				// the prefix match. Artefact renderers keep their enabled state and take the
				// artefact material's alpha; every other renderer is switched on.
				if (r.material.name.StartsWith(artefactsMaterial.name)){
					float alpha = artefactsMaterial.color.a;
					Color c = r.material.color;
					c.a = alpha;
					r.material.color = c;
				}
				else 
					r.enabled = true;	
			}
		}
		foreach (Transform b in moonBuildings) {
			foreach (Renderer r in b.GetComponentsInChildren<Renderer>()) {
				r.enabled=true;	
			}
		}
		
		foreach (Renderer p in pillars) {
			p.enabled = false;	
		}
		// On sideA the beam and leave-move palaces are revealed only once earned: all pillars
		// active, or rocks gravity on. Otherwise the registered day and night palace lists are
		// swapped, colliders included, so hidden palaces cannot be touched.
		if (levelManager.sideA) {
			if (LevelManager.allPillarsActive()){
				// At night the Ripples effect is off whatever leaveBeacon.left is.
				planetBeamPalace.GetComponentInChildren<Ripples>().enabled = false;
				moonBeamPalace.GetComponentInChildren<Ripples>().enabled = false;
				foreach (Renderer r in planetBeamPalace.GetComponentsInChildren<Renderer>()) {
					if (r.material.name.StartsWith(artefactsMaterial.name)){
						float alpha = artefactsMaterial.color.a;
						Color c = r.material.color;
						c.a = alpha;
						r.material.color = c;
					}
					else r.enabled = true;
				}
				foreach (Renderer r in moonBeamPalace.GetComponentsInChildren<Renderer>())
					r.enabled = true;
			}
			if (rocks.IsGravityOn()){
				foreach (Renderer r in planetLeaveMovePalace.GetComponentsInChildren<Renderer>()){
					if (r.material.name.StartsWith(artefactsMaterial.name)){
						float alpha = artefactsMaterial.color.a;
						Color c = r.material.color;
						c.a = alpha;
						r.material.color = c;
					}
					else 
						r.enabled = true;
					// When leaveMove.left is false, every renderer's alpha, artefact or not, is
					// forced to 0 right after the step above. The palace is then enabled but fully
					// transparent.
					if(!leaveMove.left){
						Color newColor = r.material.color;
						newColor.a = 0;
						r.material.color = newColor;
					}
				}
				foreach (Renderer r in moonLeaveMovePalace.GetComponentsInChildren<Renderer>()){
					r.enabled = true;	
					if(!leaveMove.left){
						Color newColor = r.material.color;
						newColor.a = 0;
						r.material.color = newColor;
					}
				}
			}

		}
		else{
			if (constellations)
				constellations.showPlanetConst = true;
			// Day palaces lose both renderers and colliders, so they are neither drawn nor solid
			// at night.
			foreach(Transform t in dayPlanetPalaces){
				foreach (Renderer r in t.gameObject.GetComponentsInChildren<Renderer>()){
					r.enabled=false;	
				}
				foreach (Collider r in t.gameObject.GetComponentsInChildren<Collider>()){
					r.enabled=false;	
				}
			}
			foreach(Transform t in dayMoonPalaces){
				foreach (Renderer r in t.gameObject.GetComponentsInChildren<Renderer>()){
					r.enabled=false;	
				}
				foreach (Collider r in t.gameObject.GetComponentsInChildren<Collider>()){
					r.enabled=false;	
				}
			}
			
			foreach(Transform t in nightPlanetPalaces){
				foreach (Renderer r in t.gameObject.GetComponentsInChildren<Renderer>()){
					if (r.material.name.StartsWith(artefactsMaterial.name)){
						float alpha = artefactsMaterial.color.a;
						Color c = r.material.color;
						c.a = alpha;
						r.material.color = c;
					}
					else r.enabled = true;
				}
				foreach (Collider r in t.gameObject.GetComponentsInChildren<Collider>()){
					r.enabled=true;	
				}
			}
			foreach(Transform t in nightMoonPalaces){
				foreach (Renderer r in t.gameObject.GetComponentsInChildren<Renderer>()){
					r.enabled=true;	
				}
				foreach (Collider r in t.gameObject.gameObject.GetComponentsInChildren<Collider>()){
					r.enabled=true;	
				}
			}
		}
		// Set last, so Update only sees the new state after the whole switch has been applied.
		eclipse = true;
	}
	
	/// <summary>
	/// Mirror of GoToNight. Artefact renderers drop to ghostTransparency instead of being disabled,
	/// and pillars become visible.
	/// </summary>
	public virtual void  GoToDay (){
		RenderSettings.ambientLight = ambientColorDay;
		stars.SetColor("_Emission",starColorDay);
		outerstars.SetColor("_Emission",starColorDay);
		if (starConstellation)
			starConstellation.SetColor("_Emission",starColorDay);
		if (planetConstellation)
			planetConstellation.SetColor("_Emission",starColorDay);
		puntatore.punta.enabled=false;

		foreach (Transform b in planetBuildings) {
			foreach (Renderer r in b.GetComponentsInChildren<Renderer>()) {
				if (r.material.name.StartsWith(artefactsMaterial.name)){
					float alpha = ghostTransparency;
					Color c = r.material.color;
					c.a = alpha;
					r.material.color = c;
				}
				else 
					r.enabled = false;	
			}
		}
		foreach (Transform b in moonBuildings) {
			foreach (Renderer r in b.GetComponentsInChildren<Renderer>()) {
				r.enabled=false;	
			}
		}
		
		foreach (Renderer p in pillars) {
			p.enabled = true;	
		}
		if (levelManager.sideA) {
			if (LevelManager.allPillarsActive()){
				// Beam palace styling depends on leaveBeacon.left. When left: full artefact alpha,
				// renderers on, ripples off. When not left: alpha 0.03 by default, non-artefact
				// renderers hidden, ripples running.
				planetBeamPalace.GetComponentInChildren<Ripples>().enabled = !leaveBeacon.left;
				moonBeamPalace.GetComponentInChildren<Ripples>().enabled = !leaveBeacon.left;
				foreach (Renderer r in planetBeamPalace.GetComponentsInChildren<Renderer>()) {
					if (r.material.name.StartsWith(artefactsMaterial.name)){
						float alpha = leaveBeacon.left ? artefactsMaterial.color.a : ghostTransparency;
						Color c = r.material.color;
						c.a = alpha;
						r.material.color = c;
					}
					else r.enabled = leaveBeacon.left;
				}
				foreach (Renderer r in moonBeamPalace.GetComponentsInChildren<Renderer>())
					r.enabled = leaveBeacon.left;
			}
			if (rocks.IsGravityOn()){
				foreach (Renderer r in planetLeaveMovePalace.GetComponentsInChildren<Renderer>()){ 
					if (r.material.name.StartsWith(artefactsMaterial.name)){
						// Same left/ghost choice as the beam palace, but here no ripples are
						// driven and no zero-alpha override applies.
						float alpha = leaveMove.left ? artefactsMaterial.color.a : ghostTransparency;
						Color c = r.material.color;
						c.a = alpha;
						r.material.color = c;
					}
					else 
						r.enabled = leaveMove.left;
				}
				foreach (Renderer r in moonLeaveMovePalace.GetComponentsInChildren<Renderer>())
					r.enabled = leaveMove.left;
			}
		}
		else {
			if (constellations)
				constellations.showPlanetConst = false;
			// Renderers are enabled before the alpha is set, so day planet palaces show even if
			// their artefact renderers were previously off.
			foreach(Transform t in dayPlanetPalaces){
				foreach (Renderer r in t.gameObject.GetComponentsInChildren<Renderer>()){
					r.enabled=true;
					if (r.material.name.StartsWith(artefactsMaterial.name)){
						float alpha = artefactsMaterial.color.a;
						Color c = r.material.color;
						c.a = alpha;
						r.material.color = c;
					}
				}
				foreach (Collider r in t.gameObject.GetComponentsInChildren<Collider>()){
					r.enabled=true;	
				}
			}
			foreach(Transform t in dayMoonPalaces){
				foreach (Renderer r in t.gameObject.GetComponentsInChildren<Renderer>()){
					r.enabled=true;	
				}
				foreach (Collider r in t.gameObject.GetComponentsInChildren<Collider>()){
					r.enabled=true;	
				}
			}
			
			foreach(Transform t in nightPlanetPalaces){
				foreach (Renderer r in t.gameObject.GetComponentsInChildren<Renderer>()){
					if (r.material.name.StartsWith(artefactsMaterial.name)){
						float alpha = ghostTransparency;
						Color c = r.material.color;
						c.a = alpha;
						r.material.color = c;
					}
					else r.enabled = false;
				}
				foreach (Collider r in t.gameObject.GetComponentsInChildren<Collider>()){
					r.enabled=false;	
				}
			}
			foreach(Transform t in nightMoonPalaces){
				foreach (Renderer r in t.gameObject.GetComponentsInChildren<Renderer>()){
					r.enabled=false;	
				}
				foreach (Collider r in t.gameObject.gameObject.GetComponentsInChildren<Collider>()){
					r.enabled=false;	
				}
			}
		}
		// The instructions coroutine is started on every switch to day, including the one from
		// Start. The exit coroutine runs only when beta is set and loadLevel is assigned, so the
		// argument it receives is always true.
		eclipse = false;
		StartCoroutine(Instructions.TypeText(0));
		if (beta && loadLevel != null)
			StartCoroutine(loadLevel.Exit(beta));
	}

	// Update is called once per frame
	public virtual void  Update (){
		// The same raycast as Start, repeated each frame; only its result and the eclipse flag
		// decide whether to switch.
		Vector3 playerdir = playerpos.position - transform.position;
		if (Physics.Raycast(transform.position , playerdir , 100 , 1 << moonlayer)) {
			if(!eclipse){
				GoToNight ();
			}
			// Lerp with 0.1 closes 10% of the remaining gap per frame, so 0.9^n of the colour
			// difference remains after n frames, about 35% after 10. The fade speed therefore
			// depends on frame rate.
			SKY.backgroundColor = Color.Lerp(SKY.backgroundColor, skyColorNight, 0.1f);
		}
		else {
			if(eclipse){
				GoToDay ();
			}
			SKY.backgroundColor = Color.Lerp(SKY.backgroundColor, skyColorDay, 0.1f);
			
			if (levelManager.sideA){
				if (LevelManager.allPillarsActive()){
					// Raises the saved SIDEA value to 4 but never lowers a larger stored value.
					if (PlayerPrefs.GetInt("SIDEA",0) < 4)
						PlayerPrefs.SetInt ("SIDEA", 4);
					if (!leaveBeacon.left)
						lensFlare.brightness = sunBrightness + Random.value/5f;
					// On the first qualifying frame this activates both GameObjects and repeats
					// GoToDay's beam styling. That covers pillars completed while already in
					// daylight.
					if (!pillarActive){
						planetBeamPalace.gameObject.SetActive(true);
						moonBeamPalace.gameObject.SetActive(true);
						planetBeamPalace.GetComponentInChildren<Ripples>().enabled = !leaveBeacon.left;
						moonBeamPalace.GetComponentInChildren<Ripples>().enabled = !leaveBeacon.left;
						foreach (Renderer r in planetBeamPalace.GetComponentsInChildren<Renderer>()) {
							if (r.material.name.StartsWith(artefactsMaterial.name)){
								float alpha = leaveBeacon.left ? artefactsMaterial.color.a : ghostTransparency;
								Color c = r.material.color;
								c.a = alpha;
								r.material.color = c;
							}
							else r.enabled =leaveBeacon.left;
						}
						foreach (Renderer r in moonBeamPalace.GetComponentsInChildren<Renderer>())
							r.enabled = leaveBeacon.left;
					}
					pillarActive = true;
				}
				// Same pattern for the leave-move palaces, latched by gravityOn. If both flicker
				// conditions hold, the second write overwrites the first within the frame.
				if (rocks.IsGravityOn()){
					if (!leaveMove.left)
						lensFlare.brightness = sunBrightness + Random.value/5f;
					if (!gravityOn){
						planetLeaveMovePalace.gameObject.SetActive(true);
						moonLeaveMovePalace.gameObject.SetActive(true);
						foreach (Renderer r in planetLeaveMovePalace.GetComponentsInChildren<Renderer>()) {
							if (r.material.name.StartsWith(artefactsMaterial.name)){
								float alpha = leaveMove.left ? artefactsMaterial.color.a : ghostTransparency;
								Color c = r.material.color;
								c.a = alpha;
								r.material.color = c;
							}
							else r.enabled =leaveMove.left;
						}
						foreach (Renderer r in moonLeaveMovePalace.GetComponentsInChildren<Renderer>())
							r.enabled = leaveMove.left;
					}
					gravityOn = true;
				}
			}
		}
	}
}
