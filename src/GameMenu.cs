/*
 * Runs the in-game screen: it builds the chosen character and the location's generators, reacts to
 * game lifecycle events, drops gifts when the player acts, and drives a three-step tutorial.
 * PostConstruct runs Load before Listen, so the character and generator list exist before any game
 * event arrives. Start and restart rebuild the generators and begin flight and generation, while
 * finish and exit stop them. Score and candy events refresh the labels. A gift flag acts as a
 * short cooldown, and the tutorial flag together with Time.timeScale holds play on a help panel
 * until the next gift.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameMenu : Menu
{
    [SerializeField]
    private Text score;
    [SerializeField]
    private Text candy;
    [SerializeField]
    private Transform giftRoot;
    [SerializeField]
    private Transform characterRoot;
    [SerializeField]
    private Transform generatorRoot;

    [Header("Tutorial")]
    [SerializeField]
    private GameObject chimneyTurtorial;
    [SerializeField]
    private GameObject chimneyHelp;

    [SerializeField, Space(20f)]
    private GameObject candyTutorial;
    [SerializeField]
    private GameObject candyHelp;

    [SerializeField, Space(20f)]
    private GameObject lepriconTurtorial;
    [SerializeField]
    private GameObject lepriconHelp;

    /// <summary>
    /// True while a gift is on cooldown. Gift sets it and EnableGift clears it 0.1 s later.
    /// </summary>
    private bool gift;
    /// <summary>
    /// While true, Gift does nothing. Tutorial triggers clear it so one gift is allowed, and Gift
    /// then reloads it from GameData.
    /// </summary>
    private bool tutorial;
    /// <summary>
    /// True between start or restart and finish or exit; it gates the automatic pause.
    /// </summary>
    private bool game;

    private CharacterView character;
    private List<Generator> generators;

    [Inject]
    public IGameData GameData { get; set; }
    [Inject]
    public IPlayerData PlayerData { get; set; }
    [Inject]
    public ICharacterData CharacterData { get; set; }
    [Inject]
    public ILocationData LocationData { get; set; }

    [Inject]
    public IGameCommand GameCommand { get; set; }
    [Inject]
    public IGameListener GameListener { get; set; }
    [Inject]
    public ICharacterListener CharacterListener { get; set; }

    public override MenuState State
    {
        get
        {
            return MenuState.Game;
        }
    }

    public void TriggerGift(GameObject trigger, GameObject target)
    {
        // A miss is only reported while the game is still running, but the target object is
        // destroyed either way.
        var over = this.GameData.CheckOver();
        if (!over)
        {
            this.GameCommand.Miss();
            this.PlaySound(SoundState.GameOver);
        }
        
        Destroy(target);
    }

    public void TriggerChimney(GameObject trigger, GameObject target)
    {
        // Same miss rule as TriggerGift, but the target object is left in place.
        var over = this.GameData.CheckOver();
        if (!over)
        {
            this.GameCommand.Miss();
            this.PlaySound(SoundState.GameOver);
        }
    }

    public void Gift()
    {
        var gift = this.CheckGift();
        // For example, during the tutorial the flag stays true until a trigger clears it, so
        // presses before reaching a chimney, candy or leprechaun trigger are ignored.
        if (gift == false && this.tutorial == false)
        {
            this.character.Gift();
            this.DisableGift();
            // DisableHelp restores Time.timeScale to 1 before the Invoke calls. Invoke waits in
            // scaled time, so at a time scale of 0 the gift and the cooldown reset would never
            // arrive.
            this.DisableHelp();
            this.Invoke("CreateGift", 0.1f);
            this.Invoke("EnableGift", 0.1f);
            // Re-reads the tutorial state, so while the tutorial is still pending the next gift is
            // blocked until another trigger fires.
            this.tutorial = this.GameData.CheckTutorial();
        }
    }

    public void DisplayPause()
    {
        // Pause is suppressed during the tutorial, but the display sound plays in both cases.
        var tutorial = this.GameData.CheckTutorial();
        if (tutorial == false)
        {
            this.DisplayAdditive(MenuState.Pause);
        }

        this.PlaySound(SoundState.Display);
    }

    protected override void OnBackButton()
    {
        this.DisplayPause();
    }

    [PostConstruct]
    public void PostConstruct()
    {
        this.Load();
        this.Listen();
    }

	private void Load()
	{
		var characterID = this.CharacterData.GetCharacterID();
		var speed = this.CharacterData.GetSpeed(characterID);
		var minHeight = this.CharacterData.GetMinHeight(characterID);
		var maxHeight = this.CharacterData.GetMaxHeight(characterID);
		var minAngle = this.CharacterData.GetMinAngle(characterID);
		var maxAngle = this.CharacterData.GetMaxAngle(characterID);
		var character = this.CharacterData.GetCharacter(characterID);
		var track = this.CharacterData.GetTrack(characterID);

		this.character = Instantiate(character);
		this.character.transform.SetParent(this.characterRoot, false);
		this.character.SetSpeed(speed);
		this.character.SetHeight(minHeight, maxHeight);
		this.character.SetAngle(minAngle, maxAngle);
		this.character.SetTrack(track);

		// Created here so RemoveGenerator and CreateGenerator have a list to work on at the first
		// start event.
		this.generators = new List<Generator>();
	}

    private void Listen()
    {
        this.GameListener.onStart += this.OnStartGame;
        this.GameListener.onFinish += this.OnFinishGame;
        this.GameListener.onExit += this.OnExitGame;
		this.GameListener.onRestart += this.OnRestartGame;
        this.GameListener.onScore += this.OnScoreChange;
        this.GameListener.onCandy += this.OnCandyChange;

        this.CharacterListener.onSelect += this.OnSelectCharacter;
    }

    private void OnScoreChange()
    {
        var value = this.GameData.GetScore();
        this.score.text = value.ToString();
    }

    private void OnCandyChange()
    {
        var value = this.PlayerData.GetCandy();
        this.candy.text = value.ToString();
    }

    private void OnSelectCharacter()
    {
        // Destroy is deferred until after the current frame's update, so the old character briefly
        // coexists with the new one while the field already points at the new one.
        this.RemoveCharacter();
        this.CreateCharacter();
    }

	private void OnStartGame()
	{
		// Clears leftover gifts and generators from a previous run before building fresh ones for
		// the current location.
		this.RemoveGift ();
		this.RemoveGenerator ();
		this.CreateGenerator ();
        this.StartFly();
        this.StartGenerate();

        // Tutorial mode shows all three trigger objects and blocks gifts until one of them fires.
        var tutorial = this.GameData.CheckTutorial();
        this.tutorial = tutorial;
        this.game = true;
        this.chimneyTurtorial.SetActive(tutorial);
        this.candyTutorial.SetActive(tutorial);
        this.lepriconTurtorial.SetActive(tutorial);
        this.DisableHelp();
	}

	private void OnFinishGame()
	{
		this.Close (MenuState.Game);
        this.StopFly();
        this.StopGenerate();
        this.DisableHelp();
        this.game = false;
	}

	private void OnExitGame()
	{
		this.Close (MenuState.Game);
        this.DisplayAdditive(MenuState.Main);
        this.StopFly();
        this.StopGenerate();
        this.DisableHelp();
        this.game = false;
	}

	private void OnRestartGame()
	{
        // Unlike start, this stops first, because flight and generation are still running from the
        // current game.
        this.StopFly();
        this.StopGenerate();
        this.RemoveGift();
        this.RemoveGenerator();
        this.CreateGenerator();
        this.StartFly();
        this.StartGenerate();

        var tutorial = this.GameData.CheckTutorial();
        this.tutorial = tutorial;
        this.game = true;
        this.chimneyTurtorial.SetActive(tutorial);
        this.candyTutorial.SetActive(tutorial);
        this.lepriconTurtorial.SetActive(tutorial);
        this.DisableHelp();
	}

    private void CreateGenerator()
    {
        var locationID = this.LocationData.GetLocationID();
        var generators = this.LocationData.GetGenerators(locationID);
        foreach (var item in generators)
        {
			var generator = Instantiate(item);
			generator.transform.SetParent(this.generatorRoot, false);

            this.generators.Add(generator);
        }
    }

    private void RemoveGenerator()
    {
        foreach (var item in this.generators)
        {
            Destroy(item.gameObject);
        }
        this.generators.Clear();
    }

    private void StartGenerate()
    {
        // In tutorial mode the generators run their queue instead of normal generation.
        // StopGenerate uses the same check to pick the matching stop call.
        var tutorial = this.GameData.CheckTutorial();

        foreach (var generator in this.generators)
        {
            if(tutorial == true)
            {
                generator.StartQueue();
            }
            else
            {
                generator.StartGenerate();
            }
        }
    }

    private void StopGenerate()
    {
        var tutorial = this.GameData.CheckTutorial();

        foreach (var generator in this.generators)
        {
            if(tutorial == true)
            {
                generator.StopQueue();
            }
            else
            {
                generator.StopGenerate();
            }
        }
    }

    private void StartFly()
    {
        this.character.StartFly();
    }

    private void StopFly()
    {
        this.character.StopFly();
    }

    private void EnableGift()
    {
        this.gift = false;
    }

    private void DisableGift()
    {
        this.gift = true;
    }

    private bool CheckGift()
    {
        return this.gift;
    }

    private void CreateGift()
    {
        var characterID = this.CharacterData.GetCharacterID();
        var position = this.character.GetGiftMount();
        var prefab = this.CharacterData.GetGift(characterID);

        var item = Instantiate(prefab);
		item.transform.SetParent(this.giftRoot, false);
        // The world position is set after parenting, so the gift appears exactly at the
        // character's gift mount whatever the root's transform is.
        item.transform.position = position;
    }

    private void RemoveGift()
    {
        // Destroy is deferred, so removing children while iterating giftRoot does not disturb the
        // loop.
        foreach (Transform child in this.giftRoot)
        {
            Destroy(child.gameObject);
        }
    }

    private void CreateCharacter()
    {
        var characterID = this.CharacterData.GetCharacterID();
        var speed = this.CharacterData.GetSpeed(characterID);
        var minHeight = this.CharacterData.GetMinHeight(characterID);
        var maxHeight = this.CharacterData.GetMaxHeight(characterID);
        var minAngle = this.CharacterData.GetMinAngle(characterID);
        var maxAngle = this.CharacterData.GetMaxAngle(characterID);
        var character = this.CharacterData.GetCharacter(characterID);
        var track = this.CharacterData.GetTrack(characterID);

        this.character = Instantiate(character);
		this.character.transform.SetParent(this.characterRoot, false);
        this.character.SetSpeed(speed);
        this.character.SetHeight(minHeight, maxHeight);
        this.character.SetAngle(minAngle, maxAngle);
        this.character.SetTrack(track);
    }

    private void RemoveCharacter()
    {
		if (this.character != null) 
		{
			Destroy (this.character.gameObject);
		}
    }

    public void ChimneyTutorial(GameObject trigger, GameObject target)
    {
        // Freezing time holds the game on the help panel. The next Gift call runs DisableHelp and
        // restores the time scale.
        Time.timeScale = 0f;
        this.chimneyTurtorial.SetActive(false);
        this.chimneyHelp.SetActive(true);
        this.tutorial = false;
    }

    public void CandyTutorial(GameObject trigger, GameObject target)
    {
        Time.timeScale = 0f;
        this.candyTutorial.SetActive(false);
        this.candyHelp.SetActive(true);
        this.tutorial = false;
    }

    public void LepriconTutorial(GameObject trigger, GameObject target)
    {
        Time.timeScale = 0f;
        this.lepriconTurtorial.SetActive(false);
        this.lepriconHelp.SetActive(true);
        // Only the leprechaun step marks the tutorial as completed in GameData.
        this.GameCommand.CompleteTutorial();
        this.tutorial = false;
    }

    private void DisableHelp()
    {
        Time.timeScale = 1f;
        this.chimneyHelp.SetActive(false);
        this.candyHelp.SetActive(false);
        this.lepriconHelp.SetActive(false);
    }

    private void OnApplicationPause(bool pause)
    {
        // Auto-pauses on backgrounding only during an active game that is neither over nor in the
        // tutorial.
        if(pause == true)
        {
            var over = this.GameData.CheckOver();
            var tutorial = this.GameData.CheckTutorial();
            if(over == false && tutorial == false && this.game == true)
            {
                this.DisplayAdditive(MenuState.Pause);
            }
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        // Losing focus applies the same pause rule as OnApplicationPause.
        if(focus == false)
        {
            var over = this.GameData.CheckOver();
            var tutorial = this.GameData.CheckTutorial();
            if(over == false && tutorial == false && this.game == true)
            {
                this.DisplayAdditive(MenuState.Pause);
            }
        }
    }
}
