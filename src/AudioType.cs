/*
 * Sets an audio source's volume from player preferences and keeps it in step with them. Awake
 * scales the source's authored volume by a sound or music level, then mutes the source if the
 * matching on/off preference is not above zero. Update polls those on/off preferences and
 * reapplies the volume only when one of them has changed. A source flagged dontDestroy outlives
 * level loads until a level other than permanentInLevel is loaded, then it is destroyed after a
 * delay.
 */
using UnityEngine;

[System.Serializable]
public class AudioType : MonoBehaviour
{
	public AudioTypeEnum myAudioType;
	private float volume;
	
	public bool dontDestroy;
	public int permanentInLevel= 3;
	public float destroyAfterSeconds= 3;
	
	private int oldSounds;
	private int oldMusic;
	
	public virtual void  Awake (){
		// For example, an authored volume of 0.8 with soundLevel 0.5 gives 0.4.
		volume = audio.volume;
		
		if (myAudioType == AudioTypeEnum.sound) {
			volume *= PlayerPrefs.GetFloat("soundLevel", 1);
		}
		else if (myAudioType == AudioTypeEnum.music){
			volume *= PlayerPrefs.GetFloat("musicLevel", 1);
		}
		
		
		// The on/off preferences default to 0, so the source stays silent until the preference is
		// set above 0.
		if (myAudioType == AudioTypeEnum.sound && PlayerPrefs.GetInt("sounds", 0) <= 0 || myAudioType == AudioTypeEnum.music && PlayerPrefs.GetInt("musics", 0) <= 0) {
			audio.volume = 0;
		}
		else {
			audio.volume = volume;
		}
		
		
		
		if (dontDestroy){
			// Detached first because only a root object is kept across level loads.
			transform.parent = null;
			DontDestroyOnLoad(this);
		}
		
		
		oldSounds = PlayerPrefs.GetInt("sounds", 0);
		oldMusic = PlayerPrefs.GetInt("musics", 0);
	}
	
	
	public virtual void  Update (){
		// Cached values stop the volume being rewritten every frame.
		if (PlayerPrefs.GetInt("sounds", 0) != oldSounds || PlayerPrefs.GetInt("musics", 0) != oldMusic){
			if (myAudioType == AudioTypeEnum.sound && PlayerPrefs.GetInt("sounds", 0) <= 0 || myAudioType == AudioTypeEnum.music && PlayerPrefs.GetInt("musics", 0) <= 0) {
				audio.volume = 0;
			}
			else {
				audio.volume = volume;
			}
			oldSounds = PlayerPrefs.GetInt("sounds", 0);
			oldMusic = PlayerPrefs.GetInt("musics", 0);
		}
	
		
		if (dontDestroy){
			// Clearing dontDestroy makes the delayed destroy start only once.
			if (Application.loadedLevel != permanentInLevel) {
				dontDestroy = false;
				DestroyAudio();
			}
		}
	}
	
	public virtual void  DestroyAudio (){
		Destroy(gameObject, destroyAfterSeconds);
	}
	
	public virtual void  Main (){
	}
}
