/*
 * Keeps the first instance alive across scene loads and destroys the GameObject of any later one.
 * The created flag is static, so the check also holds across scenes.
 */
using UnityEngine;

[System.Serializable]
public class StarsContainer : MonoBehaviour
{
	public static bool created = false;
	
	private static int _lastSeed;
	public static int lastSeed
	{
		get { return _lastSeed ;}
		set {_lastSeed = value ;}
	}
	
	
	private static GameObject[] _starSystem;
	public static GameObject[] starSystem
	{
		get { return _starSystem ;}
		set {_starSystem = value ;}
	}	
	
	private static GameObject[] _outerStars;
	public static GameObject[] outerStars
	{
		get { return _outerStars ;}
		set {_outerStars = value ;}
	}
	
	
	public virtual void Awake()
	{
		if(!created)
		{
			DontDestroyOnLoad(this);
			created = true;
		}
		else Destroy(gameObject);
	}
}
