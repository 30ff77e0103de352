/*
 * Turns key presses into debug shortcuts for the scene objects wired up in the inspector. Update
 * polls the keyboard each frame, and every pressed key runs its own block, so several keys
 * released together all act in source order. Most blocks start an artifact's weapon swap and then
 * its activation coroutine, raise the saved "SIDEA" progress value and log the action. The "h" key
 * copies help text from the side B generator, and OnGUI draws it while help is on.
 */
using UnityEngine;

[System.Serializable]
public class Cheat : MonoBehaviour
{
	public LevelManager levelManager;
	public GameObject gun;	
	public KeyOfRotation rotationArtifact;
	public KeyOfBeacon localBeaconArtifact;
	public KeyOfBeacon beaconArtifact;
	public KeyOfMove moveArtifact;
	public HouseOfMove houseOfMove;
	
	public Transform pillars;
	
	public LeaveBeacon leaveBeacon;
	public LeaveMove leaveMove;
	public LeaveRotate leaveRotate;
	
	public Rocks rocks;
	public LoadLevel loadLevel;
	
	public SideBGenarator sideBGen;
	
	public bool helpActive = false;
	public string helpText = string.Empty; 
	
	public virtual void Update () 
	{	
		// Casting to int truncates 0.01 to 0, so every swapDuration set below becomes 0.
		var skipTime = 0.01f;
						
		if (Input.GetKeyUp("m"))
		{
			// Any positive volume goes to 0 and zero goes to 1, so a partial volume is not
			// restored after unmuting.
			var vol = AudioListener.volume;
            if (vol > 0)
                AudioListener.volume = 0;
            else
                AudioListener.volume = 1;
		}
		
		if (Input.GetKeyUp("1"))
		{
			rotationArtifact.weaponSwap.swapDuration = (int)skipTime;
			StartCoroutine(rotationArtifact.weaponSwap.AnimateSwap());
			StartCoroutine(rotationArtifact.ActivateRotation());			
			// Progress is only ever raised here, never lowered, so pressing a lower key after a
			// higher one keeps the higher stage; only the "." key sets it back.
			if (PlayerPrefs.GetInt("SIDEA", 0) < 1)
					PlayerPrefs.SetInt("SIDEA", 1);
			
			Debug.Log("CHEAT1: rotation active");
		}	
			
		if (Input.GetKeyUp("2"))
		{	
			// PlanetData.sideAReprisal picks which of the two beacon artifacts gets swapped in and
			// activated.
			if (PlanetData.sideAReprisal)
			{
				localBeaconArtifact.weaponSwap.swapDuration = (int)skipTime;
				StartCoroutine(localBeaconArtifact.weaponSwap.AnimateSwap());
	  			StartCoroutine(localBeaconArtifact.ActivateBeacon());
			}
			else
			{
				beaconArtifact.weaponSwap.swapDuration = (int)skipTime;
				StartCoroutine(beaconArtifact.weaponSwap.AnimateSwap());
				StartCoroutine(beaconArtifact.ActivateBeacon());
			}
			
			if (PlayerPrefs.GetInt("SIDEA", 0) < 2)
					PlayerPrefs.SetInt("SIDEA", 2);
			
			Debug.Log("CHEAT2: beacon active");
		}

		if (Input.GetKeyUp("3"))	
		{	
			if (PlayerPrefs.GetInt("SIDEA", 0) < 3)
					PlayerPrefs.SetInt("SIDEA", 3);
			
			houseOfMove.ActivateHouse();
			
			moveArtifact.weaponSwap.swapDuration = (int)skipTime;
			StartCoroutine(moveArtifact.weaponSwap.AnimateSwap());
			StartCoroutine(moveArtifact.ActivateMove());
			
			Debug.Log("CHEAT3: move active");
		}

		if (Input.GetKeyUp("4"))	
		{
			if (PlayerPrefs.GetInt("SIDEA", 0) < 4)
					PlayerPrefs.SetInt("SIDEA", 4);
					
			// GetComponentsInChildren also checks the pillars object itself, and the cast assumes
			// every result is a PillarActivation, which holds because the search is by that type.
			var p_components = pillars.GetComponentsInChildren(typeof(PillarActivation));
			for (var i = 0; i < p_components.Length; i++)
				(p_components[i] as PillarActivation).ActivatePillar();
				
			Debug.Log("CHEAT4: pillars active");
		}
		
		if (Input.GetKeyUp("5"))	
		{	
			leaveBeacon.weaponSwap.swapDuration = (int)skipTime;
			StartCoroutine(leaveBeacon.weaponSwap.AnimateSwap());
			StartCoroutine(leaveBeacon.RemoveBeacon(true));
			
			Debug.Log("CHEAT5: remove beacon - death ray active");
		}
		
		if (Input.GetKeyUp("6"))
		{
			if (PlayerPrefs.GetInt("SIDEA", 0) < 5)
					PlayerPrefs.SetInt("SIDEA", 5);
			
			// Acts as a toggle, and only the switch-on path also starts
			// leaveBeacon.SetAligned(false).
			if (rocks.IsGravityOn())
				rocks.DeactivateGravity();
			else
			{
				rocks.ActivateGravity();
				StartCoroutine(leaveBeacon.SetAligned(false));
			}
			
			Debug.Log("CHEAT6: gravity rocks active");
		}
		
		if (Input.GetKeyUp("7"))
		{
			StartCoroutine(leaveRotate.RemoveRotate());
			
			Debug.Log("CHEAT7: leave rotate");
		}
		
		if (Input.GetKeyUp("8"))
		{
			StartCoroutine(leaveMove.RemoveMove(true));
			
			Debug.Log("CHEAT8: leave move");
		}
		
		if (Input.GetKeyUp("9"))
		{
			if (PlayerPrefs.GetInt("SIDEA", 0) < 6)
					PlayerPrefs.SetInt("SIDEA", 6);
			
			EndingAnimation.endingStart = true;
			
			Debug.Log("CHEAT9: start Bridge Sequence");
		}
		
		if (Input.GetKeyUp("0"))
		{
			loadLevel.debugCompletion = true;
			
			Debug.Log("CHEAT0: level complete");
		}
		
		if (Input.GetKeyUp("f7"))
		{
			// Cycles the beacon type through 0, 1, 2: from 2 the increment gives 3, which is above
			// 2 and wraps to 0.
			var beaconTypeIndex = (int)(gun.GetComponent(typeof(ShootBeacon)) as ShootBeacon).beaconType;
			if (++beaconTypeIndex > 2)
				beaconTypeIndex = 0;
			var beaconType = (BeaconType)beaconTypeIndex;
			
			Debug.Log("CHEATf7: beaconType " + beaconType);
			
			(gun.GetComponent(typeof(ShootBeacon)) as ShootBeacon).SetBeaconType(beaconType);
		}
		
		if (Input.GetKeyUp("f8"))
		{
			// Only renderers whose material name contains "gun" flip visibility; the gun object is
			// then forced active whether or not those renderers are now shown.
			var r_components = gun.GetComponentsInChildren(typeof(Renderer));
			for (var i = 0; i < r_components.Length; i++)
				if ((r_components[i] as Renderer).material.name.Contains("gun"))
					(r_components[i] as Renderer).enabled = !(r_components[i] as Renderer).enabled;
				
            gun.SetActive(true);
			
			Debug.Log("CHEATf8: GUN");
		}
		
		if (Input.GetKeyUp("."))
  		{
     		// Progress goes back to 0 before the current scene is reloaded.
     		PlayerPrefs.SetInt("SIDEA", 0);
			Application.LoadLevel(Application.loadedLevel);
			
			Debug.Log("CHEATf9: SAVE RESET!!!!!!");
  		}
  		
  		if (Input.GetKeyUp("f10"))	
		{
			// The static message type is set before the additive async load, so it is already in
			// place when the MESSAGE scene loads.
			MessageLoadLevel.messageType = MessageEnum.endSideB;
			
			Application.LoadLevelAdditiveAsync("MESSAGE");
		}
		
		// An unassigned sideBGen converts to false and disables the key. The text is copied when
		// the key is pressed, so later changes to the generator's text only show after the next
		// toggle.
		if (Input.GetKeyUp("h") && sideBGen)
  		{
  			helpActive = !helpActive;
  			helpText = sideBGen.helpText;
  		}
	}
	
	public virtual void OnGUI () 
	{		
		if (helpActive)
   			GUILayout.Label(helpText);
	}
}
