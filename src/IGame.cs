/// <summary>
/// Game contracts: commands that start, score and end a run, queries of its state, and an event for
/// each change. GameController implements all three.
/// </summary>
public interface IGameCommand {
	void Start();
	void Restart();
	void IncrementScore();
	void IncrementCandy();
	void Miss();
	void Exit();
	void CompleteTutorial();
	void ResetTutorial();
}

public interface IGameData {
	int GetScore();
	int GetCandy();
	bool CheckOver();
	bool CheckBestScore();
	bool CheckTutorial();
}

public interface IGameListener {
	event Event onStart;
	event Event onRestart;
	event Event onFinish;
	event Event onExit;
	event Event onScore;
	event Event onCandy;
}
