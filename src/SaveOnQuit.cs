/*
 * Unpauses audio when the scene loads. On quit it saves a timestamp in navigation scenes, stores
 * stats and writes PlayerPrefs to disk.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SaveOnQuit : MonoBehaviour {
    public bool navigation;
    
	public void Awake () {
		AudioListener.pause = false;
	}
	
	public void OnApplicationQuit()
	{
		// Save date
		if (navigation)
			SaveCurrentDateSting();
		
		MMSteamStats.StoreStats();

        PlayerPrefs.Save();
		
    }
    
    static public string CurrentDateSting() {
        // ToBinary packs the time and its kind into one long; read it back with long.Parse and
        // DateTime.FromBinary.
        return DateTime.Now.ToBinary().ToString();
    }
    
    static public void SaveCurrentDateSting() {
        PlayerPrefs.SetString("LeftNavigationTime", CurrentDateSting());
    }

}
