/*
 * Scatters rockNum rock prefabs over a planet's surface and animates the half facing the player
 * each frame. Start places each rock in a uniformly random direction, snaps it to the surface by
 * raycasting toward the centre, records its surface distance and strips its collider.
 * ActivateGravity and DeactivateGravity restart an eased 0–1 gravityPercent. LateUpdate uses it to
 * lift rocks that face otherPlanet off the surface, recomputing height, alpha, scale and animation
 * clip per rock.
 */
using UnityEngine;
using System;


[System.Serializable]
public class Rocks : MonoBehaviour {
	
	//Prefabs
	public GameObject[] rockPrefabArray;
	
	//Settings
	public int rockNum = 400;
	public int collisionLayer = 14;
	//Pointers
	public Transform otherPlanet;
	public Transform player;
	
	public float rockHeight = 10.0f;
	public float minScale = 0.005f;
	public float maxScale = 0.05f;
	public float maxOscillation = 0.03f;
	public float gravityMovementLenght = 2.0f;
	public float rockFloatingHorizon = 0.7f;
	
	public Collider planetCollider;
	
	public AnimationClip rockFloatingAnim;
	public AnimationClip rockIdleAnim;
	
	private Transform[] rockArray;
	private Animation[] rockAnim;
	private Renderer[] rockRenderer;
	private float[] rockDistanceArray;
	private bool gravityOn;
	private float gravityPercent = 1.0f;
	/// <summary>
	/// gravityTime starts at 1 with gravity off, so the first LateUpdate sets gravityPercent
	/// straight to 0.
	/// </summary>
	private float gravityTime = 1.0f;
	
	// Use this for initialization
	public virtual void  Start (){
		Transform thisTransform = transform;
		
		//Allocation
		rockArray = new Transform[rockNum];
		rockAnim = new Animation[rockNum];
		rockRenderer = new Renderer[rockNum];
		rockDistanceArray = new float[rockNum];
		
		int rockPrefabNum = rockPrefabArray.Length;
		
		//Create all rocks!
		float r2 = 30;
		for (int i=0;i<this.rockNum;i++) {
			Transform tmpRock = null;
			
			int id = UnityEngine.Random.Range(0, rockPrefabNum);
			
			float a1 = UnityEngine.Random.value;
			
			float a2 = UnityEngine.Random.value;

			float theta = 2 * Mathf.PI * a1;
			// theta uniform over 0..2π with phi = acos(2u−1) spreads directions evenly over the
			// sphere rather than clustering them at the poles.
			float phi = Mathf.Acos(2 * a2 - 1);
			Vector3 newRock = new Vector3(r2 * Mathf.Cos(theta) * Mathf.Sin(phi), r2 * Mathf.Sin(theta) * Mathf.Sin(phi), r2 * Mathf.Cos(phi));
			
			// Spawned at radius 30 from the planet centre; the raycast below then moves it onto
			// the surface.
			tmpRock = (Transform)UnityEngine.Object.Instantiate(rockPrefabArray[id].transform, thisTransform.position + newRock, Quaternion.identity);
			
			tmpRock.parent = thisTransform;
			
			tmpRock.up = tmpRock.transform.position - thisTransform.position;
			
			tmpRock.localScale = new Vector3(minScale,minScale,minScale);
						
			
			Animation anim = (Animation) tmpRock.GetComponentInChildren(typeof(Animation));
			
			anim.clip = rockIdleAnim;
			anim.Play();
			
			rockAnim[i] = anim;
			rockRenderer[i] = (Renderer) tmpRock.GetComponentInChildren(typeof(Renderer));
			
			//RayCast!!	
			RaycastHit hit = new RaycastHit(); 
       		Vector3 hitDown = thisTransform.position - tmpRock.transform.position;
			
			// Only colliders on collisionLayer are hit; on a miss the rock stays at radius 30 and
			// an error is logged.
			if (Physics.Raycast (tmpRock.transform.position, hitDown, out hit, Mathf.Infinity, 1 << collisionLayer)){	
				
				tmpRock.position = hit.point;
				tmpRock.up = hit.normal;
				
				//Random rotation around vector 'UP'
				tmpRock.Rotate(UnityEngine.Random.value*360 * Vector3.up);
				
			} else Debug.LogError("Error creating rocks!!! rock position " + tmpRock.transform.position + " down " + hitDown);
			
			
			rockArray[i] = tmpRock;
			// Surface distance is stored once; LateUpdate adds the lift to it, so rocks return to
			// this radius when gravityPercent is 0.
			rockDistanceArray[i] = (tmpRock.position - thisTransform.position).magnitude;
			
			Component rockCollider = tmpRock.gameObject.GetComponentInChildren(typeof(Collider));
			UnityEngine.Object.Destroy(rockCollider);
		}
		UnityEngine.Object.Destroy(planetCollider);
	}
	
	public virtual bool IsGravityOn() {
		return gravityOn;
	}

	public virtual void ActivateGravity() {
		gravityOn = true;
		// Resetting to 0 restarts the ease from its start, even if a previous transition was
		// midway.
		gravityTime = 0;
	}
	
