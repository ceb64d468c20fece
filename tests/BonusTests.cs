/*
 * Drives the free bonus gift through host commands and through its command and data objects,
 * checking the due time saved under "BonusModel" against the current Unix time. A default
 * BonusModel, with time 0, is due at once. A time in the future makes the gift cool down first.
 * Leaving and returning focus is checked through the notification lines in the output and through
 * AndroidNotificationManager.Scheduled.
 */
using System;
using Assets.Source.SaveController;
using Xunit;

public class BonusTests : Play
{
	/// <summary>
	/// Whole seconds since the Unix epoch, the scale that the saved BonusModel.time is compared
	/// against below.
	/// </summary>
	private static int Now => (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

	/// <summary>
	/// Reads the due time back from the save, so each check sees what the game wrote to storage and
	/// not only what it holds in memory.
	/// </summary>
	private static int SavedTime()
	{
		new SaveController().Load("BonusModel", out BonusModel model);
		return model.time;
	}

	[Fact]
	public void DueGiftShowsAtStartOpensAndLeavingSchedulesAReminderThatReturnCancels()
	{
		Given.Player();
		new SaveController().Save("BonusModel", new BonusModel());
		Assert.Contains("[Bonus] Title \"Your free gift is here!\"", Run("wait 1", "show"));
		Assert.Contains("[BonusReward] title \"Snowman\"", Run("click Bonus Open", "wait 1", "show"));
		// The reminder is set one cooldown ahead. The cooldown is 60 s here, and 59 is also
		// accepted because a second may tick between the open and leaving.
		Assert.Matches(@"\[notify\] #1 in (59|60) s", Run("focus off"));
		string back = Run("focus on", "wait 1", "show");
		Assert.Contains("[notify] cancel all (1)", back);
		Assert.DoesNotContain("[Bonus]", back);
		Assert.Empty(AndroidNotificationManager.Scheduled);
	}

	[Fact]
	public void GiftStillDueWhenLeavingSchedulesNothingAndShowsAgainOnReturn()
	{
		Given.Player();
		Scene.Set(Given.Config.Bonus, "cooldown", 0);
		Run("wait 1", "click Bonus Open", "wait 1");
		string back = Run("focus off", "focus on", "wait 1", "show");
		Assert.DoesNotContain("[notify] #", back);
		Assert.Contains("[Bonus]", back);
	}

	[Fact]
	public void LeavingWhileTheGiftCoolsDownKeepsItsTimeAndRemindsWhenItIsDue()
	{
		Given.Player();
		int due = Now + 30;
		new SaveController().Save("BonusModel", new BonusModel { time = due });
		string away = Run("wait 1", "focus off", "quit");
		Assert.Equal(due, SavedTime());
		Assert.Matches(@"\[notify\] #1 in (29|30) s", away);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(60, false)]
	public void FirstGiftIsDueOneCooldownAfterInstall(int cooldown, bool due)
	{
		Scene.Set(Given.Config.Bonus, "cooldown", cooldown);
		string shown = Run("wait 1", "show");
		Assert.Equal(due, shown.Contains("[Bonus]"));
		// The first due time is install time plus the cooldown. The two seconds of slack cover the
		// wait and truncation: with cooldown 60, any value from 58 to 60 passes.
		Assert.InRange(SavedTime() - Now, cooldown - 2, cooldown);
	}

	[Fact]
	public void OpenGivesOnlyWhenDueThenStartsTheCooldownFromConfig()
	{
		Given.Player();
		new SaveController().Save("BonusModel", new BonusModel());
		Given.Config.Bonus.Items = Given.Only(Given.Config.Bonus.Items, "money");
		Run("wait 1");
		BonusMenu bonus = Menu<BonusMenu>(MenuState.Bonus);
		IPlayerData player = Menu<LoseMenu>(MenuState.Lose).PlayerData;
		for (int i = 0; i < 2; i++)
		{
			bonus.BonusCommand.Open();
			// The second Open finds the gift no longer due and adds nothing, so the candy stays at
			// 15 from the first open. The due time is still 58 to 60 s ahead.
			Assert.Equal((15, false), (player.GetCandy(), bonus.BonusData.CheckBonusTime()));
			Assert.InRange(SavedTime() - Now, 58, 60);
		}

		Scene.Set(Given.Config.Bonus, "cooldown", 300);
		bonus.BonusCommand.UpdateBonusTime();
		Assert.InRange(SavedTime() - Now, 298, 300);
	}
}
