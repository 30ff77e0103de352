using System;
using System.Collections;
using Boo.Lang.Runtime;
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
    string text = Md5.Md5Sum(RuntimeServices.op_Addition(StarID, secretKey));
    string text2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(PlayerPrefs.GetString("GlobalUrl"), PushSessionUrl), "StarID="), StarID), "&hash="), text);
    WWW hs_post = new WWW(text2);
    yield return (object) hs_post;
    if (!string.IsNullOrEmpty(hs_post.error))
    {
      print((object) RuntimeServices.op_Addition("There was an error pushing the star: ", hs_post.error));
    }
  }
}
