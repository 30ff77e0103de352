/*
 * Spins an object about its local x axis while shrinking it uniformly from its starting x scale
 * toward targetScale over shrinkTime seconds. It ends with the scale set to zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class shrink : MonoBehaviour
{
	public float shrinkTime= 0.5f;
	
	public float scale;
	public float angle= 15;
	public float targetScale;
	
	
	public virtual void  Start (){
		scale = transform.localScale.x;
		StartCoroutine(Shrink());
	}
	
	public virtual IEnumerator  Shrink (){
		// shrinkTime is counted down during the run, so the original length is kept here.
		float maxShrinkTime = shrinkTime;	
		while (shrinkTime > 0){
			transform.Rotate(Vector3.right * Time.deltaTime * angle);
			// Elapsed fraction: with 0.5 seconds total and 0.25 left, it is 0.5, halfway.
			float newscale = Mathf.Lerp(scale, targetScale, (maxShrinkTime-shrinkTime)/maxShrinkTime);
			transform.localScale = new Vector3(newscale, newscale, newscale);
			shrinkTime -= Time.deltaTime;
			yield return null;
		}
		// Zero regardless of targetScale.
		transform.localScale = new Vector3(0,0,0);
		
	}
	
	public virtual void  Main (){
	}
}
