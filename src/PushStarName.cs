/*
 * Sends a star ID with an MD5 of the ID plus secretKey to the push endpoint under the stored
 * "GlobalUrl" base; only errors are printed, and the reply is ignored.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PushStarName : MonoBehaviour
{
  private string secretKey;

  private string PushSessionUrl;

  public PushStarName()
  {
    secretKey = "YOUR_SECRET_KEY";
    PushSessionUrl = "push_star.php?";
  }

  public virtual System.Collections.IEnumerator Push(string StarID)
  {
    string hash = Md5.Md5Sum(StarID + secretKey);
    string url = PlayerPrefs.GetString("GlobalUrl") + PushSessionUrl + "StarID=" + StarID + "&hash=" + hash;
    WWW request = new WWW(url);
    yield return request;
    if (!string.IsNullOrEmpty(request.error))
    {
      print("There was an error pushing the star: " + request.error);
    }
  }
}
