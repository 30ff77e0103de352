/*
 * Plays one of two clips as an input value crosses a threshold. Values above it cross-fade to
 * overThreshold and values at or below it cross-fade to underThreshold, but only when the side
 * changes. Values outside (minRangeExclusive, maxRangeInclusive] are ignored. Awake first copies
 * each clip's chosen wrap mode onto the clip.
 */
using UnityEngine;

public class AnimationFromValue : MonoBehaviour
{
	public InputMachine externalInputObject;
	public float minRangeExclusive = Mathf.NegativeInfinity;
	public float threshold;
	public float maxRangeInclusive = Mathf.Infinity;
	public float blendingTime;
	public bool playOnStart = true;
	public MyAnimationClips overThreshold;
	public MyAnimationClips underThreshold;
	
	private int lastSidePlayed = 0;
		
	// Use this for initialization
	public virtual void Awake ()
	{
		
		// Maps the custom enum to Unity's WrapMode; any other enum value leaves the clip's wrap
		// mode unchanged.
		if(overThreshold.clipWrapMode == clipWrapMode.clamp)
			overThreshold.myClip.wrapMode = WrapMode.ClampForever;
		else if(overThreshold.clipWrapMode == clipWrapMode.pingPong)
			overThreshold.myClip.wrapMode = WrapMode.PingPong;
		else if(overThreshold.clipWrapMode == clipWrapMode.loop)
			overThreshold.myClip.wrapMode = WrapMode.Loop;
		
		if(underThreshold.clipWrapMode == clipWrapMode.clamp)
			underThreshold.myClip.wrapMode = WrapMode.ClampForever;
		else if(underThreshold.clipWrapMode == clipWrapMode.pingPong)
			underThreshold.myClip.wrapMode = WrapMode.PingPong;
		else if(underThreshold.clipWrapMode == clipWrapMode.loop)
			underThreshold.myClip.wrapMode = WrapMode.Loop;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// For example, with threshold 0.5, an output going from 0.2 to 0.7 first fades to the
		// under clip, then to the over clip.
		if(externalInputObject.output > minRangeExclusive && externalInputObject.output <= maxRangeInclusive)
		{
			if(externalInputObject.output > threshold)
			{			
				// lastSidePlayed is 1 for over and 2 for under, so each cross-fade
				// fires only once per crossing.
				if(lastSidePlayed != 1)
				{
					lastSidePlayed = 1;
					
					// With playOnStart false, the first side reached is recorded without playing;
					// later crossings play normally.
					if(playOnStart == true)
						animation.CrossFade(overThreshold.myClip.name, blendingTime);
					else
						playOnStart = true;
				}
			}
			else if(externalInputObject.output <= threshold)
			{
				if(lastSidePlayed != 2)
				{
					lastSidePlayed = 2;
					
					if(playOnStart == true)
						animation.CrossFade(underThreshold.myClip.name, blendingTime);
					else
						playOnStart = true;
				}
			}
		}
	}
}
