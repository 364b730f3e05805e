// Stand-in for Stan's Assets (Android Native) GooglePlayManager: achievements and leaderboards kept in memory.
// The achievement list is empty unless a test calls TestAddAchievement; LoadAchievements raises
// ActionAchievementsLoaded (succeeded when connected); unlocks and submitted scores are recorded. There is no
// player profile unless a test sets player.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayManager : Singleton<GooglePlayManager>
{
	Action<GooglePlayResult> achievementsLoaded;

	public readonly List<string> UnlockedAchievementIds = new List<string>();
	public readonly Dictionary<string, long> SubmittedScores = new Dictionary<string, long>();

	public static event Action<GooglePlayResult> ActionAchievementsLoaded { add { Instance.achievementsLoaded += value; } remove { Instance.achievementsLoaded -= value; } }

	public List<GPAchievement> Achievements { get; } = new List<GPAchievement>();

	// The signed-in player's profile: none unless a test sets one.
	public GooglePlayerTemplate player;

	// Test-only: puts an achievement into the list the game reads.
	public static void TestAddAchievement(string id, GPAchievementState state) { Instance.Achievements.Add(new GPAchievement(id, state)); }

	public void LoadAchievements()
	{
		Debug.Log("GooglePlayManager.LoadAchievements");
		if (achievementsLoaded != null) achievementsLoaded(new GooglePlayResult(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED));
	}

	public void UnlockAchievementById(string achievementId)
	{
		Debug.Log("GooglePlayManager.UnlockAchievementById " + achievementId);
		if (!UnlockedAchievementIds.Contains(achievementId)) UnlockedAchievementIds.Add(achievementId);
		foreach (GPAchievement a in Achievements) if (a.Id == achievementId) a.State = GPAchievementState.STATE_UNLOCKED;
	}

	public void SubmitScore(string leaderboardName, long score)
	{
		Debug.Log("GooglePlayManager.SubmitScore " + leaderboardName + " " + score);
		SubmittedScores[leaderboardName] = score;
	}
}
