/*
 * Runs once, on the first trigger entry: it detaches animatedObject, eases it onto targetObject's
 * position, scale and rotation over swapDuration seconds, then hides it and destroys it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LeaveWeaponSwapAnimation : MonoBehaviour {

	public Transform animatedObject;
	public Transform targetObject;
	public int swapDuration = 2;
	
	private bool SwapInitiated;
	
	public void OnTriggerEnter(){
		if(!SwapInitiated) {
			SwapInitiated = true;
			StartCoroutine (AnimateSwap());
		}
	}
	
	public IEnumerator AnimateSwap () {
		
		animatedObject.parent = null;
		float time = 0;
		
		while (time < swapDuration) {
			
			time += Time.deltaTime;
			// Each step lerps from the current value, so the motion eases in; once time reaches
			// swapDuration the fraction is at least 1 and the target is matched exactly.
			animatedObject.position = Vector3.Lerp(animatedObject.position, targetObject.position, time/swapDuration);
			animatedObject.localScale = Vector3.Lerp(animatedObject.localScale, targetObject.lossyScale, time/swapDuration);
			animatedObject.rotation = Quaternion.Slerp(animatedObject.rotation, targetObject.rotation, time/swapDuration);

			yield return null;
		}
		
		
		if (animatedObject.gameObject.renderer)
			animatedObject.gameObject.renderer.enabled = false;
		else
			foreach(Renderer r in animatedObject.GetComponentsInChildren(typeof(Renderer)))
			r.enabled = false;
		
		Destroy(animatedObject.gameObject,5);
		
	}
}
