/*
 * Checks the first start: the visible menus, the menu registered for each state, the service lines
 * written at launch and the default stats; and that an inactive manager produces no output at all.
 */
using System;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void StartShowsTheStartUpMenusAndRunsTheTools()
	{
		string start = Run("wait 1", "show");
		Assert.Contains("[Location]", start);
		Assert.Contains("[Main] Title \"Tap to play\"", start);
		foreach (MenuState state in Enum.GetValues(typeof(MenuState)))
		{
			Assert.Equal(state, Host.GetMenu(state).State);
		}
		foreach (string line in new[] { "[music] music", "[ads] banner shown", "[ads] show interstitial (launch)", "[social] signed in", "[attribution] app launch" })
		{
			Assert.Contains(line, start);
		}
		new SaveController().Load("StatsModel", out StatsModel stats);
		// With no conversion data the media source is organic and the campaign is none; the tuple
		// lists media source first.
		Assert.Equal(("organic", "none"), (stats.mediaSource, stats.campaign));
	}

	[Fact]
	public void InactiveManagerStaysInert()
	{
		Scene.Set(Host.Manager, "active", false);
		Assert.Equal("", Run("wait 1", "show"));
	}
}
