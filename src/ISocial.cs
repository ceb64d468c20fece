/*
 * Social contracts for rating prompts, achievements and leaderboards. Commands show the rate-us
 * prompt and update its timing, unlock, set or increment achievement progress by ID, show
 * leaderboards and submit scores. Queries read achievement details, look up IDs by name or type,
 * and check rating, Google Play, connection and internet state. onRate is the only event.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ISocialCommand {
	void ShowRateUs();
	void UpdateRateTime();
	void ShowAchievements();
	void UnlockAchievementProgress(string achievementID);
	void SetAchievementProgress(string achievementID, int value);
	void IncrementAchievementProgress(string achievementID, int value);
	void ShowLeaderboards();
	void ShowLeaderboard(string leaderboardID);
	void SubmitScore(string leaderboardID, int score);
}

public interface ISocialData {
	string GetAchievementTitle(string achievementID);
	string GetAchievementDescription(string achievementID);
	int GetAchievementProgress(string achievementID);
	int GetAchievementTarget(string achievementID);
	string GetAchievementType(string achievementID);
	Texture2D GetAchievementIcon(string achievementID);
	string GetAchievementID(string name);
	List<string> GetAchievementIDs();
	List<string> GetAchievementIDs(string type);
	bool CheckRateUs();
	bool CheckGooglePlay();
	bool CheckConnection();
	bool CheckInternet();
	bool CheckRateFrequency();
	bool CheckRateCooldown();
}

public interface ISocialListener {
	event Event onRate;
}
