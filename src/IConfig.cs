/// <summary>
/// Configuration contracts: Reload requests a fresh load, and the data side returns single configs
/// plus arrays of character, location, sound and achievement configs with keyed lookup. The
/// listener exposes one argument-free onLoad event.
/// </summary>
public interface IConfigCommand {
	void Reload();
}

public interface IConfigData {
	PlayerConfig GetPlayerConfig();
	GameConfig GetGameConfig();
	GiftConfig GetGiftConfig();
	BonusConfig GetBonusConfig();
	PrizeConfig GetPrizeConfig();
	SocialConfig GetSocialConfig();
	AdvertismentConfig GetAdvertismentConfig();
	CharacterConfig[] GetCharacterConfigs();
	CharacterConfig GetCharacterConfig(string characterID);
	LocationConfig[] GetLocationConfigs();
	LocationConfig GetLocationConfig(string locationID);
	SoundConfig[] GetSoundConfigs();
	/// <summary>
	/// Sound configs are looked up by SoundState, while the others use string IDs.
	/// </summary>
	SoundConfig GetSoundConfig(SoundState state);
	AchievementConfig[] GetAchievementConfigs();
	AchievementConfig GetAchievementConfig(string achievementID);
}

public interface IConfigListener {
	event Event onLoad;
}