	public virtual void DeactivateGravity() {
		gravityOn = false;
		gravityTime = 0;
	}
	
	// Update is called once per frame
	public virtual void  LateUpdate (){
		
		if (gravityOn) {
			if (gravityTime < 1) {
				// Ease-out over gravityMovementLenght seconds as (2−t)·t, e.g. t=0.5 gives 0.75.
				gravityTime += Time.deltaTime / gravityMovementLenght;
				gravityPercent = (2 - gravityTime) * gravityTime;
			} else {
				gravityPercent = 1;
			}
		} else {
			if (gravityTime < 1) {
				// Falling back takes half the time, as 1−t², e.g. t=0.5 gives 0.75.
				gravityTime += Time.deltaTime / gravityMovementLenght * 2;
				gravityPercent = 1 - gravityTime * gravityTime;
			} else {
				gravityPercent = 0;
			}
		}
		
		Transform thisTransform = transform;
		Vector3 planetToOtherPlanet = (otherPlanet.position - thisTransform.position).normalized;
		Vector3 planetToPlayer = (player.position - thisTransform.position).normalized;
		
		for (int i=0;i<this.rockNum;i++) {
			Transform tmpRock = rockArray[i];
			Vector3 planetToRock = (tmpRock.position - thisTransform.position).normalized;

			float angleToPlayer = Vector3.Dot (planetToRock,planetToPlayer);

			// Only rocks on the hemisphere facing the player are updated; the others keep their
			// last scale, position and alpha.
			if(angleToPlayer > 0.0f){
				// Scale runs from 0.7 to 1.0 of maxScale by index, e.g. rock 200 of 400 gets
				// 0.85·maxScale.
				float scale = maxScale;
				//Scale up with very small ajustment!
				scale *= 0.7f + 0.3f * ((float)i/rockNum);
			
				tmpRock.localScale = new Vector3(scale,scale,scale);
				
				Animation anim = rockAnim[i];
				
				float checkAngle = Vector3.Dot (planetToRock,planetToOtherPlanet);
				float zPositionFinal = 0;
				float alpha = 55.0f;
				
				//Rock floating
				if (checkAngle > rockFloatingHorizon && (gravityOn || gravityPercent > 0)) {
					// Height rises linearly from 0 at the horizon to rockHeight for rocks facing
					// otherPlanet head-on, e.g. checkAngle 0.85 with defaults gives 5. This branch
					// also runs while gravityPercent stays above 0 after gravity turns off, so
					// rocks sink gradually.
					zPositionFinal = rockHeight * (checkAngle - rockFloatingHorizon) / (1 - rockFloatingHorizon);
						
					// An index-based factor from 0.9 to 1.1 keeps neighbouring rocks from rising
					// to identical heights.
					zPositionFinal += -zPositionFinal/10.0f + ((float)(i)/rockNum) * (zPositionFinal/5.0f);
					// The bob amplitude grows as angleToPlayer shrinks toward the rim, and the i
					// phase offset keeps rocks from bobbing in step.
					zPositionFinal += (2-1.7f*angleToPlayer) * maxOscillation * Mathf.Sin(Time.time+i);
					
					if(anim.clip != rockFloatingAnim) {
						// Starts the floating clip at a random time so rocks don't animate in
						// lockstep.
						anim["rock floating"].time = UnityEngine.Random.value*rockFloatingAnim.length;
						anim.clip = rockFloatingAnim;
						anim.Play();
					}
					
				} else {
					// Grounded rocks show only within about 7° of the player's direction (cos
					// 0.992), with alpha fading from 55 at the centre to 0 at that edge.
					float treshold = 0.992f;
					
					if (angleToPlayer < treshold) alpha = 0;
					else alpha *= (angleToPlayer - treshold) / (1 - treshold);
					
					if (anim.clip == rockFloatingAnim) {
						anim.clip = rockIdleAnim;
						anim.Play();
					} else if (anim.clip != null) anim.Stop();
				}
				
				// Alpha is built on a 0–255 scale and then normalised, e.g. a floating rock at
				// half rockHeight gives (55+100)/255 ≈ 0.61.
				float floatingAlpha = (alpha + 200 * (zPositionFinal / rockHeight)) / 255.0f;
				
				float rockDistanceToPlanetCenter = rockDistanceArray[i];
				// Fully transparent rocks are disabled rather than drawn.
				if (floatingAlpha == 0) {
					rockRenderer[i].enabled = false;
				} else {
					rockRenderer[i].enabled = true;
					
					Color rockColor = rockRenderer[i].material.color;
					rockColor.a = floatingAlpha;
					rockRenderer[i].material.color = rockColor;
				}
				
				
				
				// Position is rebuilt from the stored surface distance each frame, so
				// gravityPercent scales the whole lift and 0 rests the rock on the surface.
				tmpRock.position = thisTransform.position + planetToRock*(rockDistanceToPlanetCenter + gravityPercent*zPositionFinal);
			}
		}
	}
}
