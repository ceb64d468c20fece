/// <summary>
/// One run at a time: score and candy count while it is on, and a miss records it on the player.
/// </summary>
public class GameController : IGameData, IGameCommand, IGameListener
{
	private const string GameModel = "GameModel";

	/// <summary>
	/// Null until PostConstruct calls Load; every getter and command reads it.
	/// </summary>
	private GameModel gameModel;

	private Event startEvent = () => {};
	private Event restartEvent = () => {};
	private Event finishEvent = () => {};
	private Event exitEvent = () => {};
	private Event scoreEvent = () => {};
	private Event candyEvent = () => {};

	public event Event onStart
	{
		add { startEvent += value; }
		remove { startEvent -= value; }
	}

	public event Event onRestart
	{
		add { restartEvent += value; }
		remove { restartEvent -= value; }
	}

	public event Event onFinish
	{
		add { finishEvent += value; }
		remove { finishEvent -= value; }
	}

	public event Event onExit
	{
		add { exitEvent += value; }
		remove { exitEvent -= value; }
	}

	public event Event onScore
	{
		add { scoreEvent += value; }
		remove { scoreEvent -= value; }
	}

	public event Event onCandy
	{
		add { candyEvent += value; }
		remove { candyEvent -= value; }
	}

	[Inject]
	public IPlayerData PlayerData { get; set; }

	[Inject]
	public IPlayerCommand PlayerCommand { get; set; }

	[Inject]
	public ISaveCommand SaveCommand { get; set; }

	public int GetScore()
	{
		return gameModel.score;
	}

	public int GetCandy()
	{
		return gameModel.candy;
	}

	public bool CheckOver()
	{
		return gameModel.over;
	}

	public bool CheckBestScore()
	{
		return PlayerData.CheckRecord();
	}

	public bool CheckTutorial()
	{
		return gameModel.tutorial;
	}

	public void Start()
	{
		// The run is reset before the events fire, so handlers read a score and candy of zero;
		// onScore and onCandy follow to refresh those displays.
		NewRun();
		startEvent();
		scoreEvent();
		candyEvent();
	}

	public void Restart()
	{
		NewRun();
		restartEvent();
		scoreEvent();
		candyEvent();
	}

	public void IncrementScore()
	{
		// After a miss or an exit the run is over, and further points are ignored until Start or
		// Restart.
		if (!gameModel.over)
		{
			gameModel.score++;
			scoreEvent();
		}
	}

	public void IncrementCandy()
	{
		if (!gameModel.over)
		{
			gameModel.candy++;
			// Each candy is added to the player's total at once, so it is kept even if the run
			// ends by Exit.
			PlayerCommand.AddCandy(1);
			candyEvent();
		}
	}

	public void Miss()
	{
		// The guard ends a run only once: a second miss neither records the score again nor counts
		// another game.
		if (!gameModel.over)
		{
			gameModel.over = true;

			// The player's records take the run first, since the finish handlers read them.
			PlayerCommand.SetBestScore(gameModel.score);
			PlayerCommand.AddTotalScore(gameModel.score);
			PlayerCommand.IncrementGameCount();

			finishEvent();
		}
	}

	public void Exit()
	{
		// Ends the run without recording its score or counting a game, and raises onExit instead
		// of onFinish.
		gameModel.over = true;
		exitEvent();
	}

	public void CompleteTutorial()
	{
		gameModel.tutorial = false;
		// Saved at once, so the tutorial state holds across launches.
		Save();
	}

	public void ResetTutorial()
	{
		gameModel.tutorial = true;
		Save();
	}

	[PostConstruct]
	public void PostConstruct()
	{
		Load();
	}

	private void Load()
	{
		bool loaded = SaveCommand.Load(GameModel, out gameModel);

		if (!loaded)
		{
			gameModel = new GameModel();
			// A fresh model starts with the tutorial on, as GameModel sets it.
			Save();
		}

		// No run is on until Start.
		gameModel.over = true;
	}

	private void Save()
	{
		SaveCommand.Save(GameModel, gameModel);
	}

	private void NewRun()
	{
		// Leaves the tutorial flag untouched.
		gameModel.score = 0;
		gameModel.candy = 0;
		gameModel.over = false;
	}
}
