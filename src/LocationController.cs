/*
 * Provides per-location assets and the selected location. Asset getters read one field from the
 * location config for the given ID. The saved model holds the selected ID. Unlocked locations are
 * collected from the owned characters without duplicates, while the full list comes from every
 * location config. Select stores the ID, saves it and raises onSelect. After injection, a missing
 * save is replaced by the player config's default location and saved.
 */
using strange.extensions.injector.api;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LocationModel
{
	public string locationID;
}

public class LocationController : ILocationData, ILocationCommand, ILocationListener
{
	/// <summary>
	/// Save key for the model; it has the same name as the LocationModel type.
	/// </summary>
	private const string LocationModel = "LocationModel";
	
	private LocationModel locationModel;
	
	/// <summary>
	/// Starting with an empty delegate lets selectEvent be invoked without a null check even when
	/// nobody has subscribed.
	/// </summary>
	private Event selectEvent = () => {};
	
	public event Event onSelect
	{
		add { selectEvent += value; }
		remove { selectEvent -= value; }
	}
	
	[Inject]
	public IConfigData ConfigData { get; set; }
	
	[Inject]
	public ICharacterData CharacterData { get; set; }

	[Inject]
	public ISaveCommand SaveCommand { get; set; }
	
	public string GetTitle(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Title;
	}

	public Sprite GetSky(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Sky;
	}
	
	public Sprite GetCloud(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Cloud;
	}
	
	public Sprite GetBackground(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Background;
	}
	
	public Sprite GetForeground(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Foreground;
	}

	public Sprite GetGlow(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Glow;
	}
	
	public Sprite GetGround(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Ground;
	}
	
	public Sprite GetMoon(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Moon;
	}
	
	public Sprite GetHalo(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
        return config.Halo;
	}

	public InstallationView GetInstallation(string locationID)
	{
		LocationConfig config = ConfigData.GetLocationConfig(locationID);
		return config.Installation;
	}
	
	/// <summary>
	/// Counts only the distinct locations of the characters from GetCharacterIDs, not all
	/// configured ones; GetTotalCount counts those.
	/// </summary>
	public int GetCurrentCount()
	{
		List<string> locationIDs = GetLocationIDs();
		
		return locationIDs.Count;
	}
	
	public int GetTotalCount()
	{
		List<string> locationIDs = GetAllLocationIDs();
		
		return locationIDs.Count;
	}

	public Generator[] GetGenerators(string locationID)
	{
		LocationConfig locationConfig = ConfigData.GetLocationConfig(locationID);
		return locationConfig.Generators;
	}
	
	public string GetDefaultID()
	{
		PlayerConfig config = ConfigData.GetPlayerConfig();
        return config.DefaultLocation;
	}
	
	public string GetLocationID()
	{
		return locationModel.locationID;
	}
	
	/// <summary>
	/// Keeps first-seen order. For example, characters living in locations A, B and A give the list
	/// A, B.
	/// </summary>
	public List<string> GetLocationIDs()
	{
		List<string> locationIDs = new List<string>();
		
		List<string> characterIDs = CharacterData.GetCharacterIDs();
		
		foreach (string characterID in characterIDs)
		{
			string locationID = CharacterData.GetLocationID(characterID);
			
			bool contains = locationIDs.Contains(locationID);
			
			if (!contains)
			{
				locationIDs.Add(locationID);
			}
		}
		
		return locationIDs;
	}
	
	/// <summary>
	/// Returns one ID per config in config order, with no removal of repeated IDs.
	/// </summary>
	public List<string> GetAllLocationIDs()
	{
		List<string> locationIDs = new List<string>();
		
		LocationConfig[] configs = ConfigData.GetLocationConfigs();
		
		foreach (LocationConfig config in configs)
		{
			string locationID = config.ID;
			
			locationIDs.Add(locationID);
		}
		
		return locationIDs;
	}
	
	/// <summary>
	/// The ID is not checked against the configs. It is saved before listeners run, so handlers
	/// reading GetLocationID see the new value.
	/// </summary>
	public void Select(string locationID)
	{
		locationModel.locationID = locationID;

		Save();
		selectEvent();
	}
	
	[PostConstruct]
	public void PostConstruct()
	{
		Load();
	}
	
	private void Load()
	{
		bool loaded = SaveCommand.Load(LocationModel, out locationModel);
		
		if (!loaded)
		{
			locationModel = new LocationModel();
			string locationID = GetDefaultID();
			locationModel.locationID = locationID;

			Save();
		}
	}
	
	private void Save()
	{
		SaveCommand.Save(LocationModel, locationModel);
	}
}
