/*
 * Turns game, player, character and share events into Google Play leaderboard and achievement
 * updates. Listen subscribes once after injection. Each handler reads the current value from a
 * data interface, looks up the achievement IDs whose configured type matches, and pushes progress
 * through the social command. Best scores go to a single leaderboard, and share events unlock
 * their achievements outright.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

public class SocialManager : View
{
	const string LeaderboardID = "YOUR_LEADERBOARD_ID";

	/// <summary>
	/// These type strings are matched exactly against each achievement config's Type, so an
	/// achievement configured with any other type is never updated here.
	/// </summary>
	const string ScoreAchievement = "score";
	const string GameAchievement = "game";
	const string CharacterAchievement = "character";
	const string LocationAchievement = "location";
	const string ShareAchievement = "share";

	[Inject]
	public ISocialData SocialData { get; set; }

	[Inject]
	public IGameData GameData { get; set; }

	[Inject]
	public IPlayerData PlayerData { get; set; }

	[Inject]
	public ILocationData LocationData { get; set; }

	[Inject]
	public ICharacterData CharacterData { get; set; }

	[Inject]
	public IGiftData GiftData { get; set; }

	[Inject]
	public IPrizeData PrizeData { get; set; }

	[Inject]
	public IBonusData BonusData { get; set; }

	[Inject]
	public ISocialCommand SocialCommand { get; set; }

	[Inject]
	public IGameListener GameListener { get; set; }

	[Inject]
	public IPlayerListener PlayerListener { get; set; }

	[Inject]
	public ILocationListener LocationListener { get; set; }

	[Inject]
	public ICharacterListener CharacterListener { get; set; }

	[Inject]
	public IGiftListener GiftListener { get; set; }

	[Inject]
	public IPrizeListener PrizeListener { get; set; }

	[Inject]
	public IBonusListener BonusListener { get; set; }

	[Inject]
	public IShareListener ShareListener { get; set; }

	[PostConstruct]
	public void PostConstruct()
	{
		Listen();
	}

	void Listen()
	{
		PlayerListener.onBestScore += OnBestScoreChange;

		GameListener.onScore += OnScoreChange;
		GameListener.onFinish += OnFinishGame;

		CharacterListener.onAdd += OnAddCharacter;
		CharacterListener.onBuy += OnBuyCharacter;

		ShareListener.onShare += OnShareResult;
	}

	/// <summary>
	/// Submits the stored best score, read after the event fires, rather than a value carried by
	/// the event.
	/// </summary>
	void OnBestScoreChange()
	{
		int bestScore = PlayerData.GetBestScore();
	
		SocialCommand.SubmitScore(LeaderboardID, bestScore);
	}

	void OnScoreChange()
	{
		ScoreAchievements();
	}

	void OnFinishGame()
	{
		GameAchievements();
	}

	/// <summary>
	/// Adding or buying a character refreshes both character and location achievements.
	/// </summary>
	void OnAddCharacter()
	{
		CharacterAchievements();
		LocationAchievements();
	}

	void OnBuyCharacter()
	{
		CharacterAchievements();
		LocationAchievements();
	}

	void OnShareResult()
	{
		ShareAchievements();
	}

	/// <summary>
	/// Passes the raw current score. SetAchievementProgress scales it by each achievement's
	/// configured target, so a score of 250 against a target of 1000 reports 25 percent.
	/// </summary>
	void ScoreAchievements()
	{
		int gameScore = GameData.GetScore();

		List<string> achievementIDs = SocialData.GetAchievementIDs(ScoreAchievement);

		foreach (string achievementID in achievementIDs)
		{
			SocialCommand.SetAchievementProgress(achievementID, gameScore);
		}
	}

	void GameAchievements()
	{
		// Uses the player's stored game count rather than counting finishes here, so each report
		// sets absolute progress.
		int gameCount = PlayerData.GetGameCount();

		List<string> achievementIDs = SocialData.GetAchievementIDs(GameAchievement);

		foreach (string achievementID in achievementIDs)
		{
			SocialCommand.SetAchievementProgress(achievementID, gameCount);
		}
	}

	void CharacterAchievements()
	{
		int characterCount = CharacterData.GetCurrentCount();
		int characterTotal = CharacterData.GetTotalCount();

		int characterPercentage = characterCount / characterTotal;

		List<string> achievementIDs = SocialData.GetAchievementIDs(CharacterAchievement);

		foreach (string achievementID in achievementIDs)
		{	
			SocialCommand.SetAchievementProgress(achievementID, characterPercentage);
		}
	}

	void LocationAchievements()
	{
		int locationCount = LocationData.GetCurrentCount();
		int locationTotal = LocationData.GetTotalCount();

		int locationPercentage = locationCount / locationTotal;

		List<string> achievementIDs = SocialData.GetAchievementIDs(LocationAchievement);

		foreach (string achievementID in achievementIDs)
		{
			SocialCommand.SetAchievementProgress(achievementID, locationPercentage);	
		}
	}

	/// <summary>
	/// No progress value is computed here: UnlockAchievementProgress reports 100 percent for every
	/// share-type achievement on each share.
	/// </summary>
	void ShareAchievements()
	{
		List<string> achievementIDs = SocialData.GetAchievementIDs(ShareAchievement);

		foreach (string achievementID in achievementIDs)
		{
			SocialCommand.UnlockAchievementProgress(achievementID);
		}
	}
}
