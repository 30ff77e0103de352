/*
 * Keeps local star names in step with a server-side list of named stars. Load fetches
 * comma-separated "id_name" entries for a seed and checks them into onlineGalaxyIDs and
 * onlineGalaxyNames. UpdatePlayerPrefs then stores each pair in PlayerPrefs and renames matching
 * MissionManager star systems, while Push sends a new star name. Requests go to the base URL
 * stored under "GlobalUrl" and carry an MD5 of their parameter plus secretKey. Outside offline
 * mode, the update button works only after a load has finished, and then cools off for
 * coolOffTimer seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GalaxyUpdates : MonoBehaviour
{
  private string secretKey;

  private string PushStarUrl;

  private string LoadGalaxyUrl;

  public string debugCoordinates;

  public string debugSeed;

  public string debugName;

  public string[] onlineGalaxyIDs;

  public string[] onlineGalaxyNames;

  public bool pushStarDebug;

  public bool updateGalaxyDebug;

  public bool playerPrefResetDebug;

  /// <summary>
  /// Starts false, so the update button stays dead until a Load completes; Load clears it while a
  /// request is pending.
  /// </summary>
  public bool finishedUpdatingGalaxy;

  public string stringValuesDebug;

  public string pushReturn;

  public MissionManager missionManager;

  public InputMachine updateButton;

  public float coolOffTimer;

  public float t;

  private bool buttonCool;

  [NonSerialized]
  public static float seasonDiscoveredStars;

  public float debugSeasonDiscoveredStars;

  public GalaxyUpdates()
  {
    secretKey = "YOUR_SECRET_KEY";
    PushStarUrl = "push_star.php?";
    LoadGalaxyUrl = "full_star.php?";
    debugCoordinates = "1234567890";
    debugSeed = "000022";
    debugName = "sumero";
    stringValuesDebug = string.Empty;
    pushReturn = "0";
    coolOffTimer = 15f;
    buttonCool = true;
  }

  public virtual void Awake()
  {
    if (playerPrefResetDebug && Application.isEditor)
    {
      PlayerPrefs.DeleteAll();
    }
  }

  public virtual void Start()
  {
    if (!CheckOnline.offlineMode)
    {
      StartCoroutine_Auto(UpdateGalaxyOnStart());
      // Seeds t past coolOffTimer; CoolOffButton resets it to 0 when it runs.
      t = float.PositiveInfinity;
    }
    else
    {
      ((Renderer) updateButton.gameObject.GetComponentInChildren(typeof (Renderer))).enabled = false;
    }
  }

  /// <summary>
  /// For coolOffTimer seconds, 15 by default, holds the button's startValueX at 1 and its selector
  /// inactive. It then resets startValueX and, one frame later, re-enables the button.
  /// </summary>
  public virtual System.Collections.IEnumerator CoolOffButton()
  {
    t = 0;
    buttonCool = false;
    updateButton.selector.selectorActive = false;
    while (t < coolOffTimer)
    {
      t += Time.deltaTime;
      updateButton.startValueX = 1;
      yield return null;
    }
    updateButton.startValueX = 0;
    yield return null;
    buttonCool = true;
    updateButton.selector.selectorActive = true;
  }

  public virtual System.Collections.IEnumerator UpdateGalaxyOnStart()
  {
    // Polls once per frame until CheckOnline reports a successful ping.
    while (!CheckOnline.areWeOnline)
    {
      yield return null;
    }
    if (!PlanetData.sideBCompleted)
    {
      EditableTextMesh.currentState = CurrentState.textLoad;
    }
  }

  public virtual void Update()
  {
    if (!CheckOnline.offlineMode)
    {
      if (pushStarDebug && Application.isEditor)
      {
        string starID = debugSeed + debugCoordinates;
        StartCoroutine_Auto(Push(starID, debugName));
        pushStarDebug = false;
      }
      if (updateGalaxyDebug && Application.isEditor)
      {
        StartCoroutine_Auto(Load(debugSeed));
        updateGalaxyDebug = false;
      }
      if (!(updateButton.output <= 0) && finishedUpdatingGalaxy && buttonCool)
      {
        StartCoroutine_Auto(UpdateGalaxyOnStart());
        StartCoroutine_Auto(CoolOffButton());
      }
    }
    // Recomputed every frame from the loaded ID count, so values added elsewhere last only until
    // the next Update.
    seasonDiscoveredStars = onlineGalaxyIDs.Length;
    debugSeasonDiscoveredStars = seasonDiscoveredStars;
  }

  public virtual System.Collections.IEnumerator Push(string StarID, string StarName)
  {
    // Empty while the request is pending, "0" on error, otherwise the server's reply text.
    pushReturn = string.Empty;
    string hash = Md5.Md5Sum(StarID + secretKey);
    // Spaces in the name are sent as %20.
    string url = PlayerPrefs.GetString("GlobalUrl") + PushStarUrl + "StarID=" + StarID + "&StarName=" + StarName.Replace(" ", "%20") + "&hash=" + hash;
    WWW request = new WWW(url);
    yield return request;
    if (!string.IsNullOrEmpty(request.error))
    {
      pushReturn = "0";
      Debug.Log("push returns: " + pushReturn + "There was an error pushing the star: " + request.error);
    }
    else
    {
      pushReturn = request.text;
      Debug.Log("Push result: " + pushReturn + "Star" + StarID);
    }
  }

  public virtual System.Collections.IEnumerator Load(string Seed)
  {
    finishedUpdatingGalaxy = false;
    string hash = Md5.Md5Sum(Seed + secretKey);
    string url = PlayerPrefs.GetString("GlobalUrl") + LoadGalaxyUrl + "Seed=" + Seed + "&hash=" + hash;
    WWW request = new WWW(url);
    yield return request;
    if (!string.IsNullOrEmpty(request.error))
    {
      Debug.Log("There was an error retrieving the galaxy: " + request.error);
      EditableTextMesh.currentState = CurrentState.textOff;
      finishedUpdatingGalaxy = true;
    }
    else if (request.text != string.Empty)
    {
      stringValuesDebug = request.text;
      string[] stars = request.text.Split(',');
      onlineGalaxyIDs = new string[stars.Length];
      onlineGalaxyNames = new string[stars.Length];
      for (int i = 0; i < stars.Length; i++)
      {
        string[] parts = stars[i].Split('_');
        onlineGalaxyIDs[i] = parts[0];
        onlineGalaxyNames[i] = parts[1];
        // Entries whose ID or name is not exactly 15 characters become fifteen zeros; for example
        // "abc_Vega" yields two zero strings.
        if (onlineGalaxyIDs[i].Length != 15 || onlineGalaxyNames[i].Length != 15)
        {
          onlineGalaxyIDs[i] = "000000000000000";
          onlineGalaxyNames[i] = "000000000000000";
        }
      }
      UpdatePlayerPrefs();
    }
    else
    {
      finishedUpdatingGalaxy = true;
    }
  }

  public virtual void UpdatePlayerPrefs()
  {
    // Assumes missionManager.starsIDs has an entry for each starSystem index.
    for (int i = 0; i < onlineGalaxyIDs.Length; i++)
    {
      PlayerPrefs.SetString(onlineGalaxyIDs[i], onlineGalaxyNames[i]);
      for (int j = 0; j < missionManager.starSystem.Length; j++)
      {
        if (missionManager.starsIDs[j] == onlineGalaxyIDs[i])
        {
          missionManager.starSystem[j].name = PlayerPrefs.GetString(onlineGalaxyIDs[i]);
        }
      }
    }
    finishedUpdatingGalaxy = true;
  }

  public virtual void UpdateStarNamesOffline()
  {
    if (!CheckOnline.offlineMode)
    {
      Debug.Log("Update Offline in Online mode!");
      for (int i = 0; i < missionManager.starSystem.Length; i++)
      {
        // The key is the stored galaxy seed (default "000022", six characters) plus nine
        // characters from index 6 of the object's name, 15 in all like the IDs from Load. Names
        // shorter than 15 characters make Substring throw.
        string starID = PlayerPrefs.GetString("GalaxySeed", "000022") + missionManager.starSystem[i].name.Substring(6, 9);
        if (PlayerPrefs.GetString(starID) != string.Empty)
        {
          missionManager.starSystem[i].name = PlayerPrefs.GetString(starID);
          // Counts each star renamed from a stored name.
          seasonDiscoveredStars++;
        }
      }
    }
    else
    {
      Debug.Log("Update Offline!");
      for (int i = 0; i < missionManager.starSystem.Length; i++)
      {
        // Offline mode reads keys with an "offline" prefix, separate from the server-synced names.
        string starID = "offline" + PlayerPrefs.GetString("GalaxySeed", "000022") + missionManager.starSystem[i].name.Substring(6, 9);
        if (PlayerPrefs.GetString(starID) != string.Empty)
        {
          missionManager.starSystem[i].name = PlayerPrefs.GetString(starID);
        }
      }
    }
  }
}
