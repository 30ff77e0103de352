/*
 * Decides at start whether a selector is usable. It is switched off, then switched on only when
 * the named PlayerPrefs key exists and its stored value equals the match value. The value is
 * compared as an integer for the Integer type and as a string for any other type. An empty name or
 * a missing key logs an error and leaves it off.
 */
using UnityEngine;

public class AddNewSelector : MonoBehaviour
{
	public string playerPrefName = string.Empty;
	public playerPrefType playerPrefType;
	public string playerPrefMatchToActivateString = string.Empty;
	public int    playerPrefMatchToActivateInt;
	
	public Selector selector;

	// Use this for initialization
	public virtual void Start ()
	{
        selector.selectorActive = false;

		if(playerPrefName != string.Empty)
		{
			if(!PlayerPrefs.HasKey(playerPrefName))
            {
				Debug.LogError("PlayerPref not found for " + gameObject.name);
            }
			else 
			{
				if(playerPrefType == playerPrefType.Integer)
				{
					if(PlayerPrefs.GetInt(playerPrefName) == playerPrefMatchToActivateInt)
                    {
						selector.selectorActive = true;
                    }
				}
				else 
				{
					if(PlayerPrefs.GetString(playerPrefName) == playerPrefMatchToActivateString)
                    {
						selector.selectorActive = true;					
                    }
				}
			}
		}
		else
        {
			Debug.LogError("PlayerPref name not specified for " + gameObject.name);
        }
	}
}
