/*
 * Tracks whether this object is the cursor's current selection and fades its renderers' colours
 * between an active and an inactive colour. Start caches both colours from the materials. Update
 * recomputes the selection flag each frame. LateUpdate starts one fade whenever selectorActive
 * changes, and the two lerped flags keep it from restarting every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Selector : MonoBehaviour {
	public bool isCurrentlySelected;
	public selectorTypes selectorType;
	public bool selectorActive;
	public Rendering rendering;
	public bool lerpedToActive;
	public bool lerpedToUnactive;

// Use this for initialization
	public void Start () {
		rendering.activeCol = rendering.activeMat.GetColor("_Color");
		rendering.unactiveCol = rendering.unactiveMat.GetColor("_Color");
	}

// Update is called once per frame
	public void Update () {
		if (selectorActive) {
			// The object counts as selected only when the cursor's selection is this same
			// component.
			if ((CursorManager.currentSelection == ((Selector)gameObject.GetComponent(typeof(Selector))))) {
				isCurrentlySelected = true;
			}
			else {
				isCurrentlySelected = false;
			}
		}
		else {
			isCurrentlySelected = false;
		}
	}

	public void LateUpdate () {
		if (selectorActive) {
			if (rendering.overrideColor && !(lerpedToActive)) {
				lerpedToActive = true;
				lerpedToUnactive = false;
				StartCoroutine (LerpMaterial(rendering.activeCol));
			}
		}
		else {
			if (rendering.overrideColor && !(lerpedToUnactive)) {
				lerpedToActive = false;
				lerpedToUnactive = true;
				StartCoroutine (LerpMaterial (rendering.unactiveCol));
			}
		}
	}

	public IEnumerator LerpMaterial (Color targetColor){
		float t = 0;
		while (t < 1){
			// Adding half the frame time means t reaches 1 after about two seconds. Each step
			// lerps from the current colour, so it approaches the target faster than linearly and
			// lands on it once t hits 1.
			t += Time.deltaTime/2;
			int r = 0;
			Renderer[] renderers = rendering.selectorRenderers;
			for (int count = renderers.Length; r < count; r++)  {
				for (int i = 0; i < rendering.materialIndex.Length; i++) {
					// Skips material indices that the renderer lacks.
					if (renderers[r].materials.Length > rendering.materialIndex[i]) {
						Color newColor = Color.Lerp (renderers[r].materials[rendering.materialIndex[i]].GetColor("_Color"), targetColor, t);
						renderers[r].materials[rendering.materialIndex[i]].SetColor("_Color", newColor);
					}
				}
			}
			yield return null;
		}
	}
}
