/*
 * Pings one of the addresses in GetGlobalUrl.IPs to decide whether the game can reach its servers,
 * stores the answer in the static areWeOnline flag, and drives the online indicator's animation
 * from that flag. Update runs a timer that starts TestOnlineServer every frequency seconds, or at
 * once after a button press or a failed ping, then advances OnlineIndicator.animationStatus. All
 * of this is skipped when Awake finds no "GalaxyMaps" preference and sets the static offlineMode.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CheckOnline : MonoBehaviour
{
  public InputMachine CheckOnlineButton;

  public float t;

  public float frequency;

  [NonSerialized]
  public static bool areWeOnline;

  public bool areWeOnlineDebug;

  public bool checkingOnline;

  [NonSerialized]
  public static bool offlineMode;

  public OnlineIndicator onlineIndicator;

  /// <summary>
  /// Index into GetGlobalUrl.IPs of the next address to ping.
  /// </summary>
  private int IPToCheck;

  public CheckOnline() => frequency = 60f;

  public virtual void Awake()
  {
    if (PlayerPrefs.GetString("GalaxyMaps") == string.Empty)
    {
      int i = 0;
      Renderer[] gFX = onlineIndicator.GFX;
      int length;
      for (length = gFX.Length; i < length; i++)
      {
        gFX[i].enabled = false;
      }
      offlineMode = true;
    }
    else
    {
      offlineMode = false;
    }
  }

  public virtual void Start() => areWeOnline = false;

  public virtual void Update()
  {
    if (!offlineMode)
    {
      OnlineTestTimer();
      // A press latches checkingOnline so the forced test fires once; the latch clears when output
      // drops below 1.
      if (!(CheckOnlineButton.output <= 0) && !checkingOnline)
      {
        checkingOnline = true;
        t = float.PositiveInfinity;
      }
      if (!(CheckOnlineButton.output >= 1) && checkingOnline)
      {
        checkingOnline = false;
      }
      if (Application.isEditor)
      {
        areWeOnlineDebug = areWeOnline;
      }
      // State 3 plays clip 2, disables the button and waits in 4; going online moves 4 to 0, which
      // plays clip 0 and goes to 1. State 1 times clip 0 and goes to 2, which plays clip 1 once it
      // ends. Going offline from 0, 1 or 2 jumps to 3.
      int animationStatus = onlineIndicator.animationStatus;
      if (animationStatus == 0)
      {
        onlineIndicator.animationGFX.CrossFade(onlineIndicator.animationClips[0].name, 0.1f);
        if (SelectorsActivationManager.stage > 3)
        {
          CheckOnlineButton.selector.selectorActive = true;
        }
        onlineIndicator.animationStatus = 1;
      }
      else if (animationStatus == 1)
      {
        StartCoroutine_Auto(CheckAnimationFinish(onlineIndicator.animationClips[0]));
        onlineIndicator.animationStatus = 2;
      }
      else if (animationStatus == 2)
      {
        if (onlineIndicator.animationFinished)
        {
          onlineIndicator.animationGFX.CrossFade(onlineIndicator.animationClips[1].name, 0.1f);
        }
      }
      else if (animationStatus == 3)
      {
        onlineIndicator.animationGFX.CrossFade(onlineIndicator.animationClips[2].name, 0.1f);
        CheckOnlineButton.selector.selectorActive = false;
        onlineIndicator.animationStatus = 4;
      }
      if (areWeOnline && (onlineIndicator.animationStatus == 4))
      {
        onlineIndicator.animationStatus = 0;
      }
      if ((!areWeOnline && (onlineIndicator.animationStatus != 3)) && (onlineIndicator.animationStatus != 4))
      {
        onlineIndicator.animationStatus = 3;
      }
    }
  }

  public virtual System.Collections.IEnumerator CheckAnimationFinish(AnimationClip ac)
  {
    onlineIndicator.animationFinished = false;
    yield return new WaitForSeconds(ac.length);
    onlineIndicator.animationFinished = true;
  }

  public virtual void OnlineTestTimer()
  {
    // Setting t to infinity elsewhere makes this branch run on the next frame; otherwise a test
    // starts after just over frequency seconds, 60 by default.
    if (!(t <= frequency))
    {
      t = 0;
      StartCoroutine("TestOnlineServer");
    }
    else
    {
      t += Time.deltaTime;
    }
  }

  public virtual System.Collections.IEnumerator TestOnlineServer()
  {
    string ipToCheck = string.Empty;
    if (GetGlobalUrl.IPs != null)
    {
      ipToCheck = GetGlobalUrl.IPs[IPToCheck];
    }
    Ping testPing = new Ping(ipToCheck);
    float tPinging = 0;
    while (!testPing.isDone)
    {
      tPinging += Time.deltaTime;
      // After 3 seconds the test reports offline without moving to another address.
      if (!(tPinging <= 3f))
      {
        areWeOnline = false;
        yield break;
      }
      yield return null;
    }
    if (testPing.time == -1)
    {
      // A failure on address 0 moves to 1 and forces an immediate retest, and a failure on 1 does
      // the same with 2. A failure on 2 wraps to 0 and waits for the normal interval.
      if (IPToCheck > 1)
      {
        IPToCheck = 0;
      }
      else
      {
        IPToCheck++;
        t = float.PositiveInfinity;
      }
      areWeOnline = false;
    }
    else
    {
      areWeOnline = true;
    }
  }
}
