/// <summary>
/// Player record contracts: commands set, add to or remove from the best score, total score, candy
/// and game count. Queries also give day and session counts and the record and first-session
/// checks. Events fire for each change.
/// </summary>
public interface IPlayerCommand {
	void SetBestScore(int value);
	void AddTotalScore(int value);
	void RemoveTotalScore(int value);
	void SetCandy(int value);
	void AddCandy(int value);
	void RemoveCandy(int value);
	void SetGameCount(int value);
	void AddGameCount(int value);
	void RemoveGameCount(int value);
	void IncrementGameCount();
	void DecrementGameCount();
}

public interface IPlayerData {
	int GetBestScore();
	int GetTotalScore();
	int GetCandy();
	int GetDayCount();
	int GetGameCount();
	int GetSessionCount();
	bool CheckRecord();
	bool CheckFirstSession();
}

public interface IPlayerListener {
	event Event onBestScore;
	event Event onTotalScore;
	event Event onGameCount;
	event Event onCandy;
}
