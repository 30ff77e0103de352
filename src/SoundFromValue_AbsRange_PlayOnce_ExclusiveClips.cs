/*
 * Picks one of two clips for the AudioSource on the same object by comparing each external
 * InputMachine output with threshold, and plays it once per change of side. Only outputs above
 * minRangeExclusive and up to maxRangeInclusive count. The clip and loop flag are set only when
 * they differ. lastSidePlayed stores 1 for over, 2 for under and 0 for out of range, so a clip
 * restarts only on a side change or after the outputs leave the range.
 */
using System;
using UnityEngine;

[Serializable]
public class MySoundClips{
	public AudioClip myClip;
	public audioWrapMode audioWrapMode;
}

[Serializable][RequireComponent(typeof(AudioSource))]
public class SoundFromValue : MonoBehaviour {
	public InputMachine[] externalInputObject;
	public float minRangeExclusive = float.NegativeInfinity;
	public float threshold;
	public float maxRangeInclusive = float.PositiveInfinity;
	public bool playOnStart = true;
	public MySoundClips overThreshold;
	public MySoundClips underThreshold;
	
	private int lastSidePlayed;
	
	public virtual void Start () {
		audio.playOnAwake = false;	
	}
	
	public virtual void Update () {
		bool inRange = false;
		
		for (int index = 0; index < externalInputObject.Length; index++){
			if ((externalInputObject[index].output > minRangeExclusive) && (externalInputObject[index].output <= maxRangeInclusive)){
				inRange = true;
				if (externalInputObject[index].output > threshold){
					if (audio.clip != overThreshold.myClip)
						audio.clip = overThreshold.myClip;
					
					if ((overThreshold.audioWrapMode == audioWrapMode.once) && audio.loop)
						audio.loop = false;
					else if ((overThreshold.audioWrapMode == audioWrapMode.loop) && !audio.loop)
						audio.loop = true;
					
					if (lastSidePlayed != 1){
						lastSidePlayed = 1;
						// With playOnStart false, the first side change is silent and turns
						// playOnStart on, so later changes play.
						if (playOnStart)
							audio.Play();
						else
							playOnStart = true;
					}
				} else {
					if (audio.clip != underThreshold.myClip)
						audio.clip = underThreshold.myClip;
					
					if ((underThreshold.audioWrapMode == audioWrapMode.once) && audio.loop)
						audio.loop = false;
					else if ((underThreshold.audioWrapMode == audioWrapMode.loop) && !audio.loop)
						audio.loop = true;
					
					if (lastSidePlayed != 2){
						lastSidePlayed = 2;
						if (playOnStart)
							audio.Play();
						else
							playOnStart = true;
					}
				}
			}
		}
		if (!inRange)
			lastSidePlayed = 0;
	}
}
