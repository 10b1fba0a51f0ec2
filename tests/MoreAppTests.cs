/*
 * Opens the more-apps list on HomeScene after a full boot and checks its layout in portrait and
 * landscape, the star positions, and the store link a click opens. It also checks that HideMoreApp
 * destroys the items with their sprites, that long texts are cut, and what a failed thumbnail
 * leaves. Items arrive one per frame, so Open checks the count after each frame before it runs
 * long enough for the thumbnails to load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoreAppTests
{
	// opens the more-apps screen on HomeScene, one item a frame, then lets the thumbnails load
	static List<GameObject> Open(DeviceOrientation orientation)
	{
		Game.Boot();
		Input.deviceOrientation = orientation;
		Game.Load("HomeScene");
		Scenes.moreApp.gameObject.SetActive(true);
		// ShowMoreApp adds the first item at once and the next one on the following frame.
		Scenes.moreApp.ShowMoreApp();
		Assert.Single(Scenes.moreApp.MoreAppItem);
		Player.Frame();
		Assert.Equal(2, Scenes.moreApp.MoreAppItem.Count);
		Player.RunFor(1.5);
		// The server's three apps give items that alternate between the left and right prefabs.
		Assert.Equal(new[] { "ItemLeft", "ItemRight", "ItemLeft" }, Scenes.moreApp.MoreAppItem.Select(i => i.name));
		Assert.All(Scenes.moreApp.MoreAppItem, i => Assert.True(i.transform.parent == Scenes.moreApp.Container.transform));
		return Scenes.moreApp.MoreAppItem;
	}

	static RectTransform Rect(GameObject o) => o.GetComponent<RectTransform>();

	/// <summary>
	/// Gives the anchored positions of an item's Star children after the first one. An app rated 5
	/// gives four positions, and an app rated 1 gives none.
	/// </summary>
	static IEnumerable<Vector2> Stars(GameObject item) =>
		Enumerable.Range(0, item.transform.childCount).Select(item.transform.GetChild).Where(c => c.name == "Star").Skip(1).Select(c => Rect(c.gameObject).anchoredPosition);

	[Fact]
	public void PortraitListsTheAppsDownwardAndHideDestroysThem()
	{
		List<GameObject> items = Open(DeviceOrientation.Portrait);
		RectTransform container = Rect(Scenes.moreApp.Container);
		// In portrait, items alternate between x 160 and -160, and each new pair sits 295 lower.
		Assert.Equal(new Vector2(0, 1190), container.sizeDelta);
		Assert.Equal(new Vector2(0, -730), container.anchoredPosition);
		Assert.Equal(new[] { new Vector2(160, 0), new Vector2(-160, 0), new Vector2(160, -295) }, items.Select(i => Rect(i).anchoredPosition));
		Assert.Equal((new Vector2(-20, 0), new Vector2(10, 0)), (Rect(items[1]).offsetMax, Rect(items[1]).offsetMin));
		// Stars sit 15 apart, starting at 15.
		Assert.Equal(new[] { 15f, 30, 45, 60 }, Stars(items[0]).Select(p => p.x));
		items[1].GetComponent<Item>().ItemClick();
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.puzzle", Application.openedURL);
		Sprite sprite = items[0].GetComponent<Item>().image.sprite;
		Scenes.moreApp.HideMoreApp();
		// Hiding destroys each item along with the sprite made for its thumbnail and that sprite's
		// texture.
		Assert.True(items.All(i => i == null) && sprite == null && sprite.texture == null);
		Assert.False(Scenes.moreApp.gameObject.activeSelf);
		// Reopening the list builds all three items again in the emptied container.
		Scenes.moreApp.gameObject.SetActive(true);
		Scenes.moreApp.ShowMoreApp();
		Player.RunFor(0.1);
		Assert.Equal(3, Scenes.moreApp.Container.transform.childCount);
	}

	[Fact]
	public void LandscapeListsTheAppsSideways()
	{
		List<GameObject> items = Open(DeviceOrientation.LandscapeRight);
		RectTransform container = Rect(Scenes.moreApp.Container);
		// Landscape swaps the axes: items alternate between y 140 and -140, and each new pair sits
		// 295 further right.
		Assert.Equal(new Vector2(1040, 0), container.sizeDelta);
		Assert.Equal(new Vector2(590, 0), container.anchoredPosition);
		Assert.Equal(new[] { new Vector2(0, 140), new Vector2(0, -140), new Vector2(295, 140) }, items.Select(i => Rect(i).anchoredPosition));
		Assert.Equal((new Vector2(0, -20), new Vector2(0, 10)), (Rect(items[1]).offsetMax, Rect(items[1]).offsetMin));
		// In landscape, the stars are laid out along y instead of x.
		Assert.Equal(new[] { 15f, 30 }, Stars(items[1]).Select(p => p.y));
	}

	[Fact]
	public void ItemCutsLongTextsAndKeepsTheLoadingSignWhenTheThumbnailFails()
	{
		List<GameObject> items = Open(DeviceOrientation.Portrait);
		Item sky = items[0].GetComponent<Item>(), puzzle = items[1].GetComponent<Item>(), racer = items[2].GetComponent<Item>();
		// A long title keeps its first 15 characters and a long description its first 60, each
		// followed by "..."; short texts stay whole.
		Assert.Equal(("Example Sky Adv...", "Fly through the clouds and the canyons of an endless sky in ..."), (sky.Title.text, sky.Description.text));
		Assert.Equal(("Puzzle", "Match three."), (puzzle.Title.text, puzzle.Description.text));
		Assert.Empty(Stars(items[2]));
		// A loaded sprite takes the app's title as its name and covers the whole 128 by 128
		// texture.
		Assert.Equal(("Example Sky Adventure", 128f, 128f), (sky.image.sprite.name, sky.image.sprite.rect.width, sky.image.sprite.rect.height));
		Assert.Equal(96, puzzle.image.sprite.texture.width);
		// A loaded thumbnail removes the Loading child, so Title moves up to index 1.
		Assert.Equal("Title", items[0].transform.GetChild(1).name);
		// A failed thumbnail leaves the sprite null and keeps the Loading child in place.
		Assert.Null(racer.image.sprite);
		Assert.Equal("Loading", items[2].transform.GetChild(1).name);
	}
}
