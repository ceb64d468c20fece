/*
 * Runs a timed free gift. The saved model holds the Unix second when the next gift opens. Once
 * that time is reached, Open draws a weighted item from the configured list, pays it as candy or a
 * character, saves, raises onOpen and starts a new cooldown. PostConstruct must load the model
 * before the item list is rebuilt from the config, because the list is not saved.
 */
using UnityEngine;

public class BonusController : IBonusData, IBonusCommand, IBonusListener
{	
	private const string BonusModel = "BonusModel";
    private const string NotificationMessage = "Free gift is waiting for you";

	/// <summary>
	/// Only time survives saving; bonus is set by Open, and items by LoadItems on each start.
	/// </summary>
	private BonusModel bonusModel;
        
    public event Event onOpen
    {
        add { this.onOpenSignal += value; }
        remove { this.onOpenSignal -= value; }
    }

    private Event onOpenSignal = new Event(delegate { });

    [Inject]
    public IConfigData ConfigData { get; set; }
    [Inject]
    public ISaveCommand SaveCommand { get; set; }
    [Inject]
    public IPlayerCommand PlayerCommand { get; set; }
    [Inject]
    public ICharacterCommand CharacterCommand { get; set; }

    /// <summary>
    /// These getters read the item drawn by the last Open in this session, because bonus is not
    /// saved and only Open sets it.
    /// </summary>
    public string GetBonusName()
    {
        return this.bonusModel.bonus.Key;
    }

    public string GetBonusType()
    {
        return this.bonusModel.bonus.Type;
    }

    public int GetBonusCount()
    {
        return this.bonusModel.bonus.Value;
    }

    public int GetBonusCooldown()
    {
        BonusConfig config = this.ConfigData.GetBonusConfig();
        var cooldown = config.Cooldown;
        return cooldown;
    }

    /// <summary>
    /// Positive while waiting, zero or negative once ready: with time 1300 it is 300 at second 1000
    /// and -100 at 1400.
    /// </summary>
    public int GetBonusTimeLeft()
    {
        int result = this.bonusModel.time - this.GetUnixTime();
        return result;
    }

    public string GetTitle()
    {
        return this.bonusModel.bonus.Title;
    }

    public Sprite GetIcon()
    {
        return this.bonusModel.bonus.Icon;
    }


	public bool CheckBonusTime()
	{
		var time = this.GetUnixTime();
        bool result = time >= this.bonusModel.time;
        return result;
	}

    /// <summary>
    /// Type strings are compared exactly, matching the cases Open pays out.
    /// </summary>
    public bool CheckMoney()
    {
        string type = this.GetBonusType();
        bool result = type == "money";
        return result;
    }

    public bool CheckCharacter()
    {
        string type = this.GetBonusType();
        bool result = type == "character";
        return result;
    }


    /// <summary>
    /// Any other type still uses up the gift: it saves, raises onOpen and restarts the cooldown
    /// without paying anything. The new cooldown is set after listeners have run.
    /// </summary>
    public void Open()
    {
        bool time = this.CheckBonusTime();

        if (time == true)
        {
            WeightItem item = this.bonusModel.items.Get();

            this.bonusModel.bonus = item;

            string type = this.GetBonusType();
            string name = this.GetBonusName();
            int count = this.GetBonusCount();

            switch (type)
            {
                case "money":
                    this.PlayerCommand.AddCandy(count);
                    break;
                case "character":
                    this.CharacterCommand.Add(name);
                    break;
            }            

            this.Save();
            this.onOpenSignal();
            this.UpdateBonusTime();
        }
    }
            
	public void UpdateBonusTime()
	{        
		var cooldown = this.GetBonusCooldown();
        var time = this.GetUnixTime(cooldown);
        this.bonusModel.time = time;
		this.Save();
	}

    [PostConstruct]
    public void PostConstruct()
    {
        this.Load();
        this.LoadItems();
    }

    /// <summary>
    /// A first launch schedules the first gift one cooldown from now instead of making it available
    /// at once.
    /// </summary>
    private void Load()
    {
        bool result = SaveCommand.Load(BonusController.BonusModel, out this.bonusModel);

        if (result == false)
        {
            this.bonusModel = new BonusModel();
            var cooldown = this.GetBonusCooldown();
            var time = this.GetUnixTime(cooldown);
            this.bonusModel.time = time;
            this.Save();
        }
    }

    /// <summary>
    /// Rebuilt from the config on every start, so config changes take effect without touching saved
    /// data.
    /// </summary>
    private void LoadItems()
    {
        BonusConfig config = this.ConfigData.GetBonusConfig();
        var items = config.Items;
        this.bonusModel.items = new WeightList(items);
    }

    private void Save()
    {
        SaveCommand.Save(BonusController.BonusModel, this.bonusModel);
    }

    private int GetUnixTime()
    {
        System.DateTime now = System.DateTime.UtcNow;
        System.DateTime epoch = new System.DateTime(1970, 1, 1);
        int result = (int)now.Subtract(epoch).TotalSeconds;
        return result;
    }

    private int GetUnixTime(int seconds)
    {
        System.DateTime now = System.DateTime.UtcNow;
        System.DateTime epoch = new System.DateTime(1970, 1, 1);
        int result = (int)now.Subtract(epoch).TotalSeconds + seconds;
        return result;
    }
}
