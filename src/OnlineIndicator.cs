/*
 * Indicator data that CheckOnline advances; it starts in state 3, the offline state.
 */
using System;
using UnityEngine;

[Serializable]
public class OnlineIndicator
{
  public Renderer[] GFX;

  public Animation animationGFX;

  public AnimationClip[] animationClips;

  public int animationStatus;

  public bool animationFinished;

  public OnlineIndicator() => animationStatus = 3;
}
