// Plain stand-in of the Steam achievements and stats service: it keeps what the game gives it and prints what StoreStats stores.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MMSteamStats
{
	public enum AchievementId
	{
		A11,
		ACH_ACTUALLY_BEING_USEFUL,
		ACH_OBSERVER,
		ACH_STARTGAME_SAVEKITTEN,
		ECO_TRAVEL,
		FAST_TRAVEL,
		discoveredNamedStar
	}

	public enum StatId
	{
		messageMirrorBridge
	}

	public static readonly HashSet<AchievementId> Unlocked = new HashSet<AchievementId>();
	public static readonly Dictionary<StatId, int> Stats = new Dictionary<StatId, int>();
	public static int NamedStars;

	public static void UnlockAchievement (AchievementId id)
	{
		Unlocked.Add(id);
	}

	public static void SetStat (StatId id, int value)
	{
		Stats[id] = value;
	}

	public static void AddNamedStar ()
	{
		NamedStars++;
	}

	/// <summary>Prints one line, e.g. "MMSteamStats stored: achievements [A11, ECO_TRAVEL]; stats [messageMirrorBridge=45]; named stars 2".</summary>
	public static void StoreStats ()
	{
		string achievements = string.Join(", ", Unlocked.OrderBy(a => a).Select(a => a.ToString()).ToArray());
		string stats = string.Join(", ", Stats.OrderBy(s => s.Key).Select(s => s.Key + "=" + s.Value).ToArray());
		Debug.Log("MMSteamStats stored: achievements [" + achievements + "]; stats [" + stats + "]; named stars " + NamedStars);
	}
}
