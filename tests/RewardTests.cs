/*
 * Covers the three reward paths (score gift, candy prize and bonus) through their reward screens,
 * plus the WeightList draw behind each reward. Given.Only narrows a config's items to one type, so
 * a draw has a fixed outcome. Gift and Bonus items are assigned directly, while Prize items are
 * set through Scene.Set. Opens are called on each menu's command object, and the results are read
 * back through player and character data.
 */
using System.Linq;
using Assets.Source.SaveController;
using UnityEngine;
using Xunit;

public class RewardTests : Play
{
	[Theory]
	[InlineData("DisplayMain", "[Main]")]
	[InlineData("DisplayLose", "[Lose]")]
	[InlineData("DisplayCharacter", "[Character]")]
	public void ScoreGiftOpensOnTheRewardScreenAndMovesOn(string button, string next)
	{
		// A total of 9 plus the run's one point reaches the first gift at 10. A best of 100 keeps
		// the run from being a record, so the gift screen comes first.
		Given.Player(best: 100, total: 9);
		Assert.Contains("[Gift]", Run(Given.OnePointRun.Append("show").ToArray()));
		Assert.Contains("[GiftReward] title \"Bag of candy\", candy \"20\"", Run("click Gift Open", "wait 1", "show"));
		string left = Run("click GiftReward " + button, "wait 1", "show");
		Assert.Contains(next, left);
		Assert.DoesNotContain("[GiftReward]", left);
	}

	[Fact]
	public void CandyPrizeSpendsTheCandyShowsTheRewardSharesAndGoesBack()
	{
		// A best of 100 avoids the record screen, and 30 candy is exactly one prize's cost, so the
		// prize screen is the first one shown.
		Given.Player(best: 100, candy: 30);
		Assert.Contains("[Prize] candy \"30\", requireCandy \"OPEN 30\"", Run(Given.OnePointRun.Append("show").ToArray()));
		Assert.Contains("[PrizeReward] title \"Chest of candy\", candy \"50\"", Run("click Prize Open", "wait 1", "show"));
		Assert.Contains("unlocked a new character! Download for free at http://download.example/app\" with image", Run("click PrizeReward Share", "wait 0.1"));
		string left = Run("click PrizeReward DisplayLose", "wait 1", "show");
		// Candy 50 after spending all 30 means the chest added 50 (30 − 30 + 50).
		Assert.Contains("[Lose] score \"SCORE: 1\", bestScore \"BEST SCORE: 100\", candy \"50\"", left);
		Assert.DoesNotContain("[PrizeReward]", left);
	}

	[Fact]
	public void DrawsFollowTheWeightsAndNeverPickZeroOrLess()
	{
		WeightItem Item(string key, float weight) => Scene.Fill(new WeightItem(), ("key", key), ("weight", weight));
		WeightList list = new WeightList(new[] { Item("none", 0f), Item("a", 3f), Item("minus", -5f), Item("b", 1f) });
		Random.InitState(3);
		// With weights 3 and 1, "a" gets three quarters of the 8000 draws, about 6000. The fixed
		// seed keeps the count inside 5800 to 6200. Zero and negative weights never come up.
		var counts = Enumerable.Range(0, 8000).Select(_ => list.Get().Key).GroupBy(k => k).ToDictionary(g => g.Key, g => g.Count());
		Assert.Equal(new[] { "a", "b" }, counts.Keys.OrderBy(k => k));
		Assert.InRange(counts["a"], 5800, 6200);
		// A list with no positive weight draws null rather than an item.
		Assert.Null(new WeightList(new[] { Item("none", 0f) }).Get());
	}

	[Fact]
	public void GiftThresholdRisesByRequireScoreAndEachCrossingGivesOneGift()
	{
		Given.Player(total: 9);
		Given.Config.Gift.Items = Given.Only(Given.Config.Gift.Items, "money");
		Run("wait 1");
		GiftMenu menu = Menu<GiftMenu>(MenuState.Gift);
		IPlayerData player = Menu<LoseMenu>(MenuState.Lose).PlayerData;
		menu.GiftCommand.Open();
		// At a total of 9 the first threshold is not yet reached, so Open gives no candy.
		Assert.Equal((false, 0), (menu.GiftData.CheckGift(), player.GetCandy()));

		((IPlayerCommand)player).AddTotalScore(16);
		Assert.Equal(5, menu.GiftData.GetProgress());
		// A total of 25 has passed two thresholds. The first Open gives 20 candy and raises the
		// requirement from 10 to 20. The second gives 20 more and raises it to 30. The third finds
		// 25 short of 30 and changes nothing.
		foreach ((int candy, int require) in new[] { (20, 20), (40, 30), (40, 30) })
		{
			menu.GiftCommand.Open();
			Assert.Equal((candy, require), (player.GetCandy(), menu.GiftData.GetRequireScore()));
		}
		Assert.False(menu.GiftData.CheckGift());
		Restart();
		Run("wait 1");
		// The raised threshold is saved, so a restart on the same save still reads 30.
		Assert.Equal(30, Menu<GiftMenu>(MenuState.Gift).GiftData.GetRequireScore());
	}

	[Theory]
	[InlineData(35, 55)]
	[InlineData(29, 29)]
	public void PrizeSpendsRequireCandyOnlyWhenThereIsEnough(int candy, int after)
	{
		Given.Player(candy: candy);
		Scene.Set(Given.Config.Prize, "items", Given.Only(Given.Config.Prize.Items, "money"));
		Run("wait 1");
		Menu<PrizeMenu>(MenuState.Prize).PrizeCommand.Open();
		Assert.Equal(after, Menu<PrizeMenu>(MenuState.Prize).PlayerData.GetCandy());
	}

	[Theory]
	[InlineData(MenuState.GiftReward, 30)]
	[InlineData(MenuState.PrizeReward, 0)]
	[InlineData(MenuState.BonusReward, 30)]
	public void CharacterRewardIsAddedAndSelectedOnItsRewardScreen(MenuState reward, int candy)
	{
		// A total of 10 and 30 candy make the gift and the prize both available. With
		// character-only item lists, each draw can only give the snowman.
		Given.Player(total: 10, candy: 30);
		new SaveController().Save("BonusModel", new BonusModel());
		DataConfig config = Given.Config;
		config.Gift.Items = Given.Only(config.Gift.Items, "character");
		config.Bonus.Items = Given.Only(config.Bonus.Items, "character");
		Scene.Set(config.Prize, "items", Given.Only(config.Prize.Items, "character"));
		Run("wait 1");
		switch (reward)
		{
			case MenuState.GiftReward: Menu<GiftMenu>(MenuState.Gift).GiftCommand.Open(); break;
			case MenuState.PrizeReward: Menu<PrizeMenu>(MenuState.Prize).PrizeCommand.Open(); break;
			default: Menu<BonusMenu>(MenuState.Bonus).BonusCommand.Open(); break;
		}
		GameMenu game = Menu<GameMenu>(MenuState.Game);
		// Only the prize takes candy (30 to 0). The gift and bonus leave it at 30. In every case
		// the snowman ends up owned and selected.
		Assert.Equal(("snowman", true, candy), (game.CharacterData.GetCharacterID(), game.CharacterData.CheckOwned("snowman"), game.PlayerData.GetCandy()));
		Menu menu = Menu<Menu>(reward);
		// Character rewards show the character's title and hide the candy container.
		Assert.Equal("Snowman", Scene.Get<UnityEngine.UI.Text>(menu, "title").text);
		Assert.False(Scene.Get<GameObject>(menu, "candyContainer").activeSelf);
	}
}
