/*
 * Tests for AdsManager that drive it frame by frame and read what the ad networks print.
 * Interstitials are checked for taking turns between networks, for waiting between shows, and for
 * skipping a network that has nothing loaded. Other tests check that disabling ads lasts across
 * launches for the chosen period, that rewards are paid only on a completed or approved video,
 * that the exit option quits, and that the badge icon follows ad readiness and the network.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : SceneTest
{
    AdsManager a;

    void Ads() { a = Object("Main Camera").AddComponent<AdsManager>(); Run(0.1f); }

    /// <summary>
    /// Returns only the text printed while f runs, by remembering how long Output was before the
    /// call.
    /// </summary>
    string During(Action f) { int n = Output.Length; f(); return Output.Substring(n); }

    string Shown() => During(() => a.ShowInterstitial());

    /// <summary>
    /// Runs 2.1 s of frames, about 105 steps of 0.02 s, before asking for the next interstitial.
    /// </summary>
    string Next() { Run(2.1f); return Shown(); }

    /// <summary>
    /// Each call starts a fresh launch and a new manager, then disables every ad type for period p
    /// (s seconds when Custom). It shows an interstitial, relaunches and shows again, and returns
    /// everything printed along the way.
    /// </summary>
    string Relaunched(AdsManager.PeriodType p, double s = 0)
    {
        PlayerHost.NewLaunch();
        Ads();
        a.DisableAds(AdsManager.AdType.ALL, p, TimeSpan.FromSeconds(s));
        return During(() => { a.ShowInterstitial(); PlayerHost.NewLaunch(); Ads(); a.ShowInterstitial(); });
    }

    static void Video() { Advertisement.fills = true; Advertisement.Initialize(""); }

    /// <summary>
    /// Builds B with a child Icon and DirtyHackDisableNoAds on B, then returns the Icon, whose
    /// active state the badge test reads.
    /// </summary>
    GameObject Badge() { var b = Object("B"); Object("Icon").transform.parent = b.transform; b.AddComponent<DirtyHackDisableNoAds>(); Run(0.1f); return b.transform.GetChild(0).gameObject; }

    [Fact]
    public void InTurn()
    {
        // The id is set before the first frames run, and the test checks that startup keeps it.
        a = Object("Main Camera").AddComponent<AdsManager>();
        a.UnityAdsIdANDROID = "game";
        Run(0.1f);
        Assert.Equal("game", a.UnityAdsIdANDROID);
        Assert.Contains("AppLovin", Shown());
        // An interstitial asked for right after the first one prints nothing.
        Assert.Equal("", Shown());
        Assert.Contains("Unity Ads", Next());
        Assert.Contains("AdMob", Next());
        a.DisableAds();
        a.EnabledAds();
        Assert.EndsWith("hidden\nAdMob: banner shown\n", Output);
    }

    [Fact]
    public void NotReadySkipped()
    {
        AppLovin.fills = Advertisement.fills = false;
        Ads();
        // AppLovin and Unity Ads are both unfilled, so AdMob is the first network that shows.
        Assert.Contains("AdMob", Shown());
        Video();
        // This is AppLovin's turn, which is still unfilled, so nothing is printed even though
        // Unity Ads is now ready.
        Assert.Equal("", Next());
        Assert.Contains("Unity Ads", Next());
    }

    [Fact]
    public void OffKept()
    {
        // A Session-only disable holds for the first show, and the show after the relaunch goes
        // through.
        Assert.Equal("AdMob: banner loaded\nAppLovin: interstitial shown\n", Relaunched(AdsManager.PeriodType.Session));
        // 65.9 s and a whole day both outlast both shows, so neither launch prints anything.
        Assert.Equal("", Relaunched(AdsManager.PeriodType.Custom, 65.9));
        Assert.Equal("", Relaunched(AdsManager.PeriodType.Day));
        a.EnabledAds(AdsManager.AdType.ALL);
        Assert.Contains("AppLovin", Shown());
    }

    [Fact]
    public void Reward()
    {
        Ads();
        AppLovin.fills = false;
        int paid = 0;
        a.ShowRewardedVideo(() => paid++);
        // The reward callback runs when this AppLovin event arrives, which pays 1.
        a.gameObject.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO");
        Assert.Equal(1, paid);
        Advertisement.outcome = ShowResult.Skipped;
        // A skipped video pays nothing, and the finished video after it adds 10, for a total of
        // 11.
        a.ShowRewardedVideo(() => paid++);
        Advertisement.outcome = ShowResult.Finished;
        a.ShowRewardedVideo(() => paid += 10);
        Assert.Equal(11, paid);
    }

    [Fact]
    public void ExitAds()
    {
        AppLovin.fills = false;
        Ads();
        a.exitAds = true;
        a.ShowInterstitial();
        Assert.True(PlayerHost.quit);
    }

    [Fact]
    public void BadgeShown()
    {
        Assert.False(Badge().activeSelf);
        Advertisement.fills = false;
        Ads();
        var b = Badge();
        Assert.False(b.activeSelf);
        Video();
        Run(0.1f);
        Assert.True(b.activeSelf);
        Application.internetReachability = NetworkReachability.NotReachable;
        Run(0.1f);
        Assert.False(b.activeSelf);
    }
}
