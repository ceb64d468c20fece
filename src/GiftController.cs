/*
 * Tracks a repeating gift reward. A saved model holds the current gift and a multiplier that
 * raises the score needed for the next gift each time one is opened. Open checks the player's
 * total score against the config's required score times the multiplier, draws the next gift from a
 * weighted list, grants candy or a character by its type, then saves and fires onOpen. After
 * injection the model is loaded, or created with multiplier 1 and saved, before its weighted item
 * list is rebuilt from config.
 */
using strange.extensions.injector.api;
using UnityEngine;

public class GiftController : IGiftData, IGiftCommand, IGiftListener
{
	private const string GiftModel = "GiftModel";
	private GiftModel giftModel;
	
	/// <summary>
	/// Starting with an empty delegate lets openEvent be invoked without a null check when nobody
	/// has subscribed.
	/// </summary>
	private Event openEvent = () => {};

	public event Event onOpen
	{
		add { openEvent += value; }
		remove { openEvent -= value; }
	}
	
	[Inject]
	public IConfigData ConfigData { get; set; }

	[Inject]
	public IPlayerData PlayerData { get; set; }

	[Inject]
	public ISaveCommand SaveCommand { get; set; }

	[Inject]
	public IPlayerCommand PlayerCommand { get; set; }

	[Inject]
	public ICharacterCommand CharacterCommand { get; set; }

	public string GetGiftName()
	{
		return giftModel.gift.Key;
	}

	public int GetGiftCount()
	{
		return giftModel.gift.Value;
	}

	public string GetGiftType()
	{
		return giftModel.gift.Type;
	}

	public string GetTitle()
	{
		return giftModel.gift.Title;
	}
	
	public Sprite GetIcon()
	{
		return giftModel.gift.Icon;
	}

	public int GetMultiplier()
	{
		 return giftModel.multiplier;
	}

	/// <summary>
	/// Progress is the total score modulo the per-gift target. For example, a total of 250 with a
	/// target of 100 gives 50.
	/// </summary>
	public int GetProgress()
	{
		int current = PlayerData.GetTotalScore();
        int target = GetTarget();
		
		return current % target;
	}

	public int GetTarget()
	{
		GiftConfig giftConfig = ConfigData.GetGiftConfig();
        return giftConfig.RequireScore;
	}

	/// <summary>
	/// Example: a config requirement of 100 with multiplier 3 needs a total score of 300.
	/// </summary>
	public int GetRequireScore()
	{
		GiftConfig giftConfig = ConfigData.GetGiftConfig();
        int multiplier = GetMultiplier();
		int target = giftConfig.RequireScore;

		return target * multiplier;
	}

	public bool CheckGift()
	{
		int requireScore = GetRequireScore();
        int totalScore = PlayerData.GetTotalScore();

        return totalScore >= requireScore;
	}

	public bool CheckMoney()
	{
		string type = GetGiftType();
        return type == "money";
	}

	public bool CheckCharacter()
	{
		string type = GetGiftType();
        return type == "character";
	}

	public void Open()
	{
		bool reached = CheckGift();

		if (reached)
		{
			// The new gift is drawn and the multiplier raised before granting, so the next
			// requirement grows by one more config target. Types other than money or character
			// grant nothing.
			WeightItem nextItem = giftModel.items.Get();
			giftModel.gift = nextItem;
			giftModel.multiplier++;

			string type = GetGiftType();
			string key = GetGiftName();
			int value = GetGiftCount();

			switch (type)
			{
				case "money":
					PlayerCommand.AddCandy(value);
					break;
				case "character":
					CharacterCommand.Add(key);
					break;
			}
			
			Save();
			openEvent();
		}
	}
	
	[PostConstruct]
	public void PostConstruct()
	{
		Load();
		LoadItems();
	}
	
	private void Load()
	{
		bool loaded = SaveCommand.Load(GiftModel, out giftModel);
		
		if (!loaded)
		{
			giftModel = new GiftModel();
			giftModel.multiplier = 1;
			Save();
		}
	}
	
	private void LoadItems()
	{
		GiftConfig config = ConfigData.GetGiftConfig();
        giftModel.items = new WeightList(config.Items);
	}

	private void Save()
	{
		SaveCommand.Save(GiftModel, giftModel);
	}
}
