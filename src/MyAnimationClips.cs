/*
 * Serializable pair of a clip and the wrap mode applied in Awake.
 */
using UnityEngine;

[System.Serializable()]
public class MyAnimationClips 
{
	public AnimationClip myClip;
	public clipWrapMode clipWrapMode;
}
