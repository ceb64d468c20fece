/*
 * Tests MenuController on its own through a recording IMenu. Each call on it adds D, C or B to its
 * Log, and Done keeps the last callback so a test can end a transition by hand. Menus are
 * registered per state after PostConstruct, which the constructor calls first. The last test uses
 * the hosted game instead.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class MenuTests : Play
{
	private class Screen : IMenu
	{
		public string Log = "";
		public float Depth = -1f;
		public UnityAction Done;
		public MenuState State { get; set; }
		public bool AlwaysOnTop { get; set; }
		public void SetDepth(int value) => Depth = value;
		public void Display() => Log += "D";
		public void Display(UnityAction callback) { Log += "D"; Done = callback; }
		public void Close() => Log += "C";
		public void Close(UnityAction callback) { Log += "C"; Done = callback; }
		public void BackButton() => Log += "B";
	}

	private readonly MenuController menus = new MenuController();

	public MenuTests()
	{
		menus.PostConstruct();
	}

	private Screen Add(MenuState state, bool onTop = false)
	{
		Screen screen = new Screen { State = state, AlwaysOnTop = onTop };
		menus.RegisterMenu(state, screen);
		return screen;
	}

	[Fact]
	public void DisplayStacksClosePopsExclusiveClosesAllAndDepthsFollow()
	{
		Screen main = Add(MenuState.Main), game = Add(MenuState.Game), pause = Add(MenuState.Pause, true);
		int displays = 0, closes = 0;
		menus.onDisplay += () => displays++;
		menus.onClose += () => closes++;
		Assert.Null(menus.GetMenu());
		Assert.Equal(MenuState.Main, menus.GetState());

		// Lose has no registered menu and is passed over. Showing Main a second time does not
		// display it again, so there are three displays. The always-on-top Pause stays highest:
		// main at depth 1, game at 2, pause at 4.
		menus.Display(MenuState.Lose, false);
		menus.Display(MenuState.Pause, false);
		menus.Display(MenuState.Main, false);
		menus.Display(MenuState.Game, false);
		menus.Display(MenuState.Main, false);
		Assert.Equal(("D", 3), (main.Log, displays));
		Assert.Same(game, menus.GetMenu());
		Assert.Equal((4f, 1f, 2f), (pause.Depth, main.Depth, game.Depth));

		// Closing main removes it, and the menus above it move down one: game from 2 to 1, pause
		// from 4 to 3.
		menus.Close(MenuState.Main);
		Assert.Equal(("DC", 3f, 1f), (main.Log, pause.Depth, game.Depth));

		// The exclusive display closes the game and pause menus before showing Main, which then
		// sits alone at depth 0.
		menus.Display(MenuState.Main, true);
		Assert.Equal(("DC", "DC", "DCD", 2), (game.Log, pause.Log, main.Log, closes));
		Assert.Equal((MenuState.Main, 0f), (menus.GetState(), main.Depth));
	}

	[Fact]
	public void TransitionsRunOneAtATimeEachAfterTheLastEnds()
	{
		Screen main = Add(MenuState.Main), game = Add(MenuState.Game), pause = Add(MenuState.Pause);
		menus.Display(MenuState.Main, false);
		// Queued transitions do nothing until ExecuteTransition. Each later one starts only when
		// the menu of the current one calls its Done callback.
		menus.CloseTransition(MenuState.Main);
		menus.DisplayTransition(MenuState.Game, false);
		menus.DisplayTransition(MenuState.Pause, false);
		Assert.Equal("D", main.Log);

		menus.ExecuteTransition();
		Assert.Equal(("DC", ""), (main.Log, game.Log));
		main.Done();
		Assert.Equal(("D", ""), (game.Log, pause.Log));
		game.Done();
		Assert.Equal(("D", MenuState.Pause), (pause.Log, menus.GetState()));
		pause.Done();

		// Unlike Display, a queued display of a shown menu shows it again on top.
		menus.DisplayTransition(MenuState.Game, false);
		menus.ExecuteTransition();
		Assert.Equal(("DD", MenuState.Game, 1f), (game.Log, menus.GetState(), game.Depth));
	}

	[Fact]
	public void BackKeyGoesToTheTopMenuOnly()
	{
		// The first back closes only the top Settings menu and leaves Main. A back with Main alone
		// asks the engine to quit.
		string shown = Run("wait 1", "click Main DisplaySettings", "wait 1", "back", "wait 1", "show");
		Assert.Contains("[Main]", shown);
		Assert.DoesNotContain("[Settings]", shown);
		Assert.False(Engine.QuitRequested);
		Run("back");
		Assert.True(Engine.QuitRequested);
	}
}
