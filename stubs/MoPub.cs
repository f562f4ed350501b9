// Stands in for the MoPub Unity plug-in (MoPub, MoPubManager's events) and the publisher's
// MoPubWrapper. No ad network: a request answers at once with a loaded event, a show with the
// dismissed (or received-reward, then closed) events. The events are fields so a test can raise any.
using System;
using UnityEngine;

public enum MoPubAdPosition { BottomCenter }

public class MoPubManager
{
    public static Action<string> onAdLoadedEvent, onAdFailedEvent; // banners
    public static Action<string> onInterstitialLoadedEvent, onInterstitialClickedEvent, onInterstitialDismissedEvent, onInterstitialExpiredEvent, onInterstitialFailedEvent;
    public static Action<string> onRewardedVideoLoadedEvent, onRewardedVideoFailedEvent, onRewardedVideoExpiredEvent, onRewardedVideoClosedEvent;
    public static Action<string, string, float> onRewardedVideoReceivedRewardEvent;
}

public class MoPub
{
    public static void createBanner(string adUnit, MoPubAdPosition position) => MoPubManager.onAdLoadedEvent?.Invoke(adUnit);
    public static void showBanner(string adUnit, bool shouldShow) { if (shouldShow) MoPubManager.onAdLoadedEvent?.Invoke(adUnit); }
    public static void destroyBanner(string adUnit) => Debug.Log("MoPub: destroyBanner " + adUnit);
    public static void requestInterstitialAd(string adUnit, string keywords) => MoPubManager.onInterstitialLoadedEvent?.Invoke(adUnit);
    public static void showInterstitialAd(string adUnit) => MoPubManager.onInterstitialDismissedEvent?.Invoke(adUnit);
    public static void requestRewardedVideo(string adUnit) => MoPubManager.onRewardedVideoLoadedEvent?.Invoke(adUnit);

    public static void showRewardedVideo(string adUnit)
    {
        MoPubManager.onRewardedVideoReceivedRewardEvent?.Invoke(adUnit, "reward", 1f);
        MoPubManager.onRewardedVideoClosedEvent?.Invoke(adUnit);
    }
}

public class MoPubWrapper
{
    public static void InitializeMoPubManager() => Debug.Log("MoPub: initialized");
    public static void loadBannerPluginsForAdUnits(string adUnit) => Debug.Log("MoPub: banner " + adUnit);
    public static void loadInterstitialPluginsForAdUnits(string adUnit) => Debug.Log("MoPub: interstitial " + adUnit);
    public static void loadRewardedVideoPluginsForAdUnits(string adUnit) => Debug.Log("MoPub: rewarded video " + adUnit);
}
