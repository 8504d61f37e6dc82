/*
 * Keeps one persistent ad controller that loads AdMob banner and interstitial units, starts the
 * AppLovin and Unity Ads SDKs, and serves interstitials and rewarded videos from them.
 * Interstitials rotate across AppLovin, Unity Ads and AdMob through per-network flags. A timer
 * throttles them, and Update advances it only while showAds is true. Disabling ads saves an end
 * time per ad type in PlayerPrefs, and Start compares those times with the clock to decide whether
 * to request the banner and whether interstitials stay on. Rewarded videos keep one pending
 * callback that runs once when a network reports a finished or approved view.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
    /// <summary>
    /// ALL applies the action to both the banner and interstitials.
    /// </summary>
    public enum AdType
    {
        Banner,
        Interstitial,
        ALL
    }

    /// <summary>
    /// Length of a disable in DisableAds; Session saves a zero-length period, so ads come back at
    /// the next launch.
    /// </summary>
    public enum PeriodType
    {
        Session,
        Day,
        Week,
        Forever,
        Custom
    }

    

    /// <summary>
    /// Set by the first instance to wake; later copies remove their component in Awake.
    /// </summary>
    public static AdsManager Instance { get; set; }

    public string AdbuddizIdANDROID = string.Empty;
    public string AdbuddizIdIOS = string.Empty;

    public string AdMobBannerIdANDROID = "YOUR_ADMOB_BANNER_ID_ANDROID";
    public string AdMobInterstitialIdANDROID = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";

    public string AdMobBannerIdIOS = "YOUR_ADMOB_BANNER_ID_IOS";
    public string AdMobInterstitialIdIOS = "YOUR_ADMOB_INTERSTITIAL_ID_IOS";

    public string UnityAdsIdANDROID = "YOUR_UNITY_ADS_GAME_ID_ANDROID";
    public string UnityAdsIdIOS = "YOUR_UNITY_ADS_GAME_ID_IOS";

    [HideInInspector]
    public bool exitAds;

    
    /// <summary>
    /// Gates interstitials and the delay timer; Start turns it off again when a saved interstitial
    /// disable time is still ahead.
    /// </summary>
    public bool showAds = true;

    /// <summary>
    /// Seconds since the last interstitial attempt; ShowInterstitial needs it to reach maxDelay, so
    /// attempts are at least two seconds apart.
    /// </summary>
    private float delay = 2f;
    private float maxDelay = 2f;
    
    private BannerView bannerView;
    private InterstitialAd interstitial;

    /// <summary>
    /// A set flag means that network was already tried in the current rotation.
    /// </summary>
    private bool admobInterShown;
    private bool unityadsInterShown;
    private bool adbuddizInterShown;
    private bool applovinInterShown;
    private bool startappShown;

    public delegate void RewardedVideoDelegate();
    /// <summary>
    /// Pending reward callback, cleared before it runs so it fires at most once per request.
    /// </summary>
    private RewardedVideoDelegate rewardedVideoComplete;

    /// <summary>
    /// PlayerPrefs keys holding each ad type's disable end time as a date string.
    /// </summary>
    private string keyDisableTimeBanner = "AdsManager_DisableAd_Time_Banner";
    private string keyDisableTimeInter = "AdsManager_DisableAd_Time_Inter";

    /// <summary>
    /// Editor runs switch the component off here, and Unity skips Start on a disabled behaviour, so
    /// no SDK is initialised in the editor.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);

            Instance = this;
            if (Application.isEditor)
            {
                showAds = false;
                enabled = false;
            }
        }
        else
        {
            // Removes only this component; the duplicate's GameObject stays.
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start () {
        // Resets both before the saved-period checks below, which may turn showAds off again.
        showAds = true;
        enabled = true;

        // One interstitial and one rewarded ad are preloaded now; the event handler reloads each
        // after it is hidden.
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener("Main Camera");
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();

        // баннер
        if ((LoadTimeDisableAds(keyDisableTimeBanner) - DateTime.Now).TotalSeconds < 10)
        {
            // Less than 10 seconds left on the banner disable counts as expired, as does a missing
            // key, which parses as now. Example: a Day disable set an hour ago leaves about 82800
            // seconds, so no banner is requested this launch.
            RequestAdMobBanner();
        }

        // межстраничный
        if ((LoadTimeDisableAds(keyDisableTimeInter) - DateTime.Now).TotalSeconds >= 10)
        {
            // A disable time at least 10 seconds ahead keeps interstitials off for this launch.
            showAds = false;
        }        
        
        // Requested even while interstitials are disabled, so one is loading if EnabledAds turns
        // them back on.
        RequestAdmobInter();
        

        Advertisement.Initialize(UnityAdsIdANDROID);
    }

    /// <summary>
    /// Re-enabling the banner only shows a banner already created; if Start skipped the request,
    /// nothing appears.
    /// </summary>
    public void EnabledAds(AdType adTypes = AdType.Banner)
    {
        switch (adTypes)
        {
            case AdType.Banner:
                SetEnableBanner();
                break;
            case AdType.Interstitial:
                SetEnableInterstitial();
                break;
            case AdType.ALL:
                SetEnableBanner();
                SetEnableInterstitial();
                break;
        }
        
    }

    /// <summary>
    /// Turns the chosen ads off now and saves when they may return; customPeriod is read only for
    /// PeriodType.Custom.
    /// </summary>
    public void DisableAds(AdType adTypes = AdType.Banner, PeriodType periodType = PeriodType.Session, TimeSpan customPeriod = new TimeSpan())
    {
        TimeSpan actualPeriod = new TimeSpan();

        switch (periodType)
        {
            case PeriodType.Custom:
                // Drops fractions of a second, e.g. 90.7 seconds becomes 90.
                actualPeriod = new TimeSpan(0, 0, (int) customPeriod.TotalSeconds);
                break;
            case PeriodType.Session:
                actualPeriod = new TimeSpan(0);
                break;
            case PeriodType.Day:
                actualPeriod = new TimeSpan(1, 0, 0, 0);
                break;
            case PeriodType.Week:
                actualPeriod = new TimeSpan(7, 0, 0, 0);
                break;
            case PeriodType.Forever:
                // Forever is saved as 730 days from now.
                actualPeriod = new TimeSpan(730, 0, 0, 0);
                break;
        }


        switch (adTypes)
        {
            case AdType.Banner:
                SetDisableBanner(actualPeriod);
                break;
            case AdType.Interstitial:
                SetDisableInterstitial(actualPeriod);
                break;
            case AdType.ALL:
                SetDisableBanner(actualPeriod);
                SetDisableInterstitial(actualPeriod);
                break;
        }
    }

    /// <summary>
    /// Tries at most one network per call, in the order AppLovin, Unity Ads, AdMob, skipping
    /// networks already tried this rotation.
    /// </summary>
    public void ShowInterstitial()
    {
        if (!showAds)
        {
            return;
        }

        if (delay < maxDelay)
        {
            return;
        }

        // Reset before any network is tried, so a call that shows nothing still starts a new
        // two-second wait.
        delay = 0;

        // The flag is set even when nothing is preloaded, so the call falls through to the next
        // network.
        if (!applovinInterShown)
        {
            applovinInterShown = true;
            if (AppLovin.HasPreloadedInterstitial())
            {
                AppLovin.ShowInterstitial();
                return;
            }
        }

        if (!unityadsInterShown)
        {
            unityadsInterShown = true;
            if (Advertisement.IsReady())
            {
                ShowOptions options = new ShowOptions();

                options.resultCallback = UnityAdsComplete;

                // UnityAdsComplete acts only when exitAds is set.
                Advertisement.Show(null, options);
                return;
            }
        }

        if (!admobInterShown)
        {
            admobInterShown = true;
            if (interstitial.IsLoaded())
            {
                interstitial.Show();

                // Whether it was shown or not yet loaded, a fresh interstitial is requested.
                RequestAdmobInter();
                return;
            }
            RequestAdmobInter();
        }

        // Reached when no tried network had an ad, or every flag was already set, and the rotation
        // restarts. Example: after three calls that each showed an ad, the fourth shows nothing
        // and only clears the flags.
        admobInterShown = false;
        unityadsInterShown = false;
        adbuddizInterShown = false;
        applovinInterShown = false;
        startappShown = false;
    }

    public static bool IsInternetConection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// False before any instance exists; readiness is asked of Unity Ads only, not AppLovin.
    /// </summary>
    public static bool IsReadyRewardedVideoStatic()
    {
        return Instance != null && Instance.IsReadyRewardedVideo();
    }

    public bool IsReadyRewardedVideo()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// A new request replaces any callback still pending; if neither network is ready nothing is
    /// shown and the callback stays stored.
    /// </summary>
    public void ShowRewardedVideo(RewardedVideoDelegate complete)
    {
        rewardedVideoComplete = complete;

        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        } else if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();

            options.resultCallback = UnityAdsRewardedComplete;

            // Only a Finished result runs the callback, through UnityAdsRewardedComplete.
            Advertisement.Show("rewardedVideo", options);
        }
    }

    // Update is called once per frame
    void Update () {
        // While ads are off the timer freezes instead of counting time spent disabled.
        if (!showAds)
        {
            return;
        }

        delay += Time.deltaTime;
    }

    /// <summary>
    /// Created once in Start; SetEnableBanner and SetDisableBanner only show or hide this instance.
    /// </summary>
    private void RequestAdMobBanner()
    {
        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(AdMobBannerIdANDROID, AdSize.Banner, AdPosition.Bottom);

        // Create an empty ad request.
        AdRequest request = createAdRequest();

        // Load the banner with the request.
        bannerView.LoadAd(request);

    }

    private void RequestAdmobInter()
    {
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(AdMobInterstitialIdANDROID);

        // Each request creates a new interstitial object and subscribes the close handler to it.
        interstitial.OnAdClosed += HandleInterstitialClosed;


        // Create an empty ad request.
        AdRequest request = createAdRequest();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    private AdRequest createAdRequest() 
    {
        return new AdRequest.Builder().Build();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// AppLovin event names are matched by substring except LOADINTERFAILED, which must match
    /// exactly; load events need no action here.
    /// </summary>
    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("DISPLAYEDINTER"))
        {
            // An ad was shown.
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // An ad was closed.
            AppLovin.PreloadInterstitial();

        }
        else if (ev.Contains("LOADEDINTER") || ev.Equals("LOADINTERFAILED"))
        {
        }
        else if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            // An approved reward runs the pending rewarded-video callback.
            DidComplete();
        }
        else if (ev.Contains("LOADEDREWARDED") || ev.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Loads the next rewarded ad once the current one closes, as HIDDENINTER does for
            // interstitials.
            AppLovin.LoadRewardedInterstitial();
        }

        
    }

    void onAdStartedEvent()
    {
        Debug.Log("onAdStartedEvent");
    }

    void onAdEndedEvent()
    {
        Debug.Log("onAdEndedEvent");
        // With exitAds set, the end of an ad closes the application; the AdMob close handler,
        // DidHideAd and UnityAdsComplete do the same.
        if (exitAds)
        {
            Application.Quit();
        }
    }

    void onAdViewedEvent(double watched, double length)
    {
        Debug.Log("onAdViewedEvent. watched: " + watched + ", length: " + length);
    }

    void onCachedAdAvailableEvent()
    {
        Debug.Log("onCachedAdAvailableEvent");
    }

    private void SetEnableBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
        
        
    }

    private void SetEnableInterstitial()
    {
        showAds = true;
    }

    private void SetDisableBanner(TimeSpan customPeriod = new TimeSpan())
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
        
        // Saves now plus the period, so a Session disable saves the current time and has already
        // expired by the next Start check.
        SaveTimeDisableAds(keyDisableTimeBanner, DateTime.Now.Add(customPeriod));
    }

    private void SetDisableInterstitial(TimeSpan customPeriod = new TimeSpan())
    {
        showAds = false;

        SaveTimeDisableAds(keyDisableTimeInter, DateTime.Now.Add(customPeriod));
    }

    /// <summary>
    /// Written with DateTime.ToString and read back with DateTime.Parse, both in the current
    /// culture.
    /// </summary>
    private void SaveTimeDisableAds(string key, DateTime endTime)
    {
        PlayerPrefs.SetString(key, endTime.ToString());
        PlayerPrefs.Save();
    }

    private DateTime LoadTimeDisableAds(string key)
    {
        // With no saved key the default is the current time, so the difference checked in Start is
        // about zero and ads stay enabled.
        return DateTime.Parse(PlayerPrefs.GetString(key, DateTime.Now.ToString()));
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }

    private void DidHideAd()
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }

    private void DidFetch()
    {
    }

    private void DidFail(string adBuddizRewardedVideo)
    {
        rewardedVideoComplete = null;
    }

    private void DidNotComplete()
    {
        rewardedVideoComplete = null;
    }

    private void DidComplete()
    {
        if (rewardedVideoComplete != null)
        {
            // The field is cleared before the call, so a callback that requests another rewarded
            // video keeps its new delegate.
            RewardedVideoDelegate temp = rewardedVideoComplete;
            rewardedVideoComplete = null;

            temp();
        }
    }

    private void UnityAdsRewardedComplete(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                DidComplete();
                break;
            // Failed and Skipped grant nothing and leave the callback pending.
            case ShowResult.Failed:
                
                break;
            case ShowResult.Skipped:

                break;
        }
    }

    /// <summary>
    /// The interstitial result is ignored except to quit when exitAds is set.
    /// </summary>
    private void UnityAdsComplete(ShowResult result)
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }
}
