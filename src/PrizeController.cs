using System;
using System.Collections.Generic;
using UnityEngine;

public class PrizeController : IPrizeData, IPrizeCommand, IPrizeListener
{
    private PrizeModel prizeModel;

    private static Dictionary<string, int> packOpenAwardCategories;

    private Event onOpenEvent = delegate { };

    public event Event onOpen
    {
        add
        {
            this.onOpenEvent = (Event)Delegate.Combine(this.onOpenEvent, value);
        }
        remove
        {
            this.onOpenEvent = (Event)Delegate.Remove(this.onOpenEvent, value);
        }
    }

    [Inject]
    public IConfigData ConfigData { get; set; }

    [Inject]
    public IPlayerData PlayerData { get; set; }

    [Inject]
    public ICharacterCommand CharacterCommand { get; set; }

    [Inject]
    public IPlayerCommand PlayerCommand { get; set; }

    public string GetTitle()
    {
        return this.prizeModel.prize.Title;
    }

    public Sprite GetIcon()
    {
        return this.prizeModel.prize.Icon;
    }

    public int GetProgress()
    {
        return this.PlayerData.GetCandy();
    }

    public int GetTarget()
    {
        return this.GetRequireCandy();
    }

    public string GetPrizeType()
    {
        return this.prizeModel.prize.Type;
    }

    public string GetPrizeName()
    {
        return this.prizeModel.prize.Key;
    }

    public int GetPrizeCount()
    {
        return this.prizeModel.prize.Value;
    }

    public int GetRequireCandy()
    {
        PrizeConfig prizeConfig = this.ConfigData.GetPrizeConfig();
        return prizeConfig.RequireCandy;
    }

    public bool CheckPrize()
    {
        int candy = this.PlayerData.GetCandy();
        int requireCandy = this.GetRequireCandy();
        return candy >= requireCandy;
    }

    public bool CheckMoney()
    {
        string prizeType = this.GetPrizeType();
        return prizeType == "money";
    }

    public bool CheckCharacter()
    {
        string prizeType = this.GetPrizeType();
        return prizeType == "character";
    }

    public void Open()
    {
        bool flag = this.CheckPrize();
        if (flag)
        {
            int requireCandy = this.GetRequireCandy();
            this.PlayerCommand.RemoveCandy(requireCandy);
            WeightItem prize = this.prizeModel.items.Get();
            this.prizeModel.prize = prize;
            string prizeType = this.GetPrizeType();
            string prizeName = this.GetPrizeName();
            int prizeCount = this.GetPrizeCount();
            string text = prizeType;
            if (text != null)
            {
                Dictionary<string, int> dictionary;
                if (PrizeController.packOpenAwardCategories == null)
                {
                    dictionary = new Dictionary<string, int>(2);
                    dictionary.Add("money", 0);
                    dictionary.Add("character", 1);
                    PrizeController.packOpenAwardCategories = dictionary;
                }
                int num;
                if (PrizeController.packOpenAwardCategories.TryGetValue(text, out num))
                {
                    if (num != 0)
                    {
                        if (num == 1)
                        {
                            this.CharacterCommand.Add(prizeName);
                        }
                    }
                    else
                    {
                        this.PlayerCommand.AddCandy(prizeCount);
                    }
                }
            }
            this.onOpenEvent();
        }
    }

    [PostConstruct]
    public void PostConstruct()
    {
        this.Load();
        this.LoadItems();
    }

    private void Load()
    {
        this.prizeModel = new PrizeModel();
    }

    private void LoadItems()
    {
        PrizeConfig prizeConfig = this.ConfigData.GetPrizeConfig();
        this.prizeModel.items = new WeightList(prizeConfig.Items);
    }
}
