/*
 * Character selection screen. Load creates one CharacterItem per ID from CharacterData and adds it
 * to the scroll view. It then shows the details of the item at characterIndex and enlarges that
 * item. Select(int) moves the highlight. Select() and Buy() act on the highlighted item, while
 * Buy(string) is the callback given to every item. Both CharacterListener events redraw every
 * item's lock and icon as well as the info panel. characterIndex and the characters list are the
 * state these methods share.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class CharacterMenu : Menu {

    [SerializeField] private Text title;
    [SerializeField] private Text count;
    [SerializeField] private Text price;
    [SerializeField] private GameObject priceContainer;
    [SerializeField] private GameObject selectContainer;
    [SerializeField] private ScrollView characterScroll;
    [SerializeField] private CharacterItem characterPrefab;
    /// <summary>
    /// Starts at the default 0, so the first item is highlighted after Load; every read through
    /// GetCharacter needs the list to hold that index.
    /// </summary>
    private int characterIndex;
    /// <summary>
    /// Filled once in Load, in the order GetAllCharacterIDs returns, so positions match the scroll
    /// view's items.
    /// </summary>
    private List<CharacterItem> characters;

    [Inject]
    public ICharacterData CharacterData { get; set; }

    [Inject]
    public ICharacterCommand CharacterCommand { get; set; }

    [Inject]
    public IGameCommand GameCommand { get; set; }

    [Inject]
    public IAdvertismentCommand AdvertismentCommand { get; set; }

    [Inject]
    public IPurchaseCommand PurchaseCommand { get; set; }

    [Inject]
    public ICharacterListener CharacterListener { get; set; }

    public override MenuState State {
        get {
            return MenuState.Character;
        }
    }

    public void DisplayMain() {
        Close(MenuState.Character, true);
        DisplayAdditive(MenuState.Main, true);
        ExecuteTransition();
        PlaySound(SoundState.Display);
    }

    public void DisplayGame() {
        Close(MenuState.Character, true);
        DisplayAdditive(MenuState.Game, true);
        ExecuteTransition();

        // The game is started after the panel switch has been queued and run.
        GameCommand.Start();

        PlaySound(SoundState.GameStart);
    }

    /// <summary>
    /// Ownership is not checked here; DisplayInfo shows the select controls only for an owned
    /// character.
    /// </summary>
    public void Select() {
        CharacterItem item = GetCharacter(characterIndex);
        String characterID = item.GetID();
        CharacterCommand.Select(characterID);

        DisplayGame();

        PlaySound(SoundState.Click);
    }

    /// <summary>
    /// An owned character is selected and the game starts; otherwise a purchase is requested, and
    /// the screen is refreshed later through CharacterListener.onBuy.
    /// </summary>
    public void Buy() {
        CharacterItem item = GetCharacter(characterIndex);
        String characterID = item.GetID();
        Boolean isOwned = CharacterData.CheckOwned(characterID);
        if (isOwned) {
            CharacterCommand.Select(characterID);
            DisplayGame();
        }
        else {
            CharacterCommand.Buy(characterID);
        }

        PlaySound(SoundState.Click);
    }

    /// <summary>
    /// Same logic as Buy(), but keyed by ID rather than by the highlighted index; Load hands this
    /// to each item as its callback.
    /// </summary>
    public void Buy(String characterID) {
        Boolean isOwned = CharacterData.CheckOwned(characterID);
        if (isOwned) {
            CharacterCommand.Select(characterID);
            DisplayGame();
        }
        else {
            CharacterCommand.Buy(characterID);
        }

        PlaySound(SoundState.Click);
    }

    public void Restore() {
        PurchaseCommand.Restore();
        PlaySound(SoundState.Click);
    }

    public void NoAds() {
        AdvertismentCommand.NoAds();
        PlaySound(SoundState.Click);
    }

    /// <summary>
    /// For example, with index 2 while 0 is highlighted: item 0 shrinks, item 2 grows,
    /// characterIndex becomes 2 and the info is redrawn with a slide sound. Passing the current
    /// index does nothing, not even the sound.
    /// </summary>
    public void Select(Int32 index) {
        Boolean isNewIndex = (index != characterIndex);
        if (isNewIndex) {
            SizeDown(characterIndex);
            SizeUp(index);

            characterIndex = index;
            DisplayInfo();

            PlaySound(SoundState.Slide);
        }
    }


    protected override void OnBackButton() {
        DisplayMain();
    }


    /// <summary>
    /// Load must come first, since listener callbacks redraw from the characters list.
    /// </summary>
    [PostConstruct]
    public void PostConstruct() {
        Load();
        Listen();
    }

    private void Load() {
        Int32 current = CharacterData.GetCurrentCount();
        Int32 total = CharacterData.GetTotalCount();
        count.text = String.Format("{0}/{1}", current, total);

        List<String> characterIDs = CharacterData.GetAllCharacterIDs();
        characters = new List<CharacterItem>();
        foreach (var characterID in characterIDs) {
            CharacterItem item = Instantiate(characterPrefab);
            Sprite icon = CharacterData.GetIcon(characterID);
            Boolean isOwned = CharacterData.CheckOwned(characterID);

            item.SetID(characterID);
            item.SetIcon(icon);
            item.SetLockActive(!isOwned);
            // Each item reports back through Buy, so tapping an item buys or selects it by its own
            // ID.
            item.SetCallback(Buy);

            characters.Add(item);
            characterScroll.AddItem(item);
        }

        // With no character IDs, the list is empty and GetCharacter(0) throws here.
        DisplayInfo();
        SizeUp(characterIndex);
    }

    private void Listen() {
        CharacterListener.onBuy += OnBuyCharacter;
        CharacterListener.onAdd += OnAddCharacter;
    }

    /// <summary>
    /// Buying or adding a character can change the ownership of any item, so both events refresh
    /// every icon and not only the highlighted one.
    /// </summary>
    private void OnBuyCharacter() {
        DisplayIcon();
        DisplayInfo();
    }

    private void OnAddCharacter() {
        DisplayIcon();
        DisplayInfo();
    }

    /// <summary>
    /// Every value is read fresh from CharacterData, so the panel follows the current ownership.
    /// The price and select containers are always shown one at a time, never both.
    /// </summary>
    private void DisplayInfo() {
        CharacterItem item = GetCharacter(characterIndex);
        String characterID = item.GetID();

        Sprite icon = CharacterData.GetIcon(characterID);
        Boolean isOwned = CharacterData.CheckOwned(characterID);
        String title = CharacterData.GetTitle(characterID);
        String price = CharacterData.GetPrice(characterID);
        Int32 current = CharacterData.GetCurrentCount();
        Int32 total = CharacterData.GetTotalCount();

        item.SetIcon(icon);
        item.SetLockActive(!isOwned);

        this.title.text = title;
        this.price.text = price;
        this.count.text = String.Format("{0}/{1}", current, total);

        priceContainer.SetActive(!isOwned);
        selectContainer.SetActive(isOwned);
    }

    private void DisplayIcon() {
        foreach (var item in characters) {
            String characterID = item.GetID();
            Sprite icon = CharacterData.GetIcon(characterID);
            Boolean isOwned = CharacterData.CheckOwned(characterID);

            item.SetIcon(icon);
            item.SetLockActive(!isOwned);
        }
    }

    private void SizeUp(Int32 index) {
        CharacterItem item = GetCharacter(index);
        item.SizeUp();
    }

    private void SizeDown(Int32 index) {
        CharacterItem item = GetCharacter(index);
        item.SizeDown();
    }

    /// <summary>
    /// A plain list index, which throws ArgumentOutOfRangeException for an index outside the list.
    /// </summary>
    private CharacterItem GetCharacter(Int32 index) {
        return characters[index];
    }
}
