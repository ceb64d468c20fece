/*
 * Plays runs in the hosted scene and checks scoring, candy, the end of a run, pausing, the
 * tutorial, sound and generator speed. It then tests HouseGenerator and Trigger on objects built
 * in the test itself. Score and candy are counted from the sound lines each event prints. Several
 * tests bypass the host and call the game's command and data objects directly, where the score
 * counts only between Start and the end of the run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : Play
{
	private GameMenu Game => Menu<GameMenu>(MenuState.Game);

	/// <summary>
	/// Counts output lines whose trimmed text equals one of the given lines, so a line is matched
	/// however it is indented.
	/// </summary>
	private static int Count(string text, params string[] lines)
	{
		return text.Split('\n').Count(line => lines.Contains(line.Trim()));
	}

	private static T Find<T>() where T : Component
	{
		// Gives the first live object's component of type T. First throws when no object carries
		// one.
		return Engine.Objects.Select(obj => obj.GetComponent<T>()).First(found => found != null);
	}

	[Fact]
	public void RunScoresAndTakesCandyUntilAChimneyPassesUnserved()
	{
		SkipTutorial();
		Run("wait 1", "click Main StartGame", "wait 0.5");
		// Five aims half a second apart. At least three must land in chimneys and one must take
		// candy, and the game screen must show the same counts as the sound lines.
		string run = Run("aim", "wait 0.5", "aim", "wait 0.5", "aim", "wait 0.5", "aim", "wait 0.5", "aim", "wait 0.5", "show");
		int score = Count(run, "[sound] chimney"), candy = Count(run, "[sound] candy", "[sound] lepricon");
		Assert.True(score >= 3 && candy >= 1, run);
		Assert.Contains($"[Game] score \"{score}\", candy \"{candy}\"", run);

		// Without more aims, a chimney passes unserved within 15 s. That ends the run and records
		// its score as the new best.
		string end = Run("wait 15", "show");
		Assert.Contains("[sound] gameover", end);
		Assert.Contains($"bestScore \"{score}\"", end);
		Assert.DoesNotContain("[Game]", end);
	}

	[Fact]
	public void GiftOnTheGroundEndsTheRunAndThenNothingPauses()
	{
		SkipTutorial();
		Run("wait 1", "click Main StartGame", "wait 0.5");
		// A gift dropped with no aim ends the run. After that, losing focus opens no pause screen.
		string end = Run("click Game Gift", "wait 1", "focus off", "wait 0.5", "show");
		Assert.Contains("[sound] gameover", end);
		Assert.DoesNotContain("[Game]", end);
		Assert.DoesNotContain("[Pause]", end);
	}

	[Fact]
	public void TutorialFreezesOnEachStepUntilATapAndTheLeprechaunCompletesIt()
	{
		Assert.Contains("Help \"Tap to drop a gift into the chimney\"", Run("wait 1", "click Main StartGame", "wait 8", "show"));
		// Each tutorial help step freezes time at scale 0, and the tap that drops the gift sets it
		// back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("score \"1\", candy \"0\"", Run("click Game Gift", "wait 0.5", "show"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Help \"Gifts in a chimney take the candy on its roof\"", Run("wait 8", "show"));
		Assert.Contains("score \"2\", candy \"1\"", Run("click Game Gift", "wait 0.5", "show"));
		// The tutorial flag stays on until the leprechaun step is shown, then turns off. The
		// restart below reads it as off too, so the change was saved.
		Assert.True(Game.GameData.CheckTutorial());
		Assert.Contains("Help \"Hit the leprechaun for candy\"", Run("wait 8", "show"));
		Assert.False(Game.GameData.CheckTutorial());
		Assert.Contains("candy \"2\"", Run("click Game Gift", "wait 0.5", "show"));

		Restart();
		Run("wait 1");
		Assert.False(Game.GameData.CheckTutorial());
		// Help opened from settings replays the first tutorial step even after the tutorial is
		// done.
		string help = Run("click Main DisplaySettings", "wait 1", "click Settings DisplayHelp", "wait 8", "show");
		Assert.Contains("Help \"Tap to drop a gift into the chimney\"", help);
	}

	[Fact]
	public void PauseByBackOrFocusThenResumeRestartMuteAndExit()
	{
		SkipTutorial();
		Run("wait 1", "click Main StartGame", "aim", "wait 0.5");
		// During a run, back opens the pause screen and stops time, and a second back closes it
		// and restarts time. Losing focus also opens the pause screen.
		Assert.Contains("[Pause]", Run("back", "wait 0.5", "show"));
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("[Pause]", Run("back", "wait 0.5", "show"));
		Assert.Equal(1f, Time.timeScale);

		Assert.Contains("[Pause]", Run("focus off", "wait 0.5", "show"));
		string restart = Run("click Pause DisplayGame", "wait 0.5", "show");
		Assert.DoesNotContain("[Pause]", restart);
		Assert.Contains("[Game] score \"0\"", restart);

		PauseMenu pause = Menu<PauseMenu>(MenuState.Pause);
		Assert.DoesNotContain("[sound]", Run("pause on", "wait 0.5", "click Pause Mute"));
		Assert.Equal("sound-off", Scene.Get<UnityEngine.UI.Image>(pause, "sound").sprite.name);

		string main = Run("click Pause DisplayMain", "wait 1", "show");
		Assert.Contains("[Main]", main);
		Assert.DoesNotContain("[Game]", main);
		// Leaving for the main menu from pause reports no score to the social platform and puts
		// time back to normal.
		Assert.DoesNotContain("[social] score", main);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void NoPauseDuringTheTutorial()
	{
		Assert.DoesNotContain("[Pause]", Run("wait 1", "click Main StartGame", "wait 1", "back", "focus off", "wait 0.5", "show"));
	}

	[Fact]
	public void SoundsTakeAFreeSourceAndFollowMuteAndAdAudio()
	{
		Assert.Contains("[music] music", Run("wait 1", "click Main DisplaySettings", "wait 1"));
		AudioSource[] sources = Scene.Get<AudioSource[]>(Find<SoundManager>(), "sources");
		AudioSource music = Scene.Get<AudioSource>(Find<MusicManager>(), "source");

		Assert.DoesNotContain("[sound]", Run("click Settings Mute", "wait 1"));
		// Mute silences the music source and every sound source together. Unmuting plays the click
		// and restarts the music.
		Assert.True(music.mute && sources.All(source => source.mute));
		string unmute = Run("click Settings Mute", "wait 1");
		Assert.Contains("[sound] click", unmute);
		Assert.Contains("[music] music", unmute);

		Assert.Contains("[sound] gamestart", Run("click Settings DisplayHelp"));
		// After these sounds, the first two sources are still playing and the third is free.
		Assert.Equal(new[] { true, true, false }, sources.Select(source => source.isPlaying));

		List<(float, float)> heard = new List<(float, float)>();
		Menu<PauseMenu>(MenuState.Pause).MusicListener.onVolume += () => heard.Add((music.volume, sources[2].volume));
		Menu<MainMenu>(MenuState.Main).AdvertismentCommand.ShowInterstitial();
		// While the interstitial ad shows, music and sound volume drop to 0, and afterwards they
		// return to 1. Each change raises onVolume once, giving exactly two entries.
		Assert.Equal(new[] { (0f, 0f), (1f, 1f) }, heard);
	}

	[Fact]
	public void RunCountsOnlyWhileOnAndMissRecordsItBeforeFinishButExitDoesNot()
	{
		Run("wait 1");
		IGameCommand game = Game.GameCommand;
		IGameData data = Game.GameData;
		IPlayerData player = Game.PlayerData;
		game.IncrementScore();
		game.IncrementCandy();
		// Before Start no run is on, so neither increment counts.
		Assert.Equal((0, 0), (data.GetScore(), player.GetCandy()));

		game.Start();
		game.IncrementScore();
		game.IncrementScore();
		game.IncrementCandy();
		// Candy taken in a run reaches the player's candy at once. Restart zeroes the run's score
		// and candy and the score text.
		Assert.Equal((2, 1, 1, "2"), (data.GetScore(), data.GetCandy(), player.GetCandy(), Scene.Get<UnityEngine.UI.Text>(Game, "score").text));
		game.Restart();
		Assert.Equal((0, 0, "0"), (data.GetScore(), data.GetCandy(), Scene.Get<UnityEngine.UI.Text>(Game, "score").text));

		game.IncrementScore();
		game.IncrementScore();
		string finished = "";
		Game.GameListener.onFinish += () => finished += $"{player.GetBestScore()} {player.GetTotalScore()} {player.GetGameCount()} {data.CheckOver()};";
		game.Miss();
		game.Miss();
		game.IncrementScore();
		// The first Miss ends the run: the finish listener sees best 2, total 2, one game and the
		// run over. The second Miss and the later increment add nothing, and the score stays 2.
		Assert.Equal(("2 2 1 True;", 2), (finished, data.GetScore()));

		game.Start();
		game.IncrementScore();
		game.Exit();
		// Exit ends the run without recording it. Best, total and game count stay as the earlier
		// finish left them, and the run is still over.
		Assert.Equal((2, 2, 1, true), (player.GetBestScore(), player.GetTotalScore(), player.GetGameCount(), data.CheckOver()));
	}

	[Fact]
	public void GeneratorsSpeedUpDuringARunAndHoldWhenItEnds()
	{
		SkipTutorial();
		Run("wait 1", "click Main StartGame", "wait 1");
		Generator houses = Scene.Get<List<Generator>>(Game, "generators")[0];
		float speed = Scene.Get<float>(houses, "speed");
		Run("wait 5");
		// Speed rises by 300 × 0.02 = 6 a second, so by 30 over five seconds. Both values are
		// rounded to one decimal place before comparing.
		Assert.Equal(5f * 300f * 0.02f, Scene.Get<float>(houses, "speed") - speed, 1);

		Run("back", "wait 0.5", "click Pause DisplayMain", "wait 0.5");
		speed = Scene.Get<float>(houses, "speed");
		Run("wait 2");
		// Once the run has ended, the generator's speed holds.
		Assert.Equal(speed, Scene.Get<float>(houses, "speed"));
	}

	[Fact]
	public void TutorialHousesSpeedUpAtTheSameRateOnceTheQueueIsSpent()
	{
		Run("wait 1", "click Main StartGame", "wait 4", "click Game Gift", "wait 0.1");
		Generator houses = Scene.Get<List<Generator>>(Game, "generators")[0];
		float speed = Scene.Get<float>(houses, "speed");
		Run("wait 1");
		Assert.Equal(1f, Time.timeScale);
		// After the tap at 4 s answers the first step and the queue of tutorial houses is spent,
		// the houses gain the same 6 a second as in a plain run.
		Assert.Equal(300f * 0.02f, Scene.Get<float>(houses, "speed") - speed, 1);
	}

	[Theory]
	[InlineData(1f, true, "C Cc C - Cc C")]
	[InlineData(0f, true, "- - C - - C")]
	[InlineData(1f, false, "- - - - - -")]
	public void HousesGetChimneysByChanceAndStreaksAndCandyEveryFewChimneys(float chance, bool time, string expected)
	{
		Run("wait 0.1");
		// Works on a copy of the north location's first generator, so the chance fields can be
		// changed without touching the original object.
		HouseGenerator houses = (HouseGenerator)Object.Instantiate(Game.LocationData.GetGenerators("north")[0]);
		Scene.Fill(houses, ("chimneyChance", chance), ("candyChance", chance), ("chimneyTime", time));
		IEnumerable<string> made = Enumerable.Range(0, 6).Select(i => houses.Generate()).Select(house =>
			(house.GetComponentInChildren<ChimneyView>() != null ? "C" : "-") + (house.GetComponentInChildren<CandyView>() != null ? "c" : ""));
		// The cases fit these streak rules: three chimneys in a row force a plain house, two plain
		// houses in a row force a chimney, and candy sits on every second chimney even at chance
		// 1. With chimneyTime off, no house gets a chimney.
		Assert.Equal(expected, string.Join(" ", made));
	}

	[Fact]
	public void TriggerFiresOnMatchingHitsAfterItsCounterThenCountsAgain()
	{
		GameObject obj = new GameObject("Trigger");
		Trigger trigger = obj.AddComponent<Trigger>();
		// Only the gift layer is in the mask, with a counter of 2.
		Scene.Fill(trigger, ("layerMask", (LayerMask)(1 << Scene.GiftLayer)), ("onTrigger", new Trigger.TriggerEvent()), ("counter", 2));
		string fired = "";
		trigger.OnTrigger.AddListener((self, target) => fired += target.name);
		obj.SetActive(false);
		obj.SetActive(true);
		GameObject gift = new GameObject("g") { layer = Scene.GiftLayer }, other = new GameObject("x") { layer = Scene.ChimneyLayer };
		BoxCollider2D hit = gift.AddComponent<BoxCollider2D>(), miss = other.AddComponent<BoxCollider2D>();
		foreach (BoxCollider2D box in new[] { hit, hit, miss, hit, hit, hit, hit })
		{
			obj.SendMessage("OnTriggerEnter2D", box);
		}
		// Six matching hits fire twice, and the chimney-layer box never fires.
		Assert.Equal("gg", fired);
	}
}
