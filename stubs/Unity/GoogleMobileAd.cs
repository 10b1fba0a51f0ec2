// Stand-in for the AdMob plug-in's GoogleMobileAd API (not rebuilt): nothing is drawn; a load fills unless the
// host turns `fill` off; a banner answers on the next frame; a shown interstitial opens at once and closes on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoogleGender { Male }
public enum AndroidMonth { MARCH }
public enum GADBannerSize { BANNER }

public static class GoogleMobileAd
{
	public static bool fill = true;
	public static List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();
	public static bool IsInited { get; private set; }
	public static bool IsInterstitialReady { get; private set; }
	public static event Action OnInterstitialOpened, OnInterstitialClosed, OnInterstitialFailedLoading;

	public static void Init() => IsInited = true;
	/// <summary>
	/// These targeting calls are ignored here, while the AdMob plug-in adds them to its ad
	/// requests.
	/// </summary>
	public static void SetGender(GoogleGender gender) { }
	public static void AddKeyword(string keyword) { }
	public static void SetBirthday(int year, AndroidMonth month, int day) { }
	public static void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { }

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
		banners.Add(banner);
		Player.Later(banner.Answer);
		return banner;
	}

	public static void LoadInterstitialAd()
	{
		// The load ends at once, with no network request; whether it fills depends only on fill.
		IsInterstitialReady = fill;
		if (!fill) OnInterstitialFailedLoading?.Invoke();
	}

	public static void ShowInterstitialAd()
	{
		IsInterstitialReady = false;
		OnInterstitialOpened?.Invoke();
		Player.Later(() => OnInterstitialClosed?.Invoke());
	}

	internal static void Reset()
	{
		fill = true;
		banners.Clear();
		IsInited = IsInterstitialReady = false;
		OnInterstitialOpened = OnInterstitialClosed = OnInterstitialFailedLoading = null;
	}
}

public class GoogleMobileAdBanner
{
	public Action<GoogleMobileAdBanner> OnLoadedAction, OnFailedLoadingAction;
	public bool IsLoaded { get; private set; }
	public bool IsOnScreen { get; private set; }
	public void Show() => IsOnScreen = true;
	public void Hide() => IsOnScreen = false;

	internal void Answer()
	{
		IsLoaded = GoogleMobileAd.fill;
		(IsLoaded ? OnLoadedAction : OnFailedLoadingAction)?.Invoke(this);
	}
}
