// Stand-in for the Facebook Audience Network SDK (not rebuilt): nothing is drawn; a load fills unless the host
// turns AdSettings.fill off, and answers at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork
{
	public enum AdSize { BANNER_HEIGHT_50 }

	public static class AdSettings
	{
		public static bool fill = true;
		/// <summary>
		/// This stub ignores the hash; the SDK's AddTestDevice registers it so that device is
		/// served test ads.
		/// </summary>
		public static void AddTestDevice(string deviceIDHash) { }

		internal static void Reset()
		{
			fill = true;
			AdView.views.Clear();
			InterstitialAd.ads.Clear();
		}
	}

	public class AdView : IDisposable
	{
		public static List<AdView> views = new List<AdView>();
		public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
		public Action<string> AdViewDidFailWithError;
		public double? shownAt;
		public bool disposed;

		public AdView(string placementId, AdSize size) => views.Add(this);
		public void Register(GameObject gameObject) { }
		public void Show(double y) => shownAt = y;
		public void Dispose() => disposed = true;
		public static implicit operator bool(AdView view) => view != null && !view.disposed;

		public void LoadAd()
		{
			if (AdSettings.fill) AdViewDidLoad();
			else AdViewDidFailWithError("No fill");
		}
	}

	public class InterstitialAd : IDisposable
	{
		public static List<InterstitialAd> ads = new List<InterstitialAd>();
		public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
		public Action<string> InterstitialAdDidFailWithError;
		public bool shown, disposed;

		public InterstitialAd(string placementId) => ads.Add(this);
		public void Register(GameObject gameObject) { }
		public void Dispose() => disposed = true;

		public bool Show()
		{
			shown = true;
			return true;
		}

		public void LoadAd()
		{
			if (AdSettings.fill) InterstitialAdDidLoad();
			else InterstitialAdDidFailWithError("No fill");
		}
	}

	public static class Utility
	{
		public static class AdUtility
		{
			// screen pixels to the SDK's points, on the stand-in's 2x screen
			public static double convert(double deviceSize) => deviceSize / 2;
		}
	}
}
