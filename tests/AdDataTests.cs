/*
 * Checks what VGLib takes from the ad server at start: the data info, the banner and full-screen
 * network lists, smart more apps, the more-apps list and the rate link. It also checks what is
 * left when no server answers, the home scene's popups and Escape handling, the level-ads button,
 * and how Parse appends to lists that already hold entries. Each test starts a new run through
 * Game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdDataTests
{
	[Fact]
	public void StartReadsTheAdServersData()
	{
		// Boot returns only once finishLoadedAds is 3 and RateURL is set, so every server answer
		// is in before these asserts run.
		VGLib vgLib = Game.Boot();
		Assert.Equal("http://ads.example/product/upload/level.png", vgLib.dataInfo.levelAds.image);
		Assert.Equal((320, 480), (vgLib.FullSceenImage.width, vgLib.FullSceenImage.height));
		Assert.Equal(new[] { "admob", "facebook" }, vgLib.lstBanner.Select(a => a.name));
		Assert.Equal(new[] { "admob", "facebook" }, vgLib.lstFullScreen.Select(a => a.name));
		Assert.Equal(2, vgLib.smartMoreApps.Count);
		Assert.Equal(new[] { "5", "3", "1" }, vgLib.MoreApp.Select(a => a.star));
		Assert.EndsWith("id=com.example.game&showAllReviews=true", vgLib.RateURL);
		Assert.Equal(3, vgLib.finishLoadedAds);
	}

	[Fact]
	public void WithoutTheServerOnlyAdmobIsAsked()
	{
		// With server off, the proxy points at port 1 and every request fails; Boot then waits for
		// finishLoadedAds to reach 4 instead.
		VGLib vgLib = Game.Boot(server: false);
		Assert.Equal("admob", Assert.Single(vgLib.lstBanner).name);
		Assert.Equal("admob", Assert.Single(vgLib.lstFullScreen).name);
		Assert.Null(vgLib.dataInfo.thumbnailUrl);
		Assert.Empty(vgLib.MoreApp);
	}

	[Fact]
	public void HomeSceneShowsTheSmartMoreAppsOnFirstEntryAndHandlesBack()
	{
		VGLib vgLib = Game.Boot();
		// The banner is requested in Play and given a frame to answer, so HomeScene has a loaded
		// banner it can hide.
		Game.Load("Play");
		vgLib.RequestBanner();
		Player.Frame();
		Game.Load("HomeScene");
		Assert.False(GoogleMobileAd.banners[0].IsOnScreen);
		Assert.True(Scenes.more.activeSelf && Scenes.popup.activeSelf && Scenes.box.activeSelf && Scenes.buttonLevelAds.activeSelf);
		// On the first entry, Escape closes the popup and box without quitting; on a later entry
		// no popup opens, so Escape quits.
		Game.Press(KeyCode.Escape);
		Assert.False(Scenes.popup.activeSelf || Scenes.box.activeSelf || Application.quit);
		Game.Load("HomeScene");
		Assert.False(Scenes.popup.activeSelf);
		Game.Press(KeyCode.Escape);
		Assert.True(Application.quit);
	}

	[Fact]
	public void LevelAdsButtonNeedsUrlAndImageAndStaysAsItIsOffline()
	{
		VGLib vgLib = Game.Boot();
		// An empty url makes the scene hide the button within a frame; when offline, the button
		// keeps the state the test set.
		vgLib.dataInfo.levelAds.url = "";
		Application.LoadLevel("HomeScene");
		Scenes.buttonLevelAds.SetActive(true);
		Player.Frame();
		Assert.False(Scenes.buttonLevelAds.activeSelf);
		Application.internetReachability = NetworkReachability.NotReachable;
		Application.LoadLevel("HomeScene");
		Scenes.buttonLevelAds.SetActive(true);
		Player.Frame();
		Assert.True(Scenes.buttonLevelAds.activeSelf);
	}

	[Fact]
	public void ParseAddsTheNetworksAfterTheOnesThereAndGivesNullForAnEmptyAnswer()
	{
		// This test has no Boot, so the lists hold only what the test adds here.
		Game.Reset();
		VGLib vgLib = new GameObject("VGLib").AddComponent<VGLib>();
		vgLib.lstBanner.Add(new AdShow("admob", 1));
		Parse parse = new Parse();
		// An empty string deserializes to null, so GetFullScreen returns before touching VGLib's
		// lists.
		Assert.Null(parse.GetFullScreen(""));
		DataInfo info = parse.GetFullScreen("{'thumbnailUrl':'f.png','levelAds':{'url':'u'},'banner':[{'name':'facebook','n':2},{'name':'admob','n':3}],'fullScreen':[],'smartMoreApps':[{}]}");
		Assert.Equal(("f.png", "u"), (info.thumbnailUrl, info.levelAds.url));
		// The parsed banners are appended after the admob entry already there, giving admob,
		// facebook, admob.
		Assert.Equal(new[] { "admob", "facebook", "admob" }, vgLib.lstBanner.Select(a => a.name));
		Assert.Empty(vgLib.lstFullScreen);
		Assert.Single(vgLib.smartMoreApps);
	}
}
