/*
 * Runs a prize draw that costs candy. The player's candy is checked against the amount required by
 * the prize config and then spent, and an item is taken from a weighted list built from that
 * config. The item is granted either as candy or as a character, and onOpen listeners are told.
 * PostConstruct must run after injection so the model and its list exist before any getter or Open
 * is used. The title, icon, type, name and count getters read the prize stored by the last draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrizeController : IPrizeData, IPrizeCommand, IPrizeListener
{
    private PrizeModel prizeModel;

    /// <summary>
    /// Built lazily on the first Open and shared by every instance. Maps the two known prize type
    /// strings to branch indices.
    /// </summary>
    private static Dictionary<string, int> prizeTypeIndices;

    /// <summary>
    /// Starts as an empty delegate so Open can raise it without a null check, even with no
    /// subscribers.
    /// </summary>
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

    /// <summary>
    /// True when candy equals or exceeds the requirement. For example, 10 candy against a
    /// requirement of 10 passes, and 9 fails.
    /// </summary>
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

    /// <summary>
    /// Does nothing when candy is short. Otherwise the candy is removed before the draw, and the
    /// drawn item replaces the model's prize so the getters report it.
    /// </summary>
    public void Open()
    {
        if (this.CheckPrize())
        {
            int requireCandy = this.GetRequireCandy();
            this.PlayerCommand.RemoveCandy(requireCandy);
            WeightItem prize = this.prizeModel.items.Get();
            this.prizeModel.prize = prize;
            string prizeType = this.GetPrizeType();
            string prizeName = this.GetPrizeName();
            int prizeCount = this.GetPrizeCount();
            // A null type skips the grant but still raises onOpen. A type missing from the map is
            // skipped the same way through TryGetValue.
            if (prizeType != null)
            {
                Dictionary<string, int> dictionary;
                if (PrizeController.prizeTypeIndices == null)
                {
                    dictionary = new Dictionary<string, int>(2);
                    dictionary.Add("money", 0);
                    dictionary.Add("character", 1);
                    PrizeController.prizeTypeIndices = dictionary;
                }
                int prizeTypeIndex;
                if (PrizeController.prizeTypeIndices.TryGetValue(prizeType, out prizeTypeIndex))
                {
                    // Index 0 is money, which adds the prize count as candy. Index 1 is character,
                    // which adds the character named by the prize key.
                    if (prizeTypeIndex != 0)
                    {
                        if (prizeTypeIndex == 1)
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

    /// <summary>
    /// Load must come before LoadItems, because LoadItems writes the item list into the model that
    /// Load creates.
    /// </summary>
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
