/*
 * Ends a level once end is set: input axes are cleared, the lens flare brightens to full, and
 * after the flare plus an extra delay progress is saved and the next scene loads. Side A records
 * completion, may unlock an achievement and shows an end message; side B marks completion and
 * passes leftover fuel to navigation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Ending : MonoBehaviour
{
	public bool end;
	public LensFlare lens;
	public FuelPalaceScript fuelPalace;
	
	public ShootBeacon shootBeacon; //to unlock achievements
	
	 [SerializeField]
    private bool levelLoaded = false;
	
	public bool sideA;
	
	public float flareDuration = 1.5f;
	private float extraDuration = 1.5f;
	
	public bool startedFromScratch;

	public virtual void Start () 
	{
		int sideAProgress = PlayerPrefs.GetInt("SIDEA", 0);
		// A stored 7 is what Reload writes after side A, so a replay after finishing also counts
		// as a fresh run.
		if(sideAProgress==0 || sideAProgress > 6) startedFromScratch = true;
	}

	public virtual void Update ()
	{
		if(end)
		{
			Input.ResetInputAxes();
			StartCoroutine(FlareEnding());
			if(!levelLoaded)
			{
				levelLoaded = true;
				StartCoroutine(Reload());
			}
		}
	}

	public virtual IEnumerator Reload () 
	{
		StartCoroutine(Instructions.TypeText(0));
		// With the defaults this waits 1.5 + 1.5 = 3 seconds, so the flare is finished before the
		// scene changes.
		yield return new WaitForSeconds(flareDuration);		
		yield return new WaitForSeconds(extraDuration);
		
		if(sideA)
		{
			if(!PlanetData.sideAReprisal)
			{
				PlayerPrefs.SetInt("SIDEA", 7);		
				
				if(startedFromScratch && shootBeacon && shootBeacon.beaconShot<=1) MMSteamStats.UnlockAchievement(MMSteamStats.AchievementId.ACH_STARTGAME_SAVEKITTEN); //kitten for Side A


				MMSteamStats.StoreStats();
				
				MessageLoadLevel.messageType = MessageEnum.endSideA;
				Application.LoadLevelAsync("MESSAGE");
			}
			else
			{
				Application.LoadLevelAdditiveAsync("NAVIGATION");
				Debug.LogError("Ending script in SIDEA reprisal !!!");
			}
		}
		else
		{
			PlayerPrefs.SetInt("SIDEB", 1);		
			MMSteamStats.StoreStats();
			PlanetData.sideBCompleted = true;
		
			PlanetData.fuelToRecharge = fuelPalace.getFuelToRecharge();
			Application.LoadLevelAsync("NAVIGATION");
		}
		

	} // end Reload()

	public virtual IEnumerator FlareEnding () 
	{
		float t = 0;
		while(t< flareDuration)
		{
        	t += Time.deltaTime;
			// The fraction t / flareDuration grows every frame, so brightness closes in on 15 and
			// reaches it when the fraction hits 1.
			lens.brightness = Mathf.Lerp(lens.brightness, 15, t / flareDuration);
			yield return null;
		}
		lens.brightness = 15;

	} // end FlareEnding()

}
