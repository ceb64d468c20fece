/*
 * Checks that play progress outlives Restart and that saved data reads back. One test plays a
 * session, restarts, and reads the mute, owned characters, location and best score from the next
 * start's menus. Another loads every model through SaveController's generic Load by type name. A
 * third traces SavedValue callbacks across Restart, and the last edits the loaded DataConfig asset
 * with its designer helpers and checks the resulting order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Source.SaveController;
using SA.Android.BillingV3;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : Play
{
	[Fact]
	public void ProgressIsFoundByTheNextStart()
	{
		SkipTutorial();
		AndroidInAppPurchaseManager.MarkPaidForTest(Scene.ElfProduct);
		Run("wait 1", "click Main StartGame", "wait 0.5", "aim", "wait 1", "click Game Gift", "wait 1", "click BestScore DisplayMain", "wait 1");
		Run("click Main DisplayCharacter", "wait 1", "click Character Buy elf", "wait 1", "click Character Buy elf", "wait 1", "back", "wait 1", "click Pause Mute", "click Pause DisplayMain", "wait 1");

		Restart();
		string start = Run("wait 1", "click Main DisplayCharacter", "wait 1", "show", "click Character DisplayMain", "wait 1");
		Assert.DoesNotContain("[music]", start);
		// The count 2/3 shows the elf bought before Restart is still owned, and the music line
		// stays absent because the mute set in the pause menu was kept.
		Assert.Contains("[Character] title \"Santa\", count \"2/3\"", start);
		Assert.Equal("village-sky", Scene.Get<Image>(Menu<LocationMenu>(MenuState.Location), "sky").sprite.name);
		Assert.StartsWith("elf", Scene.Get<CharacterView>(Menu<GameMenu>(MenuState.Game), "character").name);
		Assert.Contains("bestScore \"BEST SCORE: 1\"", Run("click Main StartGame", "wait 0.5", "click Game Gift", "wait 1", "show"));
	}

	/// <summary>
	/// The first start saves every model through SaveController, each readable under its key.
	/// </summary>
	[Fact]
	public void EveryModelIsSavedUnderItsKey()
	{
		Run("wait 1");
		SaveController save = new SaveController();
		Type[] models = { typeof(AdvertismentModel), typeof(BonusModel), typeof(CharacterModel), typeof(GameModel), typeof(GiftModel), typeof(LocationModel),
			typeof(MusicModel), typeof(PlayerModel), typeof(PurchaseModel), typeof(SocialModel), typeof(SoundModel), typeof(StatsModel) };
		foreach (Type model in models)
		{
			// Reflection's Invoke writes the out value back into slot 1 of this array, which is
			// how the loaded model is read after the call; the type name doubles as the save key.
			object[] arguments = { model.Name, null };
			Assert.True((bool)typeof(SaveController).GetMethod("Load").MakeGenericMethod(model).Invoke(save, arguments), model.Name);
			Assert.IsType(model, arguments[1]);
		}
		// An unknown key gives false and leaves the out value null.
		Assert.False(save.Load("NoModel", out PlayerModel none));
		Assert.Null(none);
	}

	[Fact]
	public void SavedValueSubscribeWithInvoke()
	{
		List<int> seen = new List<int>();
		SavedValue<int> value = new SavedValue<int>("Launches", 1).SubscribeWithInvoke(seen.Add);
		value.Value = 5;
		Restart();
		new SavedValue<int>("Launches").SubscribeWithInvoke(seen.Add);
		// SubscribeWithInvoke calls the handler at once: 1 from the default, then 5 from the
		// assignment, then 5 again when the fresh instance after Restart reads the saved value.
		Assert.Equal(new[] { 1, 5, 5 }, seen);
	}

	[Fact]
	public void DesignerActionsOnAssets()
	{
		DataConfig data = Resources.Load<DataConfig>("DataConfig");
		WeightItem[][] before = { data.Gift.Items, data.Bonus.Items, data.Prize.Items };
		data.Gift.RemoveFirst();
		data.Bonus.RemoveFirst();
		data.Prize.RemoveFirst();
		WeightItem[][] after = { data.Gift.Items, data.Bonus.Items, data.Prize.Items };
		for (int i = 0; i < before.Length; i++)
		{
			// RemoveFirst drops only the head: each new array equals the old one minus its first
			// item.
			Assert.Equal(before[i].Skip(1), after[i]);
		}

		AchievementConfig achievement = data.Achievements[0];
		achievement.Switch();
		Assert.Equal("", achievement.ID);

		Generator[] generators = data.Locations[0].Generators;
		HouseGenerator houses = (HouseGenerator)generators[0];
		List<HouseView> prefabs = Scene.Get<List<HouseView>>(houses, "prefabs");
		prefabs.Reverse();
		houses.Sort();
		// Reversing the prefab list first shows that Sort reorders it by name rather than keeping
		// the order it was given.
		Assert.Equal(new[] { "CandyHouse", "House" }, prefabs.Select(p => p.name));

		ImageSequence sequence = Scene.Get<LepriconView>(generators[1], "lepriconPrefab").GetComponent<ImageSequence>();
		Sprite[] sprites = Scene.Get<Sprite[]>(sequence, "sequence");
		Array.Reverse(sprites);
		sequence.Sort();
		Assert.Equal(new[] { "leprechaun-walk-1", "leprechaun-walk-2", "leprechaun-walk-3" }, sprites.Select(s => s.name));
	}
}
