/*
 * Runs the ending scene on two instances: the main player, and a mirror copy spawned with its own
 * camera. When the static endingStart is set, the main instance builds the mirror under a pivot on
 * the planet, narrows its own camera to half the screen and turns the player upright. After that,
 * forward or backward input scrubs the "ending" clip on both instances, since both read the same
 * input, and pausing stores the clip time in pauseTime. The main instance adds FOV jitter and
 * audio volume as the clip advances. It sets endingScript.end when the two cameras meet, while
 * scrubbing back past the start undoes everything.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EndingAnimation : MonoBehaviour
{
	/// <summary>
	/// Static trigger shared by every instance; the main instance clears it after building the
	/// mirror, so the setup runs once per trigger.
	/// </summary>
	public static bool endingStart;
	public bool endingAnimation;
	public float animationSpeed = 0.8f;
	public AnimationClip myClip;
	public Animation myAnimation;
	public PlayerWalk playerWalk;
	public float pauseTime;
	public Camera camera1;

	private Camera camera2;
	public GameObject theMirrorPlayer;
	public Vector3 mPlayerPosition;
	public Vector3 mPlayerRotation;


	public float splitScreenDuration = 2f;
	public float walkThreshold = 0.001f;
	public Ending endingScript;

	public bool isMirrorPlayer;

	public BridgeEnding bridgeEnging;
	public bool screenSplit;
	public float baseFov;

	public AudioSource endingAudio;
	public AudioSource finalAudio;
	public AudioSource bgMusic;

	public Transform planetTransform;
	
	public Transform gun; 

	public GameObject myMirrorPlayer;
	public GameObject playerPivot;
	public AnimationClip toCenterClip;
	public AnimationClip toSideClip;
	public AnimationClip centerWalkClip;
	public AnimationClip sideWalkClip;
	
	public Renderer arrowMoon;
	
	private float alignDuration = 3;



	public virtual void Start ()
	{
		myAnimation.clip = myClip;
		myAnimation.AddClip(myClip, "ending");
		if(!isMirrorPlayer)baseFov = camera1.fieldOfView;
	}
	
	
	/// <summary>
	/// Turns off the walk script's own animation, cross-fades into a transition clip with the walk
	/// clip queued after it, and hands control back after 2 seconds; false moves the gun to centre,
	/// true to the side.
	/// </summary>
	public virtual IEnumerator GunAnimationOverride(bool freewalk)
	{ 
		if(!freewalk)
		{
			playerWalk.animate = false;
			playerWalk.anim1.CrossFade(toCenterClip.name, 1);
			playerWalk.anim1.CrossFadeQueued(centerWalkClip.name, 1, QueueMode.CompleteOthers);
			playerWalk.anim1.clip = centerWalkClip;
			yield return new WaitForSeconds(2f);
			playerWalk.animate = true;
		}
		else
		{
			playerWalk.animate = false;
			playerWalk.anim1.CrossFade(toSideClip.name, 1);
			playerWalk.anim1.CrossFadeQueued(sideWalkClip.name, 1, QueueMode.CompleteOthers);
			playerWalk.anim1.clip = sideWalkClip;
			yield return new WaitForSeconds(2f);
			playerWalk.animate = true;
		}
	} //end GunAnimationOverride()


	public virtual void Update ()
	{
		if(endingStart && theMirrorPlayer && !isMirrorPlayer)
		{
			playerWalk.xSpeed = 0;
			playerWalk.zSpeed = 0;
			StartCoroutine(GunAnimationOverride(false));
			// The mirror's EndingAnimation gets speed and baseFov copied here; its own Start runs
			// later and, as a mirror, leaves baseFov alone.
			myMirrorPlayer = Instantiate(theMirrorPlayer, mPlayerPosition, Quaternion.Euler(mPlayerRotation)) as GameObject;
			playerPivot = new GameObject();
			playerPivot.name = "MIRROR PLAYER PIVOT";
			playerPivot.transform.parent = planetTransform;
			playerPivot.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			playerPivot.transform.localEulerAngles = new Vector3(0, 0, 0);
			myMirrorPlayer.transform.parent = playerPivot.transform;
			camera2 = myMirrorPlayer.GetComponent(typeof(Camera)) as Camera;
			(camera2.GetComponent(typeof(EndingAnimation)) as EndingAnimation).animationSpeed = animationSpeed;
			(camera2.GetComponent(typeof(EndingAnimation)) as EndingAnimation).baseFov = baseFov;
			StartCoroutine(OpenSplitScreen());
			StartCoroutine(AlignPlanet());
			endingAnimation = true;
			endingStart = false;
			endingAudio.Play();
			finalAudio.Stop();
			arrowMoon.enabled = false;
		}

		if(!isMirrorPlayer && endingAnimation)
		{
			float elapsedTime = 0;
			// A playing clip reports its time; a stopped one reads 0, so the stored pauseTime is
			// used instead.
			if(myAnimation["ending"].time > 0) elapsedTime = myAnimation["ending"].time;
			else elapsedTime = pauseTime;
			float t = elapsedTime / myAnimation["ending"].length;
			// Noise grows with the square of progress: at t = 0.5 the FOV jitters within baseFov ±
			// 2.5, and at the end within ± 10.
			float fovNoise = t * t * 10;
			camera1.fieldOfView = Random.Range(baseFov - fovNoise, baseFov + fovNoise);
			camera2.fieldOfView = Random.Range(baseFov - fovNoise, baseFov + fovNoise);
			endingAudio.volume = t;
		}
				
		if(endingAnimation || isMirrorPlayer)
		{
			// Both instances play from pauseTime, so the two views keep in step as long as they
			// share speed and stored time.
			if(InputManager.GetMovementY() > walkThreshold)
			{
				if(!animation.isPlaying)
				{
					myAnimation["ending"].speed = animationSpeed;
					myAnimation["ending"].time = pauseTime;
					myAnimation.Play("ending");
				}
			}
			else if(InputManager.GetMovementY() < -walkThreshold)
			{
				if(!animation.isPlaying)
				{
					myAnimation["ending"].speed = -animationSpeed;
					myAnimation["ending"].time = pauseTime;
					myAnimation.Play("ending");
				}
				
				// A time below zero means the clip was played backward past its start; undoing
				// needs the split screen fully open first.
				if(myAnimation["ending"].time < 0 && screenSplit)
				{
					UndoEnding();
					myAnimation.Stop("ending");
					pauseTime = 0;
				}
			}
			else
			{
				if(animation.isPlaying)
				{
					// Clamping keeps pauseTime inside 0..clip length, so the next play starts from
					// a valid time.
					pauseTime = myAnimation["ending"].time;
					if(pauseTime <= 0) pauseTime = 0;
					if(pauseTime >= myAnimation["ending"].length) pauseTime = myAnimation["ending"].length;
				}
				myAnimation.Stop("ending");
			}
			// Closing within 1.5 units of the mirror camera ends the level, silences the ending
			// audio and music and plays the final sound at triple pitch.
			if(!isMirrorPlayer && endingAnimation && Vector3.Distance(transform.position, camera2.gameObject.transform.position) < 1.5f)
			{
				endingScript.end = true;
				finalAudio.pitch = 3;
				if(!finalAudio.isPlaying) finalAudio.Play();
				endingAudio.volume = 0;
				bgMusic.Stop();
			}
		}

	} // end Update()

	public virtual IEnumerator OpenSplitScreen()
	{
		// The mirror camera draws first at depth -2, and camera1 then covers only its own
		// left-side rectangle.
		camera2.depth = -2;
		float t = 0;
		while(t < splitScreenDuration)
		{
			t += Time.deltaTime;
			Rect rect = camera1.pixelRect;
			// Linear narrowing: with a duration of 2 and t = 1, the width is three quarters of the
			// screen.
			rect.width = Mathf.Lerp(Screen.width, Screen.width/2, t / splitScreenDuration);
			camera1.pixelRect = rect;
			yield return null;
		}
		Rect finalRect = camera1.pixelRect;
		finalRect.width = Screen.width/2;
		camera1.pixelRect = finalRect;
		screenSplit = true;
	
	} //end OpenSplitScreen()

	public virtual IEnumerator CloseSplitScreen()
	{
		float t = 0;
		StartCoroutine(GunAnimationOverride(true));
		while(t<splitScreenDuration)
		{
			t += Time.deltaTime;
			Rect rect = camera1.pixelRect;
			rect.width = Mathf.Lerp(Screen.width/2, Screen.width, t / splitScreenDuration);
			camera1.pixelRect = rect;
			yield return null;
		}
		Rect finalRect = camera1.pixelRect;
		finalRect.width = Screen.width;
		camera1.pixelRect = finalRect;
		// This removes the mirror object at the end of the close animation; UndoEnding also
		// schedules it after the same delay.
		if(camera2 != null) Destroy(camera2.gameObject);
		screenSplit = false;
		endingAudio.Stop();
		

	} // end CloseSplitScreen()

	public virtual IEnumerator AlignPlanet()
	{
		float t = 0;
		while(t<alignDuration)
		{
			t += Time.deltaTime;
			// The Slerp fraction rises to 1 over alignDuration, so the rotation reaches identity
			// by the end.
			playerWalk.transform.rotation = Quaternion.Slerp(playerWalk.transform.rotation, Quaternion.Euler(new Vector3(0,0,0)),  t/alignDuration);
			yield return null;
		}
	}

	public virtual void UndoEnding()
	{
		if(isMirrorPlayer)
		{
			// The delay matches splitScreenDuration, keeping the mirror view on screen while the
			// split closes.
			Destroy(gameObject, splitScreenDuration);
		}
		else
		{
			gun.parent = transform;
			Destroy(myMirrorPlayer, splitScreenDuration);
			Destroy(playerPivot, splitScreenDuration);
			if(playerWalk)
			{
				playerWalk.xSpeed = -80;
				playerWalk.zSpeed = -10;
			}
			StartCoroutine(CloseSplitScreen());
			StartCoroutine(bridgeEnging.UndoBridge());
			arrowMoon.enabled = true;
			endingAnimation = false;
		}

	} // end UndoEnding()

}
