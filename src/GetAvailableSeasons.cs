/*
 * Downloads the season list and completion figures once GetGlobalUrl supplies a season value other
 * than "1". LoadSeasons stores each "season_seed" pair as a "Season<n>" preference through
 * SetPlayerPrefsSeasons and publishes the split replies as static arrays. SetCurrentSeason later
 * finds the season number for a stored galaxy seed by searching those preferences.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GetAvailableSeasons : MonoBehaviour
{
  private string GetSeasonsUrl;

  private string GetCompletionUrl;

  private string secretKey;

  public string stringValuesDebug;

  public string[] seasonsSeedsDebug;

  public string[] seasonCompletionDebug;

  [NonSerialized]
  public static string[] seasonsSeeds;

  [NonSerialized]
  public static string[] seasonCompletion;

  public bool finishedUpdatingSeasons;

  public TitleScreen titleScreen;

  public GetAvailableSeasons()
  {
    GetSeasonsUrl = "seasons.php?";
    GetCompletionUrl = "completion.php";
    secretKey = "YOUR_SECRET_KEY";
    stringValuesDebug = string.Empty;
    finishedUpdatingSeasons = true;
  }

  public virtual System.Collections.IEnumerator LoadSeasons()
  {
    Debug.Log("LoadSeasons");
    // Ensures season 1 maps to the default seed even if the request fails.
    PlayerPrefs.SetString("Season1", "000022");
    // Waits indefinitely while GetGlobalUrl holds "1", both its initial value and its fallback
    // after a failed fetch.
    while (GetGlobalUrl.availableSeasons == "1")
    {
      yield return null;
    }
    // Only SetPlayerPrefsSeasons sets this back to true, so an error or empty reply leaves it
    // false.
    finishedUpdatingSeasons = false;
    string hash = Md5.Md5Sum(GetGlobalUrl.availableSeasons + secretKey);
    string url = PlayerPrefs.GetString("GlobalUrl") + GetSeasonsUrl + "Seasons=" + GetGlobalUrl.availableSeasons + "&hash=" + hash;
    WWW request = new WWW(url);
    yield return request;
    if (!string.IsNullOrEmpty(request.error))
    {
      Debug.Log("There was an error retrieving the available Seasons: " + request.error);
    }
    else if (request.text != string.Empty)
    {
      stringValuesDebug = request.text;
      seasonsSeeds = request.text.Split(',');
      seasonsSeedsDebug = seasonsSeeds;
      SetPlayerPrefsSeasons();
    }
    else
    {
      Debug.Log("No seasons available!:(");
    }
    // The completion request carries no hash and runs whatever the seasons result was.
    url = PlayerPrefs.GetString("GlobalUrl") + GetCompletionUrl;
    request = new WWW(url);
    yield return request;
    if (!string.IsNullOrEmpty(request.error))
    {
      Debug.Log("There was an error retrieving the Seasons' completion % " + request.error);
    }
    else if (request.text != string.Empty)
    {
      stringValuesDebug = request.text;
      seasonCompletion = request.text.Split(',');
      seasonCompletionDebug = seasonCompletion;
    }
    else
    {
      Debug.Log("No completions available!:(");
    }
  }

  public virtual void SetPlayerPrefsSeasons()
  {
    if (seasonsSeeds != null)
    {
      for (int i = 0; i < seasonsSeeds.Length; i++)
      {
        string[] parts = seasonsSeeds[i].Split('_');
        string season = parts[0];
        string seed = parts[1];
        PlayerPrefs.SetString("Season" + season, seed);
      }
      TitleScreen.availableSeasonsNumber = seasonsSeeds.Length;
      // Selects the last entry, using the entry count as the season number.
      titleScreen.selectedSeason = seasonsSeeds.Length;
      finishedUpdatingSeasons = true;
    }
  }

  public virtual void SetCurrentSeason()
  {
    string season = PlayerPrefs.GetString("Season", string.Empty);
    string galaxySeed = PlayerPrefs.GetString("GalaxySeed", string.Empty);
    if (season == string.Empty && galaxySeed != string.Empty)
    {
      // Checks Season0 to Season39; with GalaxySeed "000022" and Season1 holding "000022", Season
      // becomes "1". No match stores nothing.
      for (int i = 0; i < 40; i++)
      {
        string seasonSeed = PlayerPrefs.GetString("Season" + i, string.Empty);
        if (galaxySeed == seasonSeed)
        {
          PlayerPrefs.SetString("Season", i.ToString());
          break;
        }
      }
    }
  }
}
