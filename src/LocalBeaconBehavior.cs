/*
 * Draws a three-point beam pointing outward from the parent, with length and width driven by
 * curves over its age, and fades c2's alpha each frame until the object destroys itself. If a gun
 * is set, a projectile line from the gun shows for 0.1 seconds, and a clip, if set, plays at a
 * slightly random pitch.
 */
using UnityEngine;

[System.Serializable]
public class LocalBeaconBehavior : MonoBehaviour {

	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int beaconLenght = 10;
	
	[HideInInspector]
	public float decaySpeed=0.1f;
	
	public int maxAlpha = 170;
	
	private LineRenderer lineRenderer;
	private Material lineMaterial;
	
	public AudioClip shootLocalAudio;
	public float volume=1f;
	
	public bool onMoon = false;
	private float creationTime;
	
	public AnimationCurve lenghtAnimation = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	
	public AnimationCurve widthAnimation = new AnimationCurve(new Keyframe(0,0.2f), new Keyframe(1,1));
	
	public AnimationCurve projectileAnimation = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public int projectileSegments = 5;
	
	public LineRenderer projRenderer;
	public Transform gun;
		
	public void Start() {
		
		lineRenderer = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));
		lineRenderer.material = lineMaterial = new Material(Shader.Find("Particles/Additive"));
		
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetVertexCount(3);
		
		creationTime = Time.time;
		
		if (onMoon) {
			c1.a = 1;
			c2.a = 1;
		}
		
		if(gun) {			
			GameObject projObj = new GameObject("local_projectile");
			projObj.transform.parent = transform;
			
			projRenderer = (LineRenderer)projObj.AddComponent(typeof(LineRenderer));
			
			projRenderer.material = 
				new Material(Shader.Find("Particles/Additive"));
			
			projRenderer.SetVertexCount(projectileSegments);
			projRenderer.SetWidth(0.005f, 0.01f);
			projRenderer.SetColors(c1, c2);
			// The projectile object and its material are destroyed after 0.1 seconds; projRenderer
			// then tests false, which ends its updates.
			Destroy(projObj,0.1f);
			Destroy(projRenderer.sharedMaterial,0.1f);
			
		}
		
		
		if(shootLocalAudio!=null) {
			AudioSource shootAudio = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
			shootAudio.clip = shootLocalAudio;
			shootAudio.pitch = Random.Range(1f,1.1f);
			shootAudio.volume = volume;
			shootAudio.Play();
		}
	}
	
	// The line's material is made in Start, so it goes with the beacon.
	public void OnDestroy() {
		Destroy(lineMaterial);
	}
	
	public virtual void SetColors(Color color1, Color color2) {
		c1 = color1;
		c1.a = 0;
		
		c2 = color2;
		c2.a = 1;
		
		if (lineRenderer)
			lineRenderer.SetColors(c1, c2);
		if (projRenderer)
			projRenderer.SetColors(c1, c2);
	}
	
	public virtual void Decay () {
		// c2.a moves a fraction decaySpeed*deltaTime toward 0: at 0.1 and 60 fps that is about
		// 0.17 percent per frame, so from 1 it drops below 0.003 after about 58 seconds.
		c2.a = Mathf.Lerp(c2.a, 0, decaySpeed* Time.deltaTime);	
		
		if(!onMoon)
			lineRenderer.SetColors(c1, c2);
		
		if (c2.a<0.003f)
			Destroy(gameObject);
	}
	
	public virtual void SetPosition() {
		
		// With the default curve the length grows from 0 to beaconLenght over the first second.
		float counter = beaconLenght*lenghtAnimation.Evaluate(Time.time - creationTime);
		
		Vector3 beaconPosition1 = transform.position; //air
		// Needs a parent; the beam runs along the normalized direction from the parent to this
		// object.
		Vector3 beaconPosition1b = beaconPosition1 - transform.parent.position; //ground
		
		beaconPosition1b.Normalize();
		
		float width = widthAnimation.Evaluate(Time.time - creationTime);
		lineRenderer.SetWidth(0.1f, width);
		
		Vector3 center = beaconPosition1 + beaconPosition1b*beaconLenght*0.5f;
		
		lineRenderer.SetPosition(0, center - beaconPosition1b*counter*0.5f);
		lineRenderer.SetPosition(1, center);
		lineRenderer.SetPosition(2, center + beaconPosition1b*counter*0.5f);
		
		if(projRenderer) {
			Vector3 start = gun.position;
			Vector3 end = beaconPosition1 + beaconPosition1b*beaconLenght*0.5f;
			
			Vector3 direction = (end - start);
			// The points run evenly from the gun toward the beam center, i/projectileSegments
			// apart, so with 5 segments they sit at 0, 0.2, 0.4, 0.6 and 0.8 of the way.
			for(float i = 0; i< projectileSegments; i += 1) {
				float percent = i/projectileSegments;
				projRenderer.SetPosition((int)i, start + (direction*percent));
			}
			
		}
		
	}
	
	
	public virtual void LateUpdate() {
		SetPosition();
		
		Decay();
		
		
		// A "sounds" preference of 0 or less mutes the clip.
		if(audio)
			if(PlayerPrefs.GetInt("sounds", 0) <= 0)
				audio.volume = 0;
			else
				audio.volume = volume ;
				
	}
}
