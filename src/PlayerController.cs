/*
 * Keeps the player's persistent stats (best score, total score, candy, game and session counts,
 * signup time) in one PlayerModel, read and written through the injected save command. After
 * injection, PostConstruct loads the model, or creates and saves a new one, then counts a session
 * and stamps the signup time on the first session. Each public mutator clamps its result to zero
 * or more, saves, and only then raises the matching event, so listeners read values that are
 * already persisted.
 */
using UnityEngine;


public class PlayerController : IPlayerData, IPlayerCommand, IPlayerListener
{
    /// <summary>
    /// Serves as the storage key for both loading and saving the model.
    /// </summary>
    const string PlayerModel = "PlayerModel";

    PlayerModel playerModel;

    /// <summary>
    /// Starting each event with an empty delegate lets the mutators invoke it directly, with no
    /// null check, even when nothing has subscribed.
    /// </summary>
    Event bestScoreChanged = delegate { };

    Event totalScoreChanged = delegate { };

    Event gameCountChanged = delegate { };

    Event candyChanged = delegate { };

    public event Event onBestScore
    {
        add { bestScoreChanged += value; }
        remove { bestScoreChanged -= value; }
    }

    public event Event onTotalScore
    {
        add { totalScoreChanged += value; }
        remove { totalScoreChanged -= value; }
    }

    public event Event onGameCount
    {
        add { gameCountChanged += value; }
        remove { gameCountChanged -= value; }
    }

    public event Event onCandy
    {
        add { candyChanged += value; }
        remove { candyChanged -= value; }
    }

    [Inject]
    public ISaveCommand SaveCommand { get; set; }

    public int GetBestScore()
    {
        return playerModel.bestScore;
    }

    public int GetTotalScore()
    {
        return playerModel.totalScore;
    }

    public int GetCandy()
    {
        return playerModel.candy;
    }

    /// <summary>
    /// signupTime holds seconds since the Unix epoch, so rebuilding it from 1970-01-01 and taking
    /// whole Days counts completed days; a signup 36 hours ago gives 1.
    /// </summary>
    public int GetDayCount()
    {
        int signupTime = playerModel.signupTime;

        var now = System.DateTime.UtcNow;
        var epoch = new System.DateTime(1970, 1, 1);
        var signup = epoch.AddSeconds(signupTime);

        return now.Subtract(signup).Days;
    }

    public int GetGameCount()
    {
        return playerModel.gameCount;
    }

    public int GetSessionCount()
    {
        return playerModel.sessionCount;
    }

    public bool CheckRecord()
    {
        return playerModel.record;
    }

    public bool CheckFirstSession()
    {
        return playerModel.sessionCount == 1;
    }

    public void SetBestScore(int value)
    {
        // The record flag is set only on a strict improvement, so a score equal to the previous
        // best does not count as a record.
        int prevBestScore = GetBestScore();

        // record set
        playerModel.record = value > prevBestScore;

        // best needs higher value
        prevBestScore = playerModel.bestScore;
        // Keeps the larger of old and new and never goes below zero; with a best of 10 and a value
        // of 7, the best stays 10 and record is false.
        playerModel.bestScore = Mathf.Max(0, prevBestScore, value);

        Save();

        bestScoreChanged();
    }

    public void AddTotalScore(int value)
    {
        // A negative value can lower the total but not below zero; a total of 5 plus -8 gives 0.
        int total = Mathf.Max(0, playerModel.totalScore + value);
        playerModel.totalScore = total;

        Save();

        totalScoreChanged();
    }

    public void RemoveTotalScore(int value)
    {
        int total = Mathf.Max(0, playerModel.totalScore - value);
        playerModel.totalScore = total;

        Save();

        totalScoreChanged();
    }

    public void SetCandy(int value)
    {
        int candy = Mathf.Max(0, value);
        playerModel.candy = candy;

        Save();

        candyChanged();
    }

    public void AddCandy(int value)
    {
        int candy = Mathf.Max(0, playerModel.candy + value);
        playerModel.candy = candy;

        Save();

        candyChanged();
    }

    public void RemoveCandy(int value)
    {
        int candy = Mathf.Max(0, playerModel.candy - value);
        playerModel.candy = candy;

        Save();

        candyChanged();
    }

    public void SetGameCount(int value)
    {
        int game = Mathf.Max(0, value);
        playerModel.gameCount = game;

        Save();

        gameCountChanged();
    }

    public void AddGameCount(int value)
    {
        int game = Mathf.Max(0, playerModel.gameCount + value);
        playerModel.gameCount = game;

        Save();

        gameCountChanged();
    }

    public void RemoveGameCount(int value)
    {
        int game = Mathf.Max(0, playerModel.gameCount - value);
        playerModel.gameCount = game;

        Save();

        gameCountChanged();
    }

    public void IncrementGameCount()
    {
        int game = Mathf.Max(0, playerModel.gameCount + 1);
        playerModel.gameCount = game;

        Save();

        gameCountChanged();
    }

    public void DecrementGameCount()
    {
        int game = Mathf.Max(0, playerModel.gameCount - 1);
        playerModel.gameCount = game;

        Save();

        gameCountChanged();
    }

    /// <summary>
    /// Runs after injection, so SaveCommand is set before Load uses it.
    /// </summary>
    [PostConstruct]
    public void PostConstruct()
    {
        Load();
    }

    void Load()
    {
        // On a miss, the fresh model below replaces whatever the out parameter received, and it is
        // saved at once so a stored entry exists.
        bool exists = SaveCommand.Load<PlayerModel>(PlayerModel, out playerModel);

        if(!exists)
        {
            playerModel = new PlayerModel();
            Save();
        }

        // Every load counts as one new session.
        Session();
    }

    void Save()
    {
        SaveCommand.Save<PlayerModel>(PlayerModel, playerModel);
    }

    void IncrementSessionCount()
    {
        int session = Mathf.Max(0, playerModel.sessionCount + 1);
        playerModel.sessionCount = session;

        Save();
    }

    void DecrementSessionCount()
    {
        int session = Mathf.Max(0, playerModel.sessionCount - 1);
        playerModel.sessionCount = session;

        Save();
    }

    void Session()
    {
        // Incrementing first means the very first launch reaches a count of 1, which is what
        // CheckFirstSession tests before recording the signup time.
        IncrementSessionCount();

        // first session
        if(CheckFirstSession())
        {
            playerModel.signupTime = GetUnixTime();
            Save();
        }
    }

    int GetUnixTime()
    {
        var now = System.DateTime.UtcNow;
        var epoch = new System.DateTime(1970, 1, 1);
        // The cast drops fractional seconds, which matches the whole-second value GetDayCount adds
        // back.
        return (int) now.Subtract(epoch).TotalSeconds;
    }
}
