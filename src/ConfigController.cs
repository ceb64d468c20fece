/*
 * Loads the DataConfig asset from Resources under the name "DataConfig" and serves its sections,
 * along with lists and lookups by ID or sound state. PostConstruct loads it once. Reload loads it
 * again and then raises onLoad, so listeners read the new asset.
 */
using UnityEngine;

/// <summary>
/// Hands out the parts of the DataConfig asset; Reload reads the asset again.
/// </summary>
public class ConfigController : IConfigData, IConfigCommand, IConfigListener
{
	private const string DataConfig = "DataConfig";

	private DataConfig dataConfig;

	private Event loadEvent = () => {};

	public event Event onLoad
	{
		add { loadEvent += value; }
		remove { loadEvent -= value; }
	}

	public PlayerConfig GetPlayerConfig()
	{
		return dataConfig.Player;
	}

	public GameConfig GetGameConfig()
	{
		return dataConfig.Game;
	}

	public GiftConfig GetGiftConfig()
	{
		return dataConfig.Gift;
	}

	public BonusConfig GetBonusConfig()
	{
		return dataConfig.Bonus;
	}

	public PrizeConfig GetPrizeConfig()
	{
		return dataConfig.Prize;
	}

	public SocialConfig GetSocialConfig()
	{
		return dataConfig.Social;
	}

	public AdvertismentConfig GetAdvertismentConfig()
	{
		return dataConfig.Advertisment;
	}

	public CharacterConfig[] GetCharacterConfigs()
	{
		// ToArray builds a new array on each call, so callers cannot alter the asset's list.
		return dataConfig.Characters.ToArray();
	}

	public CharacterConfig GetCharacterConfig(string characterID)
	{
		// Find returns the first config with this ID, or the type's default when none matches; the
		// other lookups behave the same way.
		return dataConfig.Characters.Find(config => config.ID == characterID);
	}

	public LocationConfig[] GetLocationConfigs()
	{
		return dataConfig.Locations.ToArray();
	}

	public LocationConfig GetLocationConfig(string locationID)
	{
		return dataConfig.Locations.Find(config => config.ID == locationID);
	}

	public SoundConfig[] GetSoundConfigs()
	{
		return dataConfig.Sounds.ToArray();
	}

	public SoundConfig GetSoundConfig(SoundState state)
	{
		return dataConfig.Sounds.Find(config => config.State == state);
	}

	public AchievementConfig[] GetAchievementConfigs()
	{
		return dataConfig.Achievements.ToArray();
	}

	public AchievementConfig GetAchievementConfig(string achievementID)
	{
		return dataConfig.Achievements.Find(config => config.ID == achievementID);
	}

	public void Reload()
	{
		Load();
		// The event fires after Load so handlers see the reloaded data.
		loadEvent();
	}

	[PostConstruct]
	public void PostConstruct()
	{
		Load();
	}

	private void Load()
	{
		// Resources.Load gives null when no asset has this name, and every getter then fails on
		// the null reference.
		dataConfig = Resources.Load<DataConfig>(DataConfig);
	}
}
