/*
 * Tests the ads front CalvoVex and the VoodooSauce wrapper by raising MoPubManager events and
 * advancing game time with Host.Run, then checking a shared static log of fetches and shows. The
 * static constructor subscribes the log handlers once for the whole class. Each test's constructor
 * resets the player prefs, the network setting and AutoFetch, sets the three ad units and empties
 * the log. Dispose repeats the same reset after each test.
 */
using System;
using System.Collections.Generic;
using FenvaZo;
using UnityEngine;
using Xunit;

// Log: "loaded UNIT" for each interstitial or rewarded video fetched, "shown UNIT" for each ad shown.
public class AdsTests : IDisposable
{
    /// <summary>
    /// The log is static and shared across tests, so the constructor clears it before each test.
    /// xUnit runs the tests of one class one at a time, so they cannot mix entries.
    /// </summary>
    private static readonly List<string> Log = new List<string>();

    static AdsTests()
    {
        // A banner is logged as shown when its load event fires. An interstitial counts as shown
        // when it is dismissed and a rewarded video when it is closed.
        Action<string> loaded = unit => Log.Add("loaded " + unit), shown = unit => Log.Add("shown " + unit);
        MoPubManager.onInterstitialLoadedEvent += loaded;
        MoPubManager.onRewardedVideoLoadedEvent += loaded;
        MoPubManager.onAdLoadedEvent += shown;
        MoPubManager.onInterstitialDismissedEvent += shown;
        MoPubManager.onRewardedVideoClosedEvent += shown;
    }

    public AdsTests()
    {
        // Starts from the same state as a finished test: no prefs (so not premium), network
        // reachable and AutoFetch on.
        Dispose();
        VoodooSauce.HideBanner(); // its one-time set-up first, so that it cannot replace ours later
        CalvoVex.Init();
        SetAdUnits();
        // The set-up above may fetch ads, so the log is cleared here to keep those fetches out of
        // each test's counts.
        Log.Clear();
    }

    public void Dispose()
    {
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("GAME_NETWORK", null);
        CalvoVex.AutoFetch = true;
    }

    private static void SetAdUnits()
    {
        CalvoVex.SetAdUnit(AdUnitType.Banner, "banner-unit");
        CalvoVex.SetAdUnit(AdUnitType.Interstitial, "interstitial-unit");
        CalvoVex.SetAdUnit(AdUnitType.RewardedVideo, "rewarded-unit");
    }

    private static int Shown(string unit) => Log.FindAll(line => line == "shown " + unit).Count;

    [Fact]
    public void InterstitialNotLoadedIsNotShown()
    {
        CalvoVex.AutoFetch = false;
        SetAdUnits();
        // The zero conditions leave the missing load as the only thing that blocks the ad, and the
        // callback still runs at once.
        CalvoVex.SetInterstitialAdsDisplayConditions(0, 0, 0);
        bool done = false;
        CalvoVex.ShowInterstitial(() => done = true);
        Assert.True(done);
        Assert.Empty(Log);
    }

    [Fact]
    public void InterstitialShownAfterTheDelaysThenConditionsRestart()
    {
        int done = 0;
        // With a 1 s first delay and 2 s spacing: at 1.1 s one interstitial shows and the next
        // call is too soon. At 2.2 s (1.1 s after the show) it is still blocked, and at 3.2 s (2.1
        // s after) it shows again. Every call runs its callback, giving done 3.
        CalvoVex.SetInterstitialAdsDisplayConditions(1, 2, 100);
        CalvoVex.ShowInterstitial(() => done++); // too soon: called back at once, nothing shown
        Assert.Equal(1, done);
        Assert.Empty(Log);
        Host.Run(1.1f);
        CalvoVex.ShowInterstitial(() => done++);
        CalvoVex.ShowInterstitial(() => done++);
        Assert.Equal(3, done);
        Assert.Equal(1, Shown("interstitial-unit"));
        Host.Run(1.1f);
        CalvoVex.ShowInterstitial(null);
        Assert.Equal(1, Shown("interstitial-unit"));
        Host.Run(1f);
        CalvoVex.ShowInterstitial(null);
        Assert.Equal(2, Shown("interstitial-unit"));
    }

    [Fact]
    public void InterstitialShownAfterTheNumberOfGames()
    {
        // With a 1000 s spacing, only the 2-game limit can allow another show. The second game,
        // counted here through VoodooSauce, lets exactly one more call through.
        CalvoVex.SetInterstitialAdsDisplayConditions(0, 1000, 2);
        CalvoVex.ShowInterstitial(null);
        CalvoVex.OnGamePlayed();
        CalvoVex.ShowInterstitial(null);
        Assert.Equal(1, Shown("interstitial-unit"));
        VoodooSauce.OnGamePlayed();
        CalvoVex.ShowInterstitial(null);
        CalvoVex.ShowInterstitial(null);
        Assert.Equal(2, Shown("interstitial-unit"));
        Assert.Equal("0s before the first interstitial, 1000s OR 2 max games between two interstitial ads.", new InterstitialAdDisplayConditions(0, 1000, 2).ToString());
    }

