using AudienceNetwork;
using UnityEngine;
using Xunit;

public class AdsTests
{
	[Fact]
	public void AdmobBannerShowsOnlyInPlayAndFacebookBannerAtTheBottom()
	{
		VGLib vgLib = Game.Boot();
		// A banner requested outside Play loads but stays hidden.
		vgLib.RequestBanner();
		Player.Frame();
		GoogleMobileAdBanner banner = Assert.Single(GoogleMobileAd.banners);
		Assert.True(banner.IsLoaded && !banner.IsOnScreen);
		Game.Load("Play");
		vgLib.ShowBanner();
		Assert.True(banner.IsOnScreen);
		vgLib.HideBanner();
		Assert.False(banner.IsOnScreen);
		// A second request made in Play creates another AdMob banner, which is on screen once it
		// answers.
		vgLib.RequestBanner();
		Player.Frame();
		Assert.True(GoogleMobileAd.banners[1].IsOnScreen);
		vgLib.indexBanner = 1;
		vgLib.RequestBanner();
		AdView view = Assert.Single(AdView.views);
		// The Facebook view is expected at 1280 / 2 - 50, which is 590.
		Assert.Equal(1280 / 2 - 50, view.shownAt);
		vgLib.DestroyBannerFB();
		Assert.True(view.disposed);
		// An index of 2 is past both networks, so it wraps to 0 and AdMob makes a third banner.
		vgLib.indexBanner = 2;
		vgLib.RequestBanner();
		Assert.Equal((0, 3), (vgLib.indexBanner, GoogleMobileAd.banners.Count));
	}

	[Fact]
	public void AdmobInterstitialPausesTheMusicWhileOpen()
	{
		VGLib vgLib = Game.Boot();
		AudioSource music = Music.music.GetComponent<AudioSource>();
		Music.music.MusicON();
		Game.Load("Play");
		vgLib.RequestBanner();
		Player.Frame();
		vgLib.RequestInterstitial();
		Assert.True(GoogleMobileAd.IsInterstitialReady);
		vgLib.ShowInterstitial();
		Assert.False(music.isPlaying || GoogleMobileAd.IsInterstitialReady || GoogleMobileAd.banners[0].IsOnScreen);
		Player.Frame();
		Assert.True(music.isPlaying);
		// With the music setting OFF, showing an interstitial leaves the music as it is.
		PlayerPrefs.SetString("music", "OFF");
		vgLib.RequestInterstitial();
		vgLib.ShowInterstitial();
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void AnalyticsHitsAndRateGoOut()
	{
		VGLib vgLib = Game.Boot();
		vgLib.LogScreen("Home");
		vgLib.SendEvent("level 1", "start", "game");
		// The event hit reads category, action, label and then value; SendEvent gives a value of
		// 1.
		Assert.Equal(new[] { "session start", "screen Home", "event game start level 1 1" }, vgLib.GA.sent);
		// With GA gone, the analytics calls must still return without throwing.
		vgLib.GA = null;
		vgLib.LogScreen("Home");
		vgLib.SendEvent("level 1", "start", "game");
		vgLib.Rate();
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.game", Application.openedURL);
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Assert.True(vgLib.IsInternetConnection());
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(vgLib.IsInternetConnection());
	}

	[Fact]
	public void FailedLoadsMoveToTheNextNetworkFourTimesAtMost()
	{
		VGLib vgLib = Game.Boot();
		// With AdMob not filling, the interstitial request falls through to Facebook, which
		// creates one InterstitialAd.
		GoogleMobileAd.fill = false;
		vgLib.RequestInterstitial();
		InterstitialAd ad = Assert.Single(InterstitialAd.ads);
		vgLib.RequestBannerFB();
		vgLib.ShowInterstitial();
		// Showing the Facebook interstitial also disposes the Facebook banner view.
		Assert.True(ad.shown && AdView.views[0].disposed);
		vgLib.DestroyInterstitialFB();
		Assert.True(ad.disposed);
		// With both networks failing, requests continue until countRequestInterstitial reaches 5,
		// and by then three Facebook interstitials exist.
		AdSettings.fill = false;
		vgLib.RequestInterstitial();
		Assert.Equal((5, 3), (vgLib.countRequestInterstitial, InterstitialAd.ads.Count));
		vgLib.RequestBanner();
		// AdMob banner failures answer on later frames, so frames run for a while before the
		// counts are checked.
		Player.RunFor(0.3);
		Assert.Equal((5, 3, 2), (vgLib.countRequestBanner, GoogleMobileAd.banners.Count, AdView.views.Count - 1));
		// When offline, even with the counter reset, neither request creates a new ad.
		Application.internetReachability = NetworkReachability.NotReachable;
		vgLib.countRequestBanner = 0;
		vgLib.RequestBanner();
		vgLib.RequestInterstitial();
		Player.Frame();
		Assert.Equal((3, 3), (GoogleMobileAd.banners.Count, InterstitialAd.ads.Count));
	}
}
