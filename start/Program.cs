// The start: does the host's part for the game's scenes as Unity would, loads "Loading", runs frames,
// then plays one step of each job and prints what it did.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	public static LoadingController loading;
	public static MoreApp moreApp;
	public static GameObject popup, box, more, buttonLevelAds;

	public static void Register()
	{
		// Register has to run before the first load, because LoadScene only builds names found
		// here and an unregistered scene loads empty; Play is mapped to a builder that adds
		// nothing.
		SceneManager.builders["Loading"] = Loading;
		SceneManager.builders["HomeScene"] = HomeScene;
		SceneManager.builders["Play"] = () => { };
	}

	/// <summary>
	/// AddComponent calls Awake at once, so the fields assigned below are still unset during Awake;
	/// they are in place before Start, which runs on a later Frame.
	/// </summary>
	static void Loading()
	{
		GameObject lib = new GameObject("VGLib");
		VGLib vgLib = lib.AddComponent<VGLib>();
		vgLib.APPID_ANDROID = "1";
		vgLib.packageName = "com.example.game";
		vgLib.GA = lib.AddComponent<GoogleAnalyticsV4>();
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<Music>();
		loading = new GameObject("LoadingController").AddComponent<LoadingController>();
	}

	static void HomeScene()
	{
		VGAdsController home = new GameObject("VGAdsController").AddComponent<VGAdsController>();
		home.FullScreen = new GameObject("FullScreen");
		home.SmartMoreApp = popup = Hidden(new GameObject("SmartMoreApp"));
		home.box = box = Hidden(new GameObject("box"));
		home.more = more = new GameObject("more");
		moreApp = Hidden(new GameObject("MoreApp")).AddComponent<MoreApp>();
		moreApp.Container = Child(moreApp.gameObject, "Container");
		moreApp.ItemPrefab = new[] { ItemPrefab("ItemLeft"), ItemPrefab("ItemRight") };
		SetButtonLevelAds levelAds = new GameObject("SetButtonLevelAds").AddComponent<SetButtonLevelAds>();
		levelAds.buttonLevelAds = buttonLevelAds = Hidden(new GameObject("ButtonLevelAds"));
	}

	static GameObject ItemPrefab(string name)
	{
		GameObject prefab = new GameObject(name);
		// Every GameObject is given a RectTransform as its transform when it is constructed, so
		// this lookup finds it.
		prefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(160, 140);
		Item item = prefab.AddComponent<Item>();
		item.image = Child(prefab, "Image").AddComponent<Image>();
		Child(prefab, "Loading");
		item.Title = Child(prefab, "Title").AddComponent<Text>();
		item.Description = Child(prefab, "Description").AddComponent<Text>();
		item.Star = Child(prefab, "Star");
		return prefab;
	}

	/// <summary>
	/// A child is hidden and destroyed with its parent, since activeInHierarchy reads up the parent
	/// chain and Kill walks down the children.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static GameObject Hidden(GameObject o)
	{
		o.SetActive(false);
		return o;
	}
}

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Loading");
		// Taken right after the load so the later check can tell whether the same instance
		// outlived the switch to HomeScene.
		VGLib vgLib = VGLib.vgLib;
		Player.RunUntil(() => Application.loadedLevelName == "HomeScene", 10);
		// Behaviours made during a frame get Start only in a later one, so this frame starts the
		// HomeScene objects before they are read.
		Player.Frame();
		Console.WriteLine($"{Application.loadedLevelName}: VGLib kept {VGLib.vgLib == vgLib}, loading gone {Scenes.loading == null}");
		Console.WriteLine($"ad data: banners {vgLib.lstBanner.Count}, full screens {vgLib.lstFullScreen.Count}, more apps {vgLib.MoreApp.Count}, rate {vgLib.RateURL}");
		Console.WriteLine($"home: more button {Scenes.more.activeSelf}, smart more apps {Scenes.popup.activeSelf}, level ads button {Scenes.buttonLevelAds.activeSelf}");
		Press(KeyCode.Escape);
		Console.WriteLine($"back: smart more apps {Scenes.popup.activeSelf}, quit {Application.quit}");

		// The panel was built inactive, and a coroutine whose owner is inactive is dropped at its
		// next step, so it is shown before ShowMoreApp starts any.
		Scenes.moreApp.gameObject.SetActive(true);
		Scenes.moreApp.ShowMoreApp();
		Player.RunFor(2);
		Console.WriteLine($"more apps open: {Scenes.moreApp.MoreAppItem.Count} items");
		Scenes.moreApp.MoreAppItem[0].GetComponent<Item>().ItemClick();
		Console.WriteLine("item clicked: opened " + Application.openedURL);
		Scenes.moreApp.HideMoreApp();
		// FindAll(i => i) uses Object's bool conversion, so it counts only the items not yet
		// destroyed.
		Console.WriteLine($"more apps closed: panel {Scenes.moreApp.gameObject.activeSelf}, items left {Scenes.moreApp.MoreAppItem.FindAll(i => i).Count}");

		// Loading Play destroys every root object not marked to keep; Music survives because its
		// Awake called DontDestroyOnLoad.
		Application.LoadLevel("Play");
		vgLib.RequestBanner();
		Player.Frame();
		Console.WriteLine("Play: banner on screen " + GoogleMobileAd.banners[^1].IsOnScreen);
		Music.music.MusicON();
		vgLib.RequestInterstitial();
		vgLib.ShowInterstitial();
		AudioSource audio = Music.music.GetComponent<AudioSource>();
		Console.WriteLine($"interstitial open: music playing {audio.isPlaying}, banner on screen {GoogleMobileAd.banners[^1].IsOnScreen}");
		Player.Frame();
		Console.WriteLine($"interstitial closed: music playing {audio.isPlaying}");
		vgLib.LogScreen("Play");
		vgLib.SendEvent("level 1", "start", "game");
		Console.WriteLine("analytics: " + string.Join(", ", vgLib.GA.sent));
		vgLib.Rate();
		Console.WriteLine("rate: opened " + Application.openedURL);

		Application.LoadLevel("HomeScene");
		Press(KeyCode.Escape);
		Console.WriteLine($"back on HomeScene: quit {Application.quit}");
	}

	/// <summary>
	/// The key counts as down only through this one Frame, which clears Input.down at its end.
	/// </summary>
	static void Press(KeyCode key)
	{
		Input.PressKey(key);
		Player.Frame();
	}
}
