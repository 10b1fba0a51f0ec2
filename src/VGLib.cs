/*
 * Persistent ad and analytics hub reached through the static vgLib. On Start it posts form
 * requests for fullscreen ad data, the more-apps list and a rate URL, adding to finishLoadedAds as
 * each step settles. Banners and interstitials rotate over lstBanner and lstFullScreen, whose
 * entries name admob or facebook. A failure bumps the index and a count, then retries while online
 * until the count passes maxRequestFail. The other members wrap Google Analytics calls and a
 * reachability check, logging exceptions instead of throwing.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VGLib : MonoBehaviour
{

    public DataInfo dataInfo;
    public string packageName;
    /// <summary>
    /// Set by the first instance to wake; every caller goes through this field.
    /// </summary>
    public static VGLib vgLib;
    public List<SmartMoreApp> smartMoreApps = new List<SmartMoreApp>();
    public string APPID_ANDROID;
    public string APPID_IOS;
    public string APPID_WP;
    /// <summary>
    /// GetFullScreen adds one when its response arrives and one more for the image step, or two at
    /// once on error. The image coroutine and GetMoreApp each add one. A run where every request
    /// succeeds therefore reaches 3.
    /// </summary>
    public int finishLoadedAds;
    public string RateURL;
    public List<MoreVo> MoreApp;
    public List<InstallItem> InstallApp;
    public List<Sprite> IconInstallAppList;
    public List<AdShow> lstBanner = new List<AdShow>();
    public List<AdShow> lstFullScreen = new List<AdShow>();
    public Texture2D FullSceenImage;
    public TextAnchor textAnchor = TextAnchor.LowerCenter;
    public GADBannerSize bannerSize = GADBannerSize.BANNER;
    public GoogleAnalyticsV4 GA;
    public string VERSION_CODE = "1";
    public string VERSION_NAME = "1.0";
    public string UUID = "000000000000000";
    public string MERCHANTID = "1";
    /// <summary>
    /// Filled by PlatformDependent from APPID_ANDROID and sent as the appId field of every request.
    /// </summary>
    private string appId;
    private GoogleMobileAdBanner banner;
    private AdView adView;
    private const string urlFreeScreen = "http://ads.example/product/index.php/global_advertise/get_android_ad";
    private const string urlMoreApp = "http://ads.example/product/index.php/global_advertise/get_more_app";
    private const string urlRate = "http://ads.example/product/index.php/global_advertise/get_vote_url";
    private const string urlGetFreeCoin = "http://ads.example/product/index.php/coins/get_free_coins";
    public const string fbBannerId = "YOUR_FB_BANNER_PLACEMENT_ID";
    public const string fbInterstitialId = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
    private InterstitialAd interstitialAdFB;
    private bool isLoadedFBInterstitial = false;
    private bool isRequestFBBanner = false;
    /// <summary>
    /// Failure counters for banners and interstitials, which nothing here resets. With
    /// maxRequestFail = 4, failures 1 to 4 each trigger a retry and the fifth stops, so each kind
    /// gets at most four retries for the life of this object.
    /// </summary>
    public int countRequestBanner = 0;
    public int countRequestInterstitial = 0;
    public int indexBanner = 0;
    public int indexFullScreen = 0;
    private int maxRequestFail = 4;
    private void Awake()
    {
        // Keeps a single instance across scene loads: the first copy survives loading, and any
        // later copy destroys its own GameObject.
        if (VGLib.vgLib == null)
        {
            DontDestroyOnLoad(gameObject);
            vgLib = this;
        }
        else if (VGLib.vgLib != this)
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        // Must run first, because the three request coroutines read appId when they build their
        // forms, before their first yield.
        PlatformDependent();
        StartCoroutine(GetFullScreen());
        StartCoroutine(GetMoreApp());
        StartCoroutine(GetRateUrl());
        InitAdmob();
        // A failure starting the analytics session is swallowed so startup continues.
        try
        {
            GA.StartSession();
        }
        catch { }
    }

    private void PlatformDependent()
    {
        appId = APPID_ANDROID;
    }

    private IEnumerator GetFullScreen()
    {
        WWWForm form = new WWWForm();
        form.AddField("appId", appId);
        form.AddField("uuid", UUID);
        form.AddField("merchantId", MERCHANTID);
        form.AddField("versionCode", VERSION_CODE);
        form.AddField("versionName", VERSION_NAME);
        form.AddField("screenWidth", Screen.width.ToString());
        form.AddField("screenHigh", Screen.height.ToString());
        // Sends the stored timereward preference along with the device and version fields.
        form.AddField("time", PlayerPrefs.GetString("timereward", null));
        WWW www = new WWW(urlFreeScreen, form);
        yield return www;
        ++finishLoadedAds;
        if (www.error == null)
        {
            Parse parse = new Parse();
            dataInfo = parse.GetFullScreen(www.text);
            // Only a parsed record with a thumbnail URL starts the image download. Otherwise the
            // image step counts as finished right away, as it also does if starting the coroutine
            // throws.
            if (dataInfo != null && !string.IsNullOrEmpty(dataInfo.thumbnailUrl))
            {
                try
                {
                    StartCoroutine(IELoadImageFullScreen(dataInfo.thumbnailUrl));
                }
                catch
                {
                    ++finishLoadedAds;
                }
            }
            else ++finishLoadedAds;
        }
        else
        {
            // On a failed request, the two pending counts are added together. One admob entry is
            // also put in each rotation list, so RequestBanner and RequestInterstitial, which do
            // nothing on empty lists, have a network to use.
            finishLoadedAds += 2;
            lstBanner.Add(new AdShow("admob", 1));
            lstFullScreen.Add(new AdShow("admob", 1));
        }
    }

    private IEnumerator IELoadImageFullScreen(string URL)
    {
        // Keeps only URLs whose last dot sits four characters from the end, as in a name ending in
        // .png. A name ending in .jpeg, whose dot is five from the end, is replaced by null before
        // the request.
        if (URL.LastIndexOf(".") != (URL.Length - 4)) URL = null;
        WWW imgurl = new WWW(URL);
        yield return imgurl;
        ++finishLoadedAds;
        if (imgurl.error == null)
        {
            // The 1x1 size is a placeholder that LoadImage replaces with the decoded image size.
            FullSceenImage = new Texture2D(1, 1, TextureFormat.ATC_RGB4, false);
            FullSceenImage.LoadImage(imgurl.bytes);
            imgurl.Dispose();
        }
        else
        {
            Debug.Log(imgurl.error);
        }
    }

    private IEnumerator IELoadImageAndAddToList(string URL, Texture2D destination)
    {
        if (URL.LastIndexOf(".") != (URL.Length - 4)) URL = null;
        WWW imgurl = new WWW(URL);
        yield return imgurl;
        if (imgurl.error == null)
        {
            // Decodes into the caller's texture; either outcome adds one to finishLoadedAds.
            destination.LoadImage(imgurl.bytes);
            imgurl.Dispose();
            ++finishLoadedAds;
        }
        else
        {
            Debug.Log(imgurl.error);
            ++finishLoadedAds;
        }
    }

    private IEnumerator GetMoreApp()
    {
        WWWForm form = new WWWForm();
        form.AddField("appId", appId);
        form.AddField("screenWidth", Screen.width.ToString());
        form.AddField("screenHigh", Screen.height.ToString());
        WWW www = new WWW(urlMoreApp, form);
        yield return www;
        ++finishLoadedAds;
        if (www.error == null)
        {
            Parse parse = new Parse();
            // On error, MoreApp keeps its previous value.
            MoreApp = parse.GetMoreApp(www.text);
        }
    }
    private IEnumerator GetRateUrl()
    {
        WWWForm form = new WWWForm();
        form.AddField("appId", appId);
        WWW www = new WWW(urlRate, form);
        yield return www;
        if (www.error == null)
        {
            Parse parse = new Parse();
            RateURL = parse.GetRateUrl(www.text);
        }
    }

    /// <summary>
    /// rate
    /// </summary>
    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
    }
    /// <summary>
    /// ads
    /// </summary>
    private void InitAdmob()
    {
        try
        {
            // Init runs only while the plugin reports not initialised. The targeting values and
            // keyword are set, and the interstitial handlers subscribed, on every call.
            if (!GoogleMobileAd.IsInited)
                GoogleMobileAd.Init();
            GoogleMobileAd.SetGender(GoogleGender.Male);
            GoogleMobileAd.AddKeyword("game");
            GoogleMobileAd.SetBirthday(1989, AndroidMonth.MARCH, 18);
            GoogleMobileAd.TagForChildDirectedTreatment(false);
            // These handlers toggle music around the ad and drive interstitial retries.
            GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpened;
            GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
            GoogleMobileAd.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
        }
        catch (Exception error)
        {
            Debug.Log("vg InitAdmob : " + error.Message);
        }
    }

    public void RequestBanner()
    {
        try
        {
            if (lstBanner.Count > 0 && IsInternetConnection())
            {
                // Wraps the rotation: with two entries, an indexBanner of 2 returns to 0. A name
                // other than admob or facebook requests nothing.
                if (indexBanner > lstBanner.Count - 1) indexBanner = 0;
                if (lstBanner[indexBanner].name.Equals("admob"))
                {
                    RequestBannerAdmob();
                }
                else if (lstBanner[indexBanner].name.Equals("facebook"))
                {
                    RequestBannerFB();
                }
            }
        }
        catch (Exception error)
        {
            Debug.Log("vg RequestBanner " + error.Message);
        }
    }

    public void RequestBannerAdmob()
    {
        try
        {
            banner = GoogleMobileAd.CreateAdBanner(textAnchor, bannerSize);
            // Each request makes a new banner and hooks both results. The handlers unhook
            // themselves, so each one fires once per banner.
            banner.OnLoadedAction += OnLoadedAction;
            banner.OnFailedLoadingAction += OnFailedLoadingAction;
        }
        catch (Exception error)
        {
            Debug.Log("vg RequestBannerAdmob : " + error.Message);
        }
    }

    private void OnLoadedAction(GoogleMobileAdBanner banner)
    {
        banner.OnLoadedAction -= OnLoadedAction;
        try
        {
            // A loaded banner appears only in the scene named Play and is hidden elsewhere.
            if (Application.loadedLevelName == "Play")
            {
                banner.Show();
            }
            else
            {
                banner.Hide();
            }
        }
        catch (Exception error)
        {
            Debug.Log("vg OnLoadedAction : " + error.Message);
        }
    }

    private void OnFailedLoadingAction(GoogleMobileAdBanner banner)
    {
        banner.OnFailedLoadingAction -= OnFailedLoadingAction;
        // Moves to the next network before retrying. The retry happens only while online and with
        // the count at or below maxRequestFail.
        ++countRequestBanner;
        ++indexBanner;
        try
        {
            if (IsInternetConnection() && countRequestBanner <= maxRequestFail)
            {
                RequestBanner();
            }
        }
        catch (Exception error)
        {
            Debug.Log("vg OnFailedLoadingAction : " + error.Message);
        }
    }

    public void RequestBannerFB()
    {
        try
        {
            // Set before loading so ShowBanner won't start a second Facebook request;
            // DestroyBannerFB clears it.
            isRequestFBBanner = true;
            adView = new AdView(fbBannerId, AdSize.BANNER_HEIGHT_50);
            adView.Register(this.gameObject);
            adView.AdViewDidLoad = delegate ()
            {
                // The top offset is the converted screen height less the 50-unit banner height.
                double top = Utility.AdUtility.convert(Screen.height) - 50;
                adView.Show(top);
            };
            adView.AdViewDidFailWithError = delegate (string error)
            {
                Debug.Log("Ad view failed to load with error: " + error);
                ++countRequestBanner;
                ++indexBanner;
                // Same rotation and retry rule as the AdMob banner failure handler.
                if (IsInternetConnection() && countRequestBanner <= maxRequestFail)
                {
                    RequestBanner();
                }
            };
            adView.AdViewWillLogImpression = delegate ()
            {
                Debug.Log("Ad view logged impression.");
            };
            adView.AdViewDidClick = delegate ()
            {
                Debug.Log("Ad view clicked.");
            };
            // Test devices are registered before each load.
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_1");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_2");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_3");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_4");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_5");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_6");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_7");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_8");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_9");
            adView.LoadAd();
        }
        catch (Exception error)
        {
            Debug.Log("vg RequestFBBanner " + error.Message);
        }
    }

    public void ShowBanner()
    {
        try
        {
            // Unlike RequestBanner, this does not wrap indexBanner; an index past the end of the
            // list throws and the catch logs it.
            if (lstBanner[indexBanner].name.Equals("admob"))
            {
                // An admob banner that is loaded but off screen is shown again; any other state
                // requests a new one.
                if (banner != null && banner.IsLoaded && !banner.IsOnScreen) banner.Show();
                else RequestBanner();
            }
            else if (lstBanner[indexBanner].name.Equals("facebook"))
            {
                if (!isRequestFBBanner) RequestBanner();
            }
        }
        catch (Exception error)
        {
            Debug.Log("vg ShowBanner : " + error.Message);
        }
    }

    public void HideBanner()
    {
        try
        {
            // Only the AdMob banner is hidden; a Facebook banner stays until DestroyBannerFB.
            if (banner != null && banner.IsLoaded && banner.IsOnScreen) banner.Hide();
        }
        catch (Exception error)
        {
            Debug.Log("vg HideBanner " + error.Message);
        }
    }

    public void DestroyBannerFB()
    {
        try
        {
            if (adView)
            {
                adView.Dispose();
                adView = null;
                // Clearing the flag lets the next ShowBanner on a facebook entry request again.
                isRequestFBBanner = false;
            }
            Debug.Log("AdViewTest was destroyed!");
        }
        catch (Exception error)
        {
            Debug.Log("vg DestroyBannerFB : " + error.Message);
        }
    }

    public void RequestInterstitial()
    {
        try
        {
            if (lstFullScreen.Count > 0 && IsInternetConnection())
            {
                // Same wrap as RequestBanner. An admob load reports failure through
                // OnInterstitialFailedLoading, which InitAdmob subscribes.
                if (indexFullScreen > lstFullScreen.Count - 1) indexFullScreen = 0;
                if (lstFullScreen[indexFullScreen].name.Equals("admob"))
                {
                    GoogleMobileAd.LoadInterstitialAd();
                }
                else if (lstFullScreen[indexFullScreen].name.Equals("facebook"))
                {
                    RequestInterstitialFB();
                }
            }
        }
        catch (Exception error)
        {
            Debug.Log("vg RequestInterstitial " + error.Message);
        }
    }

    public void OnInterstitialClosed()
    {
        // Music is switched only when the music preference is ON, which is also the default when
        // the preference is unset.
        if (PlayerPrefs.GetString("music", "ON").CompareTo("ON") == 0)
            Music.music.MusicON();
    }

    public void OnInterstitialOpened()
    {
        if (PlayerPrefs.GetString("music", "ON").CompareTo("ON") == 0)
            Music.music.MusicOFF();
    }

    public void OnInterstitialFailedLoading()
    {
        // Same rule as banners: move to the next network, and retry while online with the count at
        // most maxRequestFail.
        ++countRequestInterstitial;
        ++indexFullScreen;
        try
        {
            if (IsInternetConnection() && countRequestInterstitial <= maxRequestFail)
            {
                RequestInterstitial();
            }
        }
        catch (Exception error)
        {
            Debug.Log("vg OnInterstitialFailedLoading : " + error.Message);
        }
    }

    public void RequestInterstitialFB()
    {
        try
        {
            // Cleared before each request and set again in the load callback, so ShowInterstitial
            // waits for that callback before using the Facebook ad.
            isLoadedFBInterstitial = false;
            interstitialAdFB = new InterstitialAd(fbInterstitialId);
            interstitialAdFB.Register(this.gameObject);
            interstitialAdFB.InterstitialAdDidLoad = delegate ()
            {
                Debug.Log("Interstitial facebook ad loaded.");
                isLoadedFBInterstitial = true;
            };
            interstitialAdFB.InterstitialAdDidFailWithError = delegate (string error)
            {
                Debug.Log("Interstitial facebook ad failed to load with error: " + error);
                isLoadedFBInterstitial = false;
                ++countRequestInterstitial;
                ++indexFullScreen;
                try
                {
                    if (IsInternetConnection() && countRequestInterstitial <= maxRequestFail)
                    {
                        RequestInterstitial();
                    }
                }
                catch (Exception eer)
                {
                    Debug.Log("vg InterstitialAdDidFailWithError : " + eer.Message);
                }
            };
            interstitialAdFB.InterstitialAdWillLogImpression = delegate ()
            {
                Debug.Log("Interstitial ad logged impression.");
            };
            interstitialAdFB.InterstitialAdDidClick = delegate ()
            {
                Debug.Log("Interstitial ad clicked.");
            };
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_1");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_2");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_3");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_4");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_5");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_6");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_7");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_8");
            AdSettings.AddTestDevice("TEST_DEVICE_HASH_9");
            interstitialAdFB.LoadAd();
        }
        catch (Exception error)
        {
            Debug.Log("vg RequestInterstitialFB " + error.Message);
        }
    }

    public void ShowInterstitial()
    {
        try
        {
            // Clears banners first: the Facebook banner is disposed and the AdMob banner hidden. A
            // ready AdMob interstitial takes precedence over a loaded Facebook one, and with
            // neither ready nothing is shown.
            DestroyBannerFB();
            HideBanner();
            if (GoogleMobileAd.IsInterstitialReady)
            {
                GoogleMobileAd.ShowInterstitialAd();

            }
            else if (isLoadedFBInterstitial)
            {
                interstitialAdFB.Show();
                // Clearing the flag stops the same Facebook ad from being shown twice.
                isLoadedFBInterstitial = false;
            }
        }
        catch (Exception error)
        {
            Debug.Log("vg ShowInterstitial : " + error.Message);
        }
    }

    public void DestroyInterstitialFB()
    {
        try
        {
            if (interstitialAdFB != null)
            {
                interstitialAdFB.Dispose();
                interstitialAdFB = null;
            }
            Debug.Log("InterstitialAdTest was destroyed!");
        }
        catch (Exception error)
        {
            Debug.Log("vg DestroyInterstitial " + error.Message);
        }
    }
    /// <summary>
    /// log ga
    /// </summary>
    /// <param name="title"></param>
    public void LogScreen(string title)
    {
        try
        {
            GA.LogScreen(title);
        }
        catch (Exception error)
        {
            Debug.Log("vg LogScreen : " + error.Message);
        }

    }

    public void SendEvent(string label, string action, string category)
    {
        try
        {
            // Every event is sent with the value 1.
            GA.LogEvent(new EventHitBuilder()
                        .SetEventAction(action)
                        .SetEventCategory(category)
                        .SetEventLabel(label)
                        .SetEventValue(1)
                        .Validate());
        }
        catch (Exception error)
        {
            Debug.Log("vg SendEvent : " + error.Message);
        }
    }
    /// <summary>
    /// internet con
    /// </summary>
    /// <returns></returns>
    public bool IsInternetConnection()
    {
        // True only when Unity reports carrier data or local network reachability; NotReachable
        // gives false.
        return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
            Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}
