/*
 * Exercises the character menu through host commands (clicks, a simulated swipe, store purchases
 * marked paid) and through its ICharacterData and ICharacterCommand objects directly. Santa is the
 * default owned character and the elf is sold under Scene.ElfProduct. The snowman has no price and
 * is added only by command, which sets the "n/3" counts, prices and icons checked below.
 */
using System.Linq;
using SA.Android.BillingV3;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CharacterTests : Play
{
	private CharacterMenu Characters => Menu<CharacterMenu>(MenuState.Character);

	/// <summary>
	/// Clicks the menu's item for the given ID without going through the host, then waits a second
	/// so the menu has redrawn before the next show.
	/// </summary>
	private void Tap(string characterID)
	{
		Host.All<CharacterItem>(Characters.transform).First(i => i.GetID() == characterID).OnPointerClick(new PointerEventData());
		Run("wait 1");
	}

	[Fact]
	public void CharactersBrowseBuyAndStartWithTheirLocation()
	{
		Assert.Contains("[Character] title \"Santa\", count \"1/3\"\n", Run("wait 1", "click Main DisplayCharacter", "wait 1", "show"));

		// A swipe that leaves the scroll at the middle item.
		ScrollView scroll = Scene.Get<ScrollView>(Characters, "characterScroll");
		scroll.OnBeginDrag(new PointerEventData());
		// Of three items, the normalized position 0.5 falls on the middle one, the elf. The end of
		// the drag therefore leaves the elf on show.
		scroll.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.5f;
		scroll.OnDrag(new PointerEventData());
		scroll.OnEndDrag(new PointerEventData());
		Assert.Contains("[Character] title \"Elf\", count \"1/3\", price \"$0.99\"", Run("wait 1", "show"));

		// Without a paid mark the store reports not paid, so the elf stays unowned and keeps its
		// price.
		Assert.Contains("[store] purchase " + Scene.ElfProduct + ": not paid", Run("click Character Buy", "wait 1"));
		Assert.Contains("price \"$0.99\"", Run("show"));

		AndroidInAppPurchaseManager.MarkPaidForTest(Scene.ElfProduct);
		// Once paid, the first tap owns the elf (count 2/3). The second tap on the now-owned elf
		// starts a run with it, in its village location.
		Tap("elf");
		Assert.Contains("[Character] title \"Elf\", count \"2/3\"\n", Run("show"));

		Tap("elf");
		Assert.Contains("[Game] score \"0\"", Run("show"));
		Assert.StartsWith("elf", Scene.Get<CharacterView>(Menu<GameMenu>(MenuState.Game), "character").name);
		Assert.Equal("village-sky", Scene.Get<Image>(Menu<LocationMenu>(MenuState.Location), "sky").sprite.name);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RestoreOwnsWhatWasPaid(bool paid)
	{
		if (paid)
		{
			AndroidInAppPurchaseManager.MarkPaidForTest(Scene.ElfProduct);
			AndroidInAppPurchaseManager.MarkPaidForTest(Scene.NoAdsProduct);
		}
		// Restore runs before any selection; "Select 1" then shows the second item, the elf, so
		// its title and count can be read.
		string shown = Run("wait 1", "click Main DisplayCharacter", "wait 1", "click Character Restore", "click Character Select 1", "wait 1", "show");
		Assert.Contains(paid ? "title \"Elf\", count \"2/3\"\n" : "title \"Elf\", count \"1/3\", price", shown);
		Run("click Character DisplayMain", "wait 1");
		// Restoring the no-ads product as well keeps the banner hidden once the main menu is shown
		// again.
		Assert.Equal(!paid, Heyzap.HZBannerAd.visible);
	}

	[Fact]
	public void ControllerRules()
	{
		Run("wait 1");
		ICharacterData data = Characters.CharacterData;
		ICharacterCommand command = Characters.CharacterCommand;
		Assert.Equal(new[] { "santa" }, data.GetCharacterIDs());
		Assert.Equal("santa", data.GetCharacterID());
		Assert.True(data.CheckDefault("santa") && !data.CheckDefault("elf"));
		// Only the elf has a store price. The owned default and the reward-only snowman both give
		// an empty string.
		Assert.Equal(new[] { "", "$0.99", "" }, new[] { "santa", "elf", "snowman" }.Select(data.GetPrice));
		Assert.Equal("snowman-locked", data.GetIcon("snowman").name);

		// Given (as a reward) twice, owned once; selecting it selects its location.
		command.Add("snowman");
		command.Add("snowman");
		command.Select("snowman");
		Assert.Equal(new[] { "santa", "snowman" }, data.GetCharacterIDs());
		Assert.Equal("snowman-icon", data.GetIcon("snowman").name);
		Assert.Equal("village", Menu<LocationMenu>(MenuState.Location).LocationData.GetLocationID());

		// Buying a character sold under no product asks the store nothing.
		int store = Out.Split("[store] purchase").Length;
		command.Buy("snowman");
		Assert.Equal(store, Out.Split("[store] purchase").Length);
	}
}
