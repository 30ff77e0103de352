/*
 * A trigger switch: entering it swaps in the active material and plays a sound. Unless stayActive
 * is set, it reverts to the inactive material 2.5 seconds later; if the component's audio is still
 * playing at that point, it is stopped and audioBad plays.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Activator : MonoBehaviour {
	public Material activeMat;
	public Material unActiveMat;

	public bool activated;
	public bool stayActive;

	public AudioSource audio1;
	public AudioSource audioBad;
	public EclipseManager eclipseManager;

	private bool deactivating;
	private bool activating;

	public virtual void OnTriggerEnter () {
		// Re-entering while activated does nothing, so the 2.5 second timer is not restarted.
		if (activated == false)
			StartCoroutine(Activate());
	}
	
	public virtual IEnumerator Activate () {
		activating = true;
		activated = true;
		audio1.Play();
		((Renderer)GetComponentInChildren(typeof(Renderer))).material = activeMat;
		// playAudio starts the component's own AudioSource 0.3 seconds later unless it is already
		// playing.
		StartCoroutine(playAudio());
		
		if (stayActive == false) {
			yield return new WaitForSeconds(2.5f);
			if (activating)
				StartCoroutine(Deactivate(0.0f));
		}
	}
	
	/// <summary>
	/// The deactivating flag turns overlapping calls into no-ops until the first call finishes its
	/// wait.
	/// </summary>
	public virtual IEnumerator Deactivate (object waitTime) {
		if (deactivating == false) {
			activating = false;
			deactivating = true;
			yield return new WaitForSeconds((float)waitTime);
			if (stayActive == false)
				if (activated) {
					activated = false;
					if (audio.isPlaying) {
						audio.Stop();
						audioBad.Play();
					}
					((Renderer)GetComponentInChildren(typeof(Renderer))).material = unActiveMat;
				}
			deactivating = false;
		}
	}
	public virtual IEnumerator playAudio () {
		yield return new WaitForSeconds(.3f);
		if (!audio.isPlaying)
			audio.Play();
	}
	
	public virtual void Main () {
	}
}
