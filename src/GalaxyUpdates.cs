using System;
using System.Collections;
using Boo.Lang.Runtime;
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
      t = float.PositiveInfinity;
    }
    else
    {
      ((Renderer) ((Component) updateButton).gameObject.GetComponentInChildren(typeof (Renderer))).enabled = false;
    }
  }

  public virtual System.Collections.IEnumerator CoolOffButton()
  {
    t = 0;
    buttonCool = false;
    updateButton.selector.selectorActive = false;
    while (t < coolOffTimer)
    {
      t = (float) (t + Time.deltaTime);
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
    bool flag = true;
    if (!CheckOnline.offlineMode)
    {
      if (pushStarDebug && Application.isEditor)
      {
        string text = RuntimeServices.op_Addition(debugSeed, debugCoordinates);
        StartCoroutine_Auto(Push(text, debugName));
        pushStarDebug = false;
      }
      if (updateGalaxyDebug && Application.isEditor)
      {
        StartCoroutine_Auto(Load(debugSeed));
        updateGalaxyDebug = false;
      }
      if (!(updateButton.output <= 0) && finishedUpdatingGalaxy == flag && buttonCool)
      {
        StartCoroutine_Auto(UpdateGalaxyOnStart());
        StartCoroutine_Auto(CoolOffButton());
      }
    }
    seasonDiscoveredStars = ((Array) onlineGalaxyIDs).Length;
    debugSeasonDiscoveredStars = seasonDiscoveredStars;
  }

  public virtual System.Collections.IEnumerator Push(string StarID, string StarName)
  {
    pushReturn = string.Empty;
    string text = Md5.Md5Sum(RuntimeServices.op_Addition(StarID, secretKey));
    string text2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(PlayerPrefs.GetString("GlobalUrl"), PushStarUrl), "StarID="), StarID), "&StarName="), StarName.Replace(" ", "%20")), "&hash="), text);
    WWW hs_post = new WWW(text2);
    yield return (object) hs_post;
    if (!string.IsNullOrEmpty(hs_post.error))
    {
      pushReturn = "0";
      Debug.Log((object) RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("push returns: ", pushReturn), "There was an error pushing the star: "), hs_post.error));
    }
    else
    {
      pushReturn = hs_post.text;
      Debug.Log((object) RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Push result: ", pushReturn), "Star"), StarID));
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
    for (int i = 0; i < ((Array) onlineGalaxyIDs).Length; i++)
    {
      PlayerPrefs.SetString(onlineGalaxyIDs[i], onlineGalaxyNames[i]);
      for (int i2 = 0; i2 < ((Array) missionManager.starSystem).Length; i2++)
      {
        if (missionManager.starsIDs[i2] == onlineGalaxyIDs[i])
        {
          missionManager.starSystem[i2].name = PlayerPrefs.GetString(onlineGalaxyIDs[i]);
        }
      }
    }
    finishedUpdatingGalaxy = true;
  }

  public virtual void UpdateStarNamesOffline()
  {
    if (!CheckOnline.offlineMode)
    {
      Debug.Log((object) "Update Offline in Online mode!");
      for (int i = 0; i < ((Array) missionManager.starSystem).Length; i++)
      {
        string text = RuntimeServices.op_Addition(PlayerPrefs.GetString("GalaxySeed", "000022"), missionManager.starSystem[i].name.Substring(6, 9));
        if (PlayerPrefs.GetString(text) != string.Empty)
        {
          missionManager.starSystem[i].name = PlayerPrefs.GetString(text);
          seasonDiscoveredStars++;
        }
      }
    }
    else
    {
      Debug.Log((object) "Update Offline!");
      for (int i2 = 0; i2 < ((Array) missionManager.starSystem).Length; i2++)
      {
        string text2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition("offline", PlayerPrefs.GetString("GalaxySeed", "000022")), missionManager.starSystem[i2].name.Substring(6, 9));
        if (PlayerPrefs.GetString(text2) != string.Empty)
        {
          missionManager.starSystem[i2].name = PlayerPrefs.GetString(text2);
        }
      }
    }
  }
}
