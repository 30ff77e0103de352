/*
 * The first menu-back press shows hint text 9; a later press while the hint is up runs Exit, and
 * any movement clears the hint. Exit fades out, waits fadeSpeed seconds, stores stats and loads
 * the navigation scene.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class LoadLevel : MonoBehaviour {
	
	public FadeIn fade;
	
	[HideInInspector]
	public bool debugCompletion = false;
	
	public bool exitHint = false; 
	
	public void Update () {
		
		if(InputManager.IsMenuBack() && !exitHint) {
			
			StartCoroutine(Instructions.TypeText(9));
			exitHint = true;
		}
		else if(InputManager.IsMenuBack() && exitHint==true)		
			StartCoroutine( Exit(false ) );
		
		if(exitHint==true)
			if(InputManager.GetMovementX() != 0 || InputManager.GetMovementY() != 0) {
				
				exitHint=false;
				
				StartCoroutine(Instructions.TypeText(0));
				
			}	
		
	}

	public IEnumerator Exit(bool beta) {
		
		StartCoroutine(Instructions.TypeText(0));
		
		fade.fadeOut();
		yield return new WaitForSeconds(fade.fadeSpeed);
		
		// With debugCompletion, progress is forced by where the player came back from: side A sets
		// SIDEA to 7; side B sets SIDEB to 1 with fuel 200; neither sets both, with fuel 1000.
		if(debugCompletion) 
			if(PlanetData.backFromSideA)
				PlayerPrefs.SetInt("SIDEA", 7);
			else if (PlanetData.backFromSideB) {
				PlayerPrefs.SetInt("SIDEB", 1);
				PlanetData.sideBCompleted = true;
				PlanetData.fuelToRecharge = 200;
			}
			else {
				PlayerPrefs.SetInt("SIDEA", 7);
				PlayerPrefs.SetInt("SIDEB", 1);
				PlanetData.sideBCompleted = true;
				PlanetData.fuelToRecharge = 1000;
			}

		if (beta) 
			Debug.Log("beta code error");
		
		else {
			MMSteamStats.StoreStats();
			Application.LoadLevelAsync("NAVIGATION");
		}
		
	}
}
