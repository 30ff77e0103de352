/*
 * Controls a sphere that reacts when the player reaches it. A star counts as virgin when the
 * planet name contains "/", or in the editor when debugOpenSphere is set. A virgin star starts
 * open; otherwise the sphere starts closed, and a static clip loops in either case. Once the
 * player is close, looking toward it and has it on screen, a virgin sphere plays its close
 * animation and then an explosion. An old one explodes at once. Both paths fade the generator's
 * music and set ending.end.
 */
using UnityEngine;

[System.Serializable]
public class SideBRechargeFuel : MonoBehaviour
{
	public bool debugOpenSphere;
	public Transform sphere;
	public Ending ending;
	public Transform player;
	public Camera cam;
	public bool virginStar;

	public AnimationClip idleClose;
	public AnimationClip idleOpen;
	public AnimationClip animationClose;
	private bool startAnim;
	
	public AudioClip clipStaticSphere;
	public AudioClip clipSphereClose;
	public AudioClip sphereExplodeNew;
	public AudioClip sphereExplodeOld;

	public AudioSource myAudio;
	
	public SideBGenarator sideBGenerator;

	public virtual void  Start (){
		
		string planetNameString = PlanetData.planetName;
		
		if (planetNameString.Contains("/") || Application.isEditor && debugOpenSphere) virginStar = true;
		else virginStar = false;
		
		if (virginStar){ 
			animation.clip = idleOpen;
			animation.Play();
		}	
		else {
			animation.clip = idleClose;
			animation.Play();
		}
		
		//play num num music
		myAudio.clip = clipStaticSphere;
		myAudio.loop = true;
		myAudio.Play();
	}
	
	/// <summary>
	/// True while the close animation clip is running.
	/// </summary>
	public virtual bool  IsPlayingCloseAnimation (){
		if (animation.IsPlaying(animationClose.name))return true;
		return false;
	}
	

	public virtual void  Update (){

		
		// Proximity is checked only while this object is visible.
		if (renderer.enabled == true){
			Vector3 otherPos = sphere.transform.position;
			float dist = Vector3.Distance(otherPos,player.position);
			Vector3 vp = cam.WorldToViewportPoint(otherPos);
			float dot = Vector3.Dot(otherPos - player.transform.position, player.transform.forward);
			// The viewport test keeps the sphere on screen, a positive dot keeps it in front of
			// the player, and the distance must be under 0.4.
			if (vp.x > 0 && vp.x < 1 && vp.y > 0 && vp.y < 1 && dot > 0 && dist < 0.4f) { 	
				
				// Stops looping so the static clip ends on its own.
				myAudio.loop = false;
		
				//close if virgin
				if (virginStar){
					// startAnim makes the fade, close animation and close sound start once.
					if (!startAnim){
						StartCoroutine(sideBGenerator.FadeOutMusic());
						animation.clip = animationClose;
						animation.Play();
						//play mow mow music	
						
						if (myAudio.clip != clipSphereClose){
							myAudio.clip = clipSphereClose;
							myAudio.Play();
						}
						
						startAnim = true;
					}
					else {
						// The explosion and ending wait until the close animation has finished.
						if (!animation.IsPlaying(animationClose.name)){
							// Comparing clips stops Play restarting the sound every frame.
							if (myAudio.clip != sphereExplodeNew){
								
								myAudio.clip = sphereExplodeNew;	
								myAudio.Play();
							}
							ending.end = true;
						}
					}
				}//explode if old one 
				else {
					StartCoroutine(sideBGenerator.FadeOutMusic());
					//play boom music
					
					if (myAudio.clip != sphereExplodeOld){
						myAudio.clip = sphereExplodeOld;
						myAudio.Play();
					}
					ending.end = true;
				}
				
			
			}
		}
		// After the close animation finishes, the sphere settles into its closed idle loop.
		if (animation.clip == animationClose && !animation.IsPlaying(animationClose.name) && animation.clip != idleClose){ 
			animation.clip = idleClose;
			animation.Play();
		}
	}
	
	public virtual void  Main (){
	}
}
