/*
 * Gathers the game's configuration assets in one ScriptableObject: one reference to each single
 * config and one list for each kind of repeated config, all readable through getters with no
 * setters.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataConfig : ScriptableObject
{
    [SerializeField] private PlayerConfig player;
    [SerializeField] private GameConfig game;
    [SerializeField] private GiftConfig gift;
    [SerializeField] private BonusConfig bonus;
    [SerializeField] private PrizeConfig prize;
    [SerializeField] private SocialConfig social;
    [SerializeField] private AdvertismentConfig advertisment;
    
    [SerializeField] private List<CharacterConfig> characters;
    [SerializeField] private List<LocationConfig> locations;
    [SerializeField] private List<SoundConfig> sounds;
    [SerializeField] private List<AchievementConfig> achievements;

    public PlayerConfig Player => player;
    public GameConfig Game => game;
    public GiftConfig Gift => gift;
    public BonusConfig Bonus => bonus;
    public PrizeConfig Prize => prize;
    public SocialConfig Social => social;
    public AdvertismentConfig Advertisment => advertisment;
    
    /// <summary>
    /// These getters hand out the serialized lists themselves, so adding or removing entries
    /// through them edits this asset's lists rather than copies.
    /// </summary>
    public List<CharacterConfig> Characters => characters;
    public List<LocationConfig> Locations => locations;
    public List<SoundConfig> Sounds => sounds;
    public List<AchievementConfig> Achievements => achievements;
}