    [Fact]
    public void RewardedVideoReportsItsRewardAndCountsAsAnAd()
    {
        // No interstitial appears in the log after the rewarded video, so the video counts as the
        // last ad for the 1000 s spacing. The rewarded unit is fetched again after it closes.
        CalvoVex.SetInterstitialAdsDisplayConditions(0, 1000, 5);
        bool? rewarded = null;
        VoodooSauce.ShowRewardedVideo(r => rewarded = r);
        CalvoVex.ShowInterstitial(null);
        Assert.True(rewarded);
        Assert.Equal(new[] { "shown rewarded-unit", "loaded rewarded-unit" }, Log);
        // An ad built directly on another unit reports false to OnComplete when its close event
        // fires with no reward event before it.
        RewardedVideoAd ad = new RewardedVideoAd("skipped-unit");
        ad.OnComplete = r => rewarded = r;
        MoPubManager.onRewardedVideoClosedEvent("skipped-unit");
        ad.Destroy();
        Assert.False(rewarded);
    }

    [Fact]
    public void ShowBannerAndHideBannerReachTheBanner()
    {
        int shown = 0;
        CalvoVex.ShowBanner(() => shown++);
        CalvoVex.HideBanner();
        MoPubManager.onAdFailedEvent("banner-unit: failed"); // a hidden banner is not fetched again
        Assert.Equal(1, Shown("banner-unit"));
        // VoodooSauce.ShowBanner gives a null callback, so the counter stays at 1 while the banner
        // loads again.
        VoodooSauce.ShowBanner();
        Assert.Equal(2, Shown("banner-unit"));
        Assert.Equal(1, shown);
    }

    [Fact]
    public void PremiumPlayerGetsNoBannerNorInterstitial()
    {
        // Zero conditions leave premium as the only block. Both calls are skipped, yet the
        // interstitial callback still runs.
        CalvoVex.SetInterstitialAdsDisplayConditions(0, 0, 0);
        VoodooSauce.EnablePremium();
        bool done = false;
        VoodooSauce.ShowBanner();
        VoodooSauce.ShowInterstitial(() => done = true);
        Assert.True(done);
        Assert.Empty(Log);
    }

    [Fact]
    public void FailedLoadRetriesAfterASecondOfflineAndAtOnceOnline()
    {
        // The banner is shown first because a hidden banner is not fetched again after a failure.
        CalvoVex.ShowBanner(null);
        Log.Clear();
        Environment.SetEnvironmentVariable("GAME_NETWORK", "none");
        MoPubManager.onInterstitialFailedEvent("interstitial-unit: no network");
        MoPubManager.onRewardedVideoFailedEvent("rewarded-unit: no network");
        MoPubManager.onAdFailedEvent("banner-unit: no network");
        // While offline, failed loads retry after about a second: nothing happens by 0.9 s and all
        // three loads appear by 1.1 s. Back online, a failure fetches again at once, making the
        // fourth entry.
        Host.Run(0.9f);
        Assert.Empty(Log);
        Host.Run(0.2f);
        Assert.Equal(new[] { "loaded interstitial-unit", "loaded rewarded-unit", "shown banner-unit" }, Log);
        Environment.SetEnvironmentVariable("GAME_NETWORK", null);
        MoPubManager.onRewardedVideoFailedEvent("rewarded-unit: no fill");
        Assert.Equal("loaded rewarded-unit", Log[3]);
    }

    [Fact]
    public void ExpiredAdIsFetchedAgain()
    {
        MoPubManager.onInterstitialExpiredEvent("interstitial-unit");
        MoPubManager.onRewardedVideoExpiredEvent("rewarded-unit");
        Assert.Equal(new[] { "loaded interstitial-unit", "loaded rewarded-unit" }, Log);
    }

    [Fact]
    public void EmptyAdUnitRemovesTheAd()
    {
        CalvoVex.SetInterstitialAdsDisplayConditions(0, 0, 0);
        // An empty string or null removes the ad. The interstitial still calls back, the rewarded
        // video reports false, and a later load event for the old unit is logged but the next call
        // shows nothing.
        CalvoVex.SetAdUnit(AdUnitType.Interstitial, "");
        CalvoVex.SetAdUnit(AdUnitType.RewardedVideo, null);
        bool done = false, rewarded = true;
        CalvoVex.ShowInterstitial(() => done = true);
        CalvoVex.ShowRewardedVideo(r => rewarded = r);
        MoPubManager.onInterstitialLoadedEvent("interstitial-unit");
        CalvoVex.ShowInterstitial(null);
        Assert.True(done && !rewarded);
        Assert.Equal(new[] { "loaded interstitial-unit" }, Log);
    }
}
