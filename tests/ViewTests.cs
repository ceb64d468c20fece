/*
 * Checks view components, both in the running scene and standing alone: the location scenery, the
 * character shop scroll, page dots, the rope and the sprite loop. Private fields are read and set
 * through Scene.Get and Scene.Fill. Scroll drags are fed by calling the drag handlers directly,
 * and Host.Frames advances single frames where a test needs exact per-frame state. Watch, Size and
 * Sprites turn that state into values the asserts compare.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ViewTests : Play
{
	[Fact]
	public void SceneryShowsTheSelectedLocationAndMovesWithTheRun()
	{
		SkipTutorial();
		Run("wait 1");
		LocationMenu location = Menu<LocationMenu>(MenuState.Location);
		Image sky = Scene.Get<Image>(location, "sky");
		InstallationView installation = Scene.Get<InstallationView>(location, "installation");
		RectTransform rect = (RectTransform)installation.transform;
		Parallax cloud = Scene.Get<Parallax[]>(location, "parallax")[0];
		Assert.Equal(("north-sky", "north-installation(Clone)"), (sky.sprite.name, installation.name));

		float x = cloud.GetComponent<Image>().material.GetFloat("_X");
		// Starting a run moves the installation anchor to -2, speeds the clouds past 200 and
		// shifts the cloud material's _X offset; returning to Main brings back 0 and 20.
		Run("click Main StartGame", "wait 2");
		Assert.Equal(-2f, rect.anchorMin.x, 3);
		Assert.True(Scene.Get<float>(cloud, "speed") > 200f);
		Assert.NotEqual(x, cloud.GetComponent<Image>().material.GetFloat("_X"));

		Run("back", "wait 0.5", "click Pause DisplayMain", "wait 2");
		Assert.Equal(0f, rect.anchorMin.x, 3);
		Assert.Equal(20f, Scene.Get<float>(cloud, "speed"), 3);

		Menu<CharacterMenu>(MenuState.Character).CharacterCommand.Add("snowman");
		// Adding the snowman makes index 2 selectable; buying it switches the scenery to the
		// village and replaces the installation, leaving one child in the container.
		Run("click Main DisplayCharacter", "wait 1", "click Character Select 2", "click Character Buy", "wait 1");
		Assert.Equal(("village-sky", "village-installation(Clone)"), (sky.sprite.name, Scene.Get<InstallationView>(location, "installation").name));
		Assert.Equal(1, Scene.Get<RectTransform>(location, "installationContainer").childCount);
	}

	[Fact]
	public void ScrollCentresOnTheItemDraggedOrFlungToAndSizesIt()
	{
		Run("wait 1", "click Main DisplayCharacter", "wait 1");
		CharacterMenu shop = Menu<CharacterMenu>(MenuState.Character);
		ScrollView scroll = Scene.Get<ScrollView>(shop, "characterScroll");
		ScrollRect rect = scroll.GetComponent<ScrollRect>();
		List<CharacterItem> items = Scene.Get<List<CharacterItem>>(shop, "characters");
		PointerEventData drag = new PointerEventData();
		scroll.OnBeginDrag(drag);
		// Shifting the content 180 units left lands on the second item. With three items the
		// centres sit at normalized 0, 0.5 and 1, so the snap ends at 0.5, with the centred item
		// at full size and full glow.
		rect.content.anchoredPosition -= new Vector2(180f, 0f);
		scroll.OnDrag(drag);
		Assert.Equal("Elf", Scene.Get<Text>(shop, "title").text);
		scroll.OnEndDrag(drag);
		Run("wait 0.5");
		Assert.Equal(0.5f, rect.horizontalNormalizedPosition, 3);
		Assert.Equal((150f, 220f), (Size(items[0]), Size(items[1])));
		Assert.Equal((0f, 1f), (Scene.Get<CanvasGroup>(items[0], "glow").alpha, Scene.Get<CanvasGroup>(items[1], "glow").alpha));

		// A fast leftward fling carries the scroll to the last item, at 1.
		rect.velocity = new Vector2(-1500f, 0f);
		scroll.OnEndDrag(drag);
		Run("wait 3");
		Assert.Equal("Snowman", Scene.Get<Text>(shop, "title").text);
		Assert.Equal(1f, rect.horizontalNormalizedPosition, 3);
	}

	[Fact]
	public void ScrollSnapsToAnItemLeftAfterEachRemovalDownToTheLastOne()
	{
		Run("wait 1", "click Main DisplayCharacter", "wait 1");
		ScrollView scroll = Scene.Get<ScrollView>(Menu<CharacterMenu>(MenuState.Character), "characterScroll");
		ScrollRect rect = scroll.GetComponent<ScrollRect>();
		rect.content.anchoredPosition -= new Vector2(180f, 0f);
		scroll.OnEndDrag(new PointerEventData());
		Run("wait 0.5");
		// Each removal must leave the scroll on an item that still exists: 0 after the first
		// removal, and 0 with one child after the second.
		scroll.RemoveItem();
		Run("wait 0.5");
		Assert.Equal(0f, rect.horizontalNormalizedPosition, 3);
		scroll.RemoveItem();
		Run("wait 0.5");
		Assert.Equal((1, 0f), (rect.content.childCount, rect.horizontalNormalizedPosition));
	}

	private static float Size(CharacterItem item)
	{
		return Scene.Get<RectTransform>(item, "contentContainer").sizeDelta.x;
	}

	[Fact]
	public void PageViewMarksTheSelectedPage()
	{
		GameObject obj = new GameObject("Pages");
		PageView pages = obj.AddComponent<PageView>();
		Image dot = Engine.CreatePrefab("Dot").AddComponent<Image>();
		Scene.Fill(pages, ("pagePrefab", dot), ("pageContainer", obj.transform), ("enablePage", new Sprite { name = "on" }), ("disablePage", new Sprite { name = "off" }));
		pages.AddPage();
		pages.AddPage();
		pages.AddPage();
		// Only the selected page takes the on sprite; after page 0 is removed and one frame
		// passes, the two remaining pages index from 0 again.
		pages.SelectPage(1);
		Assert.Equal("off on off", Sprites(obj));
		pages.RemovePage(0);
		Host.Frames(1);
		pages.SelectPage(0);
		Assert.Equal("on off", Sprites(obj));
	}

	private static string Sprites(GameObject obj)
	{
		// Lists the sprite names of the container's children in transform order.
		return string.Join(" ", obj.transform.Cast<Transform>().Select(page => page.GetComponent<Image>().sprite.name));
	}

	[Fact]
	public void RopeStretchesFromTheSledgeToTheAnimal()
	{
		Run("wait 1");
		RopeView rope = Host.All<RopeView>(Host.Manager.transform).Single();
		((RectTransform)rope.transform).anchoredPosition = new Vector2(-30f, -40f);
		Host.Frames(1);
		RectTransform line = Scene.Get<RectTransform>(rope, "rope");
		// 53.13 is atan(40/30) in degrees, and mirroring x to 30 gives 180 - 53.13 = 126.87; the
		// line measures 500 by 4 here.
		Assert.Equal(53.13f, line.eulerAngles.z, 2);
		Assert.Equal((500f, 4f), (line.sizeDelta.x, line.sizeDelta.y));

		((RectTransform)rope.transform).anchoredPosition = new Vector2(30f, -40f);
		Host.Frames(1);
		Assert.Equal(126.87f, line.eulerAngles.z, 2);
	}

	[Fact]
	public void ImageSequenceLoopsItsSpritesAndRestartsWhenEnabled()
	{
		Run("wait 0.1");
		Generator generator = Menu<GameMenu>(MenuState.Game).LocationData.GetGenerators("north")[1];
		Image image = Object.Instantiate(Scene.Get<LepriconView>(generator, "lepriconPrefab")).GetComponent<Image>();
		// 27 frames show five changes, so the loop wraps from walk-3 back to walk-1; re-enabling
		// the sequence restarts it at walk-1.
		Assert.Equal("walk-1 walk-2 walk-3 walk-1 walk-2", Watch(image, 27));
		image.GetComponent<ImageSequence>().enabled = false;
		image.GetComponent<ImageSequence>().enabled = true;
		Assert.Equal("walk-1", Watch(image, 6));
	}

	private string Watch(Image image, int frames)
	{
		List<string> seen = new List<string>();
		for (int i = 0; i < frames; i++)
		{
			Sprite last = image.sprite;
			Host.Frames(1);
			// Only a change of sprite is recorded, so the result lists the switches, not every
			// frame.
			if (image.sprite != last)
			{
				seen.Add(image.sprite.name.Replace("leprechaun-", ""));
			}
		}
		return string.Join(" ", seen);
	}
}
