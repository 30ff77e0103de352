using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GetGlobalUrl : MonoBehaviour
{
  public string GlobalUrlVolatile;

  private string NotificationUrl;

  public string notification;

  public string notificationLink;

  [NonSerialized]
  public static string[] IPs;

  /// <summary>
  /// "1" is the not-yet-loaded marker that LoadSeasons waits past.
  /// </summary>
  [NonSerialized]
  public static string availableSeasons = "1";

  private float t;

  public GetGlobalUrl()
  {
    GlobalUrlVolatile = string.Empty;
    NotificationUrl = "http://www.studio.example/NTF/MMEP/notification_1_1.php?";
    notification = "Loading announcement...";
    notificationLink = "http://news.studio.example";
  }

  public virtual void Awake()
  {
    IPs = new string[3];
    StartCoroutine_Auto(GetNotification());
  }

  public virtual System.Collections.IEnumerator GetNotification()
  {
    WWW request = new WWW(NotificationUrl);
    yield return request;
    if (!string.IsNullOrEmpty(request.error))
    {
      Debug.Log("There was an error getting the notification: " + request.error);
      notification = "Welcome to MirrorMoon";
      PlayerPrefs.SetString("GlobalUrl", "http://www.studio.example/mmphp/");
      GlobalUrlVolatile = PlayerPrefs.GetString("GlobalUrl");
      if (IPs == null)
      {
        IPs = new string[3];
      }
      IPs[0] = "203.0.113.1";
      IPs[1] = "203.0.113.2";
      IPs[2] = "203.0.113.3";
      // Resetting to "1" keeps LoadSeasons waiting until a later fetch succeeds.
      availableSeasons = "1";
    }
    else
    {
      Debug.Log("this is the text: " + request.text);
      string[] values = request.text.Split('\n');
      notification = values[0];
      notificationLink = values[1];
      PlayerPrefs.SetString("GlobalUrl", values[2]);
      GlobalUrlVolatile = PlayerPrefs.GetString("GlobalUrl");
      if (IPs == null)
      {
        IPs = new string[3];
      }
      IPs[0] = values[3];
      IPs[1] = values[4];
      IPs[2] = values[5];
      availableSeasons = values[6];
    }
  }

  public virtual void Update()
  {
    if (!CheckOnline.areWeOnline)
    {
      t += Time.deltaTime;
      if (!(t <= 15f))
      {
        t = 0;
        StartCoroutine_Auto(GetNotification());
      }
    }
  }
}
