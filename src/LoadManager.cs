/*
 * Drives level-transition effects on a camera and a lens flare. CreateConsole snaps the field of
 * view wide and eases it back over FOVTime seconds. LoadLevelFade starts every loader animation,
 * holds for loadTime, fades the flare brightness from startB to endB over fadeTime, and then, when
 * loading is set, saves and starts an asynchronous level load. Both coroutines count a field down
 * in place and restore it at the end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadManager : MonoBehaviour {
	public LoaderAnimation[] loaderAnimations;
	public Camera playerCamera;
	private float FOVTime = 3f;
	private float loadFOV = 100f;
	public float fadeTime = 0.2f;
	public LensFlare fade;
	public AudioSource loadSound;
	
	public IEnumerator CreateConsole ()
	{
		float FOVTimeMax = FOVTime;
		float startingFOV = playerCamera.fieldOfView;
		playerCamera.fieldOfView = loadFOV;
		
		while (FOVTime > 0) {
			// The fraction of elapsed time picks the FOV: with 3 s and a starting FOV of 60, after
			// 1.5 s it is 100 + 0.5 × (60 − 100) = 80.
			playerCamera.fieldOfView = Mathf.Lerp (loadFOV, startingFOV, ((FOVTimeMax - FOVTime) / FOVTimeMax));
			FOVTime -= Time.deltaTime;
			Debug.Log(FOVTime);
			yield return null;
		}
		playerCamera.fieldOfView = startingFOV;
		// Restoring the field lets the next call run for the full duration again.
		FOVTime = FOVTimeMax;
	}

// Update is called once per frame
	public void Update () {	
	}

	/* *****************************************************
	Load Levels with Fade
	***************************************************** */

	public IEnumerator LoadLevelFade (string level, float startB, float endB, bool loading, float loadTime)
	{
		StartCoroutine(Instructions.TypeText(0));
		loadSound.Play();
		LoaderAnimation[] loaders = loaderAnimations;
		int loaderCount = loaders.Length;
		for (int i = 0; i < loaderCount; i++)
		{
			LoaderAnimation currentAni = loaders[i];
			StartCoroutine(currentAni.LaunchLoader());
		}
		
		fade.brightness = startB;
		yield return new WaitForSeconds(loadTime);
		float fadeTimeMax = fadeTime;
		// Audio is paused before the fade starts.
		AudioListener.pause = true;
		
		while(fadeTime > 0){
			fade.brightness = Mathf.Lerp (startB, endB, ((fadeTimeMax - fadeTime) / fadeTimeMax));
			fadeTime -= Time.deltaTime;
			yield return null;
		}
		// Restoring the field gives the next call the same fade length.
		fadeTime = fadeTimeMax;
		fade.brightness = endB;
		if (loading){
			SaveOnQuit.SaveCurrentDateSting();
			MMSteamStats.StoreStats();
			Application.LoadLevelAsync(level);
			loading = false;
		}
	}
}
