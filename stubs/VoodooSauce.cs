// Stands in for the publisher's SDK front (VoodooSauce) and its IPurchaseDelegate. No store: a
// purchase always answers unpaid, a restore restores nothing, cross promo only logs. The ads calls
// hand on to the project's FenvaZo.CalvoVex, set up with its three ad units on first use.
using System;
using FenvaZo;
using UnityEngine;
using UnityEngine.Purchasing;

public interface IPurchaseDelegate
{
    void OnPurchaseComplete(string productId);
    void OnInitializeFailure(InitializationFailureReason reason);
    void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
    void OnInitializeSuccess();
}

public static class VoodooSauce
{
    private static IPurchaseDelegate _purchaseDelegate;
    private static bool _adsReady;

    /// <summary>Empty means the control group.</summary>
    public static string GetPlayerCohort() => PlayerPrefs.GetString("VoodooSauce_Cohort", "");
    public static bool IsPremium() => PlayerPrefs.GetInt("VoodooSauce_Premium", 0) == 1;

    public static void EnablePremium() { PlayerPrefs.SetInt("VoodooSauce_Premium", 1); HideBanner(); }

    public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate) => _purchaseDelegate = purchaseDelegate;

    /// <summary>A billing stand-in never makes anyone premium.</summary>
    public static void Purchase(string productId)
    {
        Debug.Log("Purchase of " + productId + ": no store here, unpaid");
        _purchaseDelegate?.OnPurchaseFailure(productId, PurchaseFailureReason.PurchasingUnavailable);
    }

    public static void RestorePurchases() => Debug.Log("Restore purchases: nothing to restore");
    public static void ShowCrossPromo(object parameters) => Debug.Log("Cross promo shown");
    public static void HideCrossPromo() => Debug.Log("Cross promo hidden");
    public static bool IsRewardedVideoAvailable() { InitAds(); return CalvoVex.IsRewardedVideoAvailable(); }
    public static void HideBanner() { InitAds(); CalvoVex.HideBanner(); }
    public static void ShowRewardedVideo(Action<bool> onComplete) { InitAds(); CalvoVex.ShowRewardedVideo(onComplete); }
    public static void OnGamePlayed() { InitAds(); CalvoVex.OnGamePlayed(); }

    public static void ShowBanner()
    {
        InitAds();
        if (!IsPremium())
            CalvoVex.ShowBanner(null);
    }

    public static void ShowInterstitial(Action onComplete)
    {
        InitAds();
        if (!IsPremium())
            CalvoVex.ShowInterstitial(onComplete);
        else
            onComplete?.Invoke();
    }

    private static void InitAds()
    {
        if (_adsReady)
            return;

        _adsReady = true;
        CalvoVex.Init();
        CalvoVex.SetAdUnit(AdUnitType.Banner, "banner-unit");
        CalvoVex.SetAdUnit(AdUnitType.Interstitial, "interstitial-unit");
        CalvoVex.SetAdUnit(AdUnitType.RewardedVideo, "rewarded-unit");
    }
}
