/*
 * Plays one-point runs and checks the screens after the finish: the lose screen and its buttons,
 * the best-score screen, and that only the first of record, gift, prize or lose is shown. The
 * Given helpers write saves before the first frame, so the start reads them. The last tests use
 * LoseMenu's data objects to check the countdown texts and the record flag, and that the best
 * score survives a restart.
 */
using System.Linq;
using Assets.Source.SaveController;
using UnityEngine;
using Xunit;

/// <summary>
/// Saves written before the first frame, and the run that scores one point and then lets a chimney pass.
/// </summary>
static class Given
{
	public static readonly string[] OnePointRun = { "wait 1", "click Main StartGame", "wait 1", "aim", "wait 15" };

	public static DataConfig Config => Resources.Load<DataConfig>("DataConfig");

	/// <summary>
	/// Also marks the tutorial done, so a run started afterwards is a plain run with no help steps.
	/// </summary>
	public static void Player(int best = 0, int total = 0, int candy = 0)
	{
		Play.SkipTutorial();
		new SaveController().Save("PlayerModel", new PlayerModel { bestScore = best, totalScore = total, candy = candy });
	}

	/// <summary>
	/// Keeps only the items of one type, so any draw from the result gives that kind of reward.
	/// </summary>
	public static WeightItem[] Only(WeightItem[] items, string type) => items.Where(i => i.Type == type).ToArray();
}

public class LoseTests : Play
{
	[Theory]
	[InlineData("click Lose Restart", "[Game]")]
	[InlineData("back", "[Main]")]
	public void LoseScreenShowsTheRunAndItsButtonsWork(string leave, string next)
	{
		Given.Player(best: 100);
		new SaveController().Save("AdvertismentModel", new AdvertismentModel { frequency = 2, incentivizedCooldown = 20, interstitialTime = int.MaxValue });
		string lose = Run(Given.OnePointRun.Append("show").ToArray());
		Assert.Contains("[Lose] score \"SCORE: 1\", bestScore \"BEST SCORE: 100\", candy \"0\", gameCandy \"0\", videoReward \"5\"", lose);

		string after = Run("click Lose RewardedVideo", "click Lose Leaderboard", "click Lose Achievements", "click Lose Share", "wait 1", "show");
		Assert.Contains("[ads] show rewarded video", after);
		Assert.Contains("[social] leaderboards UI", after);
		Assert.Contains("[social] achievements UI", after);
		Assert.Contains("score of 100? Download for free at http://download.example/app\" with image", after);
		// The rewarded video added 5 candy. Gift progress 9 and prize progress 25 fit a total of 1
		// (10 − 1) and candy 5 (30 − 5).
		Assert.Contains("candy \"5\", gameCandy \"0\", giftProgress \"9\", prizeProgress \"25\"", after);

		string left = Run(leave, "wait 1", "show");
		Assert.Contains(next, left);
		Assert.DoesNotContain("[Lose]", left);
	}

	[Theory]
	[InlineData("DisplayLose", "[Lose] score \"SCORE: 1\", bestScore \"BEST SCORE: 1\"")]
	[InlineData("DisplayMain", "[Main]")]
	public void NewRecordShowsBestScoreFirstThenSharesAndMovesOn(string button, string next)
	{
		Given.Player();
		string shown = Run(Given.OnePointRun.Append("show").ToArray());
		Assert.Contains("[BestScore] bestScore \"1\"", shown);
		Assert.DoesNotContain("[Lose]", shown);

		Assert.Contains("score of 1? Download for free at http://m.onelink.me/LINK_ID\" with image", Run("click BestScore Share", "wait 0.1"));
		string left = Run("click BestScore " + button, "wait 1", "show");
		Assert.Contains(next, left);
		Assert.DoesNotContain("[BestScore]", left);
	}

	[Theory]
	[InlineData(0, "[BestScore]")]
	[InlineData(100, "[Gift]")]
	public void FinishShowsOnlyTheFirstOfRecordGiftPrize(int best, string first)
	{
		// A total of 9 plus the run's point reaches the gift step at 10, and 30 candy meets the
		// prize. Record, gift and prize are all earned, and the best score decides which comes
		// first.
		Given.Player(best: best, total: 9, candy: 30);
		string shown = Run(Given.OnePointRun.Append("show").ToArray());
		Assert.Contains(first, shown);
		// Passes only when exactly one of the four screen tags appears in the output.
		Assert.Single(new[] { "[BestScore]", "[Gift]", "[Prize]", "[Lose]" }, m => shown.Contains(m));
	}

	[Theory]
	[InlineData(24, 7, "6", "23")]
	[InlineData(20, 60, "10", "30")]
	public void CountdownsShowWhatIsLeftToTheNextGiftAndPrize(int total, int candy, string gift, string prize)
	{
		Given.Player(total: total, candy: candy);
		Run("wait 1");
		LoseMenu lose = Menu<LoseMenu>(MenuState.Lose);
		// The expected texts fit remainders: gift is 10 − total mod 10 (24 gives 6, and 20 gives a
		// full 10), and prize is 30 − candy mod 30 (7 gives 23, and 60 gives 30).
		Assert.Equal(gift, Scene.Get<UnityEngine.UI.Text>(lose, "giftProgress").text);
		Assert.Equal(prize, Scene.Get<UnityEngine.UI.Text>(lose, "prizeProgress").text);
	}

	[Fact]
	public void RecordFlagTellsWhetherTheLastScoreBeatTheBest()
	{
		Run("wait 1");
		LoseMenu lose = Menu<LoseMenu>(MenuState.Lose);
		IPlayerCommand player = (IPlayerCommand)lose.PlayerData;
		// A negative score changes nothing, a first 7 is a record, an equal 7 is not, and a lower
		// 3 leaves the best at 7.
		foreach ((int score, bool record, int best) in new[] { (-2, false, 0), (7, true, 7), (7, false, 7), (3, false, 7) })
		{
			player.SetBestScore(score);
			Assert.Equal((record, best), (lose.GameData.CheckBestScore(), lose.PlayerData.GetBestScore()));
		}
		// A second start on the same save still reads 7, so the best score was written to storage.
		Restart();
		Run("wait 1");
		Assert.Equal(7, Menu<LoseMenu>(MenuState.Lose).PlayerData.GetBestScore());
	}
}
