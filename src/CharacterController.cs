/*
 * Keeps the characters the player owns, and the one selected, in a CharacterModel saved under the
 * key "CharacterModel". Titles, prices, icons, speeds, heights, angles, tracks and views are read
 * from the character's config on every call. PostConstruct must run first: it loads the model,
 * seeding it from the player config when no save exists, and only then subscribes to purchase
 * events. Buying only starts a store purchase. Ownership comes when a purchase or restore
 * completes and its purchase ID maps back to a character, which is then added, saved and announced
 * through onBuy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the selected and owned characters; every other value comes from the character's config.
/// </summary>
public class CharacterController : ICharacterData, ICharacterCommand, ICharacterListener
{
	private const string CharacterModel = "CharacterModel";

	/// <summary>
	/// Null until Load runs; every query about owned or selected characters reads it.
	/// </summary>
	private CharacterModel characterModel;

	/// <summary>
	/// Each event starts with an empty handler, so raising it needs no null check.
	/// </summary>
	private Event buyEvent = () => {};
	private Event addEvent = () => {};
	private Event selectEvent = () => {};

	public event Event onBuy
	{
		add { buyEvent += value; }
		remove { buyEvent -= value; }
	}

	public event Event onAdd
	{
		add { addEvent += value; }
		remove { addEvent -= value; }
	}

	public event Event onSelect
	{
		add { selectEvent += value; }
		remove { selectEvent -= value; }
	}

	[Inject]
	public IConfigData ConfigData { get; set; }

	[Inject]
	public ISaveCommand SaveCommand { get; set; }

	[Inject]
	public IPurchaseData PurchaseData { get; set; }

	[Inject]
	public IPurchaseCommand PurchaseCommand { get; set; }

	[Inject]
	public IPurchaseListener PurchaseListener { get; set; }

	[Inject]
	public ILocationCommand LocationCommand { get; set; }

	public string GetTitle(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).Title;
	}

	/// <summary>
	/// The store's local price, or empty for a character sold under no product.
	/// </summary>
	public string GetPrice(string characterID)
	{
		string purchaseID = GetPurchaseID(characterID);

		// An empty purchase ID means the character has no store product, so the store is not
		// asked.
		if (string.IsNullOrEmpty(purchaseID))
		{
			return string.Empty;
		}

		return PurchaseData.GetLocalPrice(purchaseID);
	}

	public string GetLocationID(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).LocationID;
	}

	public string GetPurchaseID(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).PurchaseID;
	}

	public List<string> GetPurchaseIDs()
	{
		List<string> purchaseIDs = new List<string>();

		foreach (CharacterConfig config in ConfigData.GetCharacterConfigs())
		{
			// Characters without a product are left out; the rest keep config order.
			if (!string.IsNullOrEmpty(config.PurchaseID))
			{
				purchaseIDs.Add(config.PurchaseID);
			}
		}

		return purchaseIDs;
	}

	public Sprite GetIcon(string characterID)
	{
		CharacterConfig config = ConfigData.GetCharacterConfig(characterID);
		return CheckOwned(characterID) ? config.UnlockedIcon : config.LockedIcon;
	}

	public float GetSpeed(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).Speed;
	}

	public float GetMinHeight(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).MinHeight;
	}

	public float GetMaxHeight(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).MaxHeight;
	}

	public float GetMinAngle(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).MinAngle;
	}

	public float GetMaxAngle(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).MaxAngle;
	}

	public AnimationCurve GetTrack(string characterID)
	{
		AnimationCurve[] tracks = ConfigData.GetCharacterConfig(characterID).Tracks;
		// Random.Range on ints excludes the upper bound, so with 3 tracks the index is 0, 1 or 2,
		// each equally likely; with no tracks, index 0 is out of range.
		return tracks[Random.Range(0, tracks.Length)];
	}

	public GiftView GetGift(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).Gift;
	}

	public CharacterView GetCharacter(string characterID)
	{
		return ConfigData.GetCharacterConfig(characterID).Character;
	}

	public int GetCurrentCount()
	{
		return characterModel.characterIDs.Count;
	}

	public int GetTotalCount()
	{
		return ConfigData.GetCharacterConfigs().Length;
	}

	public string GetDefaultID()
	{
		return ConfigData.GetPlayerConfig().DefaultCharacter;
	}

	public string GetCharacterID()
	{
		return characterModel.characterID;
	}

	public string GetCharacterID(string purchaseID)
	{
		// The guard keeps an empty purchase ID from matching the first character that has no
		// product.
		if (!string.IsNullOrEmpty(purchaseID))
		{
			foreach (CharacterConfig config in ConfigData.GetCharacterConfigs())
			{
				if (config.PurchaseID == purchaseID)
				{
					return config.ID;
				}
			}
		}

		return string.Empty;
	}

	public List<string> GetCharacterIDs()
	{
		// Returns a copy, so callers cannot change the list that Save writes.
		return new List<string>(characterModel.characterIDs);
	}

	public List<string> GetAllCharacterIDs()
	{
		List<string> characterIDs = new List<string>();

		foreach (CharacterConfig config in ConfigData.GetCharacterConfigs())
		{
			characterIDs.Add(config.ID);
		}

		return characterIDs;
	}

	public bool CheckOwned(string characterID)
	{
		return characterModel.characterIDs.Contains(characterID);
	}

	public bool CheckDefault(string characterID)
	{
		return characterID == GetDefaultID();
	}

	/// <summary>
	/// Only asks the store; the character is owned once the purchase completes.
	/// </summary>
	public void Buy(string characterID)
	{
		string purchaseID = GetPurchaseID(characterID);

		// Without a product the call does nothing.
		if (!string.IsNullOrEmpty(purchaseID))
		{
			PurchaseCommand.Purchase(purchaseID);
		}
	}

	public void Add(string characterID)
	{
		// Grants the character without the store and raises onAdd rather than onBuy.
		Own(characterID);
		Save();
		addEvent();
	}

	public void Select(string characterID)
	{
		// Ownership is not checked here; the choice is saved before the location switch and
		// onSelect.
		characterModel.characterID = characterID;
		Save();

		LocationCommand.Select(GetLocationID(characterID));
		selectEvent();
	}

	[PostConstruct]
	public void PostConstruct()
	{
		// Load comes first so a purchase event never finds a null model.
		Load();
		Listen();
	}

	private void Load()
	{
		bool loaded = SaveCommand.Load(CharacterModel, out characterModel);

		if (!loaded)
		{
			PlayerConfig config = ConfigData.GetPlayerConfig();

			characterModel = new CharacterModel();
			characterModel.characterID = config.DefaultCharacter;
			// On a first launch the player owns the config's starting characters and has its
			// default selected; this is saved at once.
			characterModel.characterIDs.AddRange(config.Characters);

			Save();
		}
	}

	private void Save()
	{
		SaveCommand.Save(CharacterModel, characterModel);
	}

	private void Listen()
	{
		PurchaseListener.onPurchaseComplete += OnPurchaseComplete;
		// Restores use the same handler, so a restored character is owned again; Own skips the
		// duplicate, but the save and onBuy still happen.
		PurchaseListener.onRestoreComplete += OnPurchaseComplete;
	}

	private void Own(string characterID)
	{
		if (!CheckOwned(characterID))
		{
			characterModel.characterIDs.Add(characterID);
		}
	}

	private void OnPurchaseComplete()
	{
		string characterID = GetCharacterID(PurchaseData.GetPurchaseID());

		// A purchase ID that maps to no character is ignored and nothing is saved.
		if (!string.IsNullOrEmpty(characterID))
		{
			Own(characterID);
			Save();
			buyEvent();
		}
	}
}
