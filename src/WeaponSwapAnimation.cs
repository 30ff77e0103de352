/*
 * Moves a weapon into a target's place when the player first enters the trigger. It then hides the
 * weapon and destroys it. The move runs as a coroutine over swapDuration seconds, blending
 * position, scale and rotation toward the target. After that, the weapon's renderers are disabled,
 * and the object is removed five seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaponSwapAnimation : MonoBehaviour
{
	
	public Transform animatedObject;
	public Transform targetObject;
	public int swapDuration= 2;
	public Collider playerCollider;
	
	
	private bool SwapInitiated = false;


	
	public virtual void  OnTriggerEnter ( Collider other  ){
		// SwapInitiated makes the swap run only once.
		if (!SwapInitiated) {
			if (other == playerCollider){
				SwapInitiated = true;
				StartCoroutine(AnimateSwap());
			}
		}
	}
	
	public virtual IEnumerator  AnimateSwap (){
		// Takes the target's parent so the object moves with it.
		animatedObject.parent = targetObject.parent;
		float t = 0;
		while (t < swapDuration){
			t+= Time.deltaTime;
			// Each frame blends from the current pose, not the start, so it closes in faster than
			// linearly. At t=1 with duration 2 it covers half the remaining gap, and at t>=2 it
			// snaps.
			animatedObject.position = Vector3.Lerp(animatedObject.position, targetObject.position, t / swapDuration);
			animatedObject.localScale = Vector3.Lerp(animatedObject.localScale, targetObject.localScale, t / swapDuration);
			animatedObject.rotation = Quaternion.Slerp(animatedObject.rotation, targetObject.rotation, t / swapDuration);
		
			yield return null;
		}
		// Hides the root's renderer if it has one, otherwise every child renderer.
		if (animatedObject.gameObject.renderer){
			animatedObject.gameObject.renderer.enabled = false;
		}
		else {
			foreach (Renderer r in animatedObject.GetComponentsInChildren(typeof(Renderer))){
				r.enabled = false;
			}
		}
		Destroy (animatedObject.gameObject, 5);
	}	
	
	public virtual void  Main (){
	}
}
