/*
 * An artefact that lights up when the beacon trail hits its target and the eclipse state matches
 * its Visibility. Lighting up shows the optional sphere and enables the collider. It then fades
 * every child and moon palace colour alpha from the artefact material's alpha to zero over litTime
 * seconds. A new hit during a fade stops that fade and starts another.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrailTarget : MonoBehaviour {
	public AutoBeaconTrail autoBeaconTrail;
	public EclipseManager eclipseManager;
	public Material artefactsMaterial;
	public bool lit;
	public float litTime = 5.0f;
	public Transform moonPalace;
	public Visibility visibility;
	public SideBRechargeFuel sphere;
	public Collider thisCollider;

	private bool lightUp;
	private Component[] sphereRenderers;
	
	public virtual void Start () {
		// The artefact starts invisible, and the sphere's renderers stay hidden until it is first
		// lit.
		SetAlpha(0);
		thisCollider = (Collider)this.GetComponentInChildren(typeof(Collider));
		if (sphere){
			sphere.renderer.enabled = false;
			sphereRenderers = sphere.gameObject.GetComponentsInChildren(typeof(Renderer));
			foreach (Renderer r in sphereRenderers)
				r.enabled = false;
		}
	}
	
	public virtual void LateUpdate () {
		// Always and Underground light on any hit, Day only outside an eclipse, and Night only
		// during one.
		if (autoBeaconTrail.targetHit)		
			if (visibility == Visibility.Always || visibility == Visibility.Underground ||
				(visibility == Visibility.Day && !eclipseManager.isEclipseNow()) ||
				(visibility == Visibility.Night && eclipseManager.isEclipseNow()))
			StartCoroutine(LightUp());
		if (thisCollider)
			thisCollider.enabled = lit;
	}
	
	public virtual IEnumerator LightUp () {
		lightUp = true;
		// Holding lightUp true for one frame makes any older LightUp coroutine quit at its next
		// loop check, so only the newest fade continues.
		yield return null;
		lightUp = false;
		lit = true;
		if (sphere){
			sphere.renderer.enabled = true;
			foreach (Renderer r in sphereRenderers)
				r.enabled = true;
		}
		// The fade starts from the artefact material's alpha, not from each renderer's current
		// alpha.
		float startAlpha = artefactsMaterial.color.a;
		float targetAlpha = 0;
		float alpha = startAlpha;
		float lerpTime = 0;

		while(alpha - targetAlpha >  0.01f){
			if (lightUp)
				yield break;
			lerpTime += Time.deltaTime/litTime;
			// SmoothStep eases in and out; with litTime 5, after 2.5 seconds alpha is half its
			// start value.
			alpha = Mathf.SmoothStep(startAlpha, targetAlpha, lerpTime);
			SetAlpha(alpha);
			yield return null;
		}
		lit = false;
		// The sphere stays visible while it is still playing its close animation.
		if (sphere && !sphere.IsPlayingCloseAnimation()){			
			sphere.renderer.enabled = false;
			foreach (Renderer r in sphereRenderers)
				r.enabled = false;
		}
	}

	public virtual void SetAlpha (float alpha) {
		foreach (Renderer r in this.GetComponentsInChildren(typeof(Renderer))) {
			if (r.material.HasProperty("_Color")){
				Color c = r.material.color;
				c.a = alpha;
				r.material.color = c;
			}				
		}
		if (moonPalace)
			foreach (Renderer r in moonPalace.GetComponentsInChildren(typeof(Renderer))){
				if (r.material.HasProperty("_Color")){
					Color c = r.material.color;
					c.a = alpha;
					r.material.color = c;
				}
			}
	}
	
	public virtual void Main () {}
}
