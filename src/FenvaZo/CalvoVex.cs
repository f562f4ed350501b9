/*
 * Holds at most one banner, one interstitial and one rewarded video ad, each built from an ad unit
 * string, and gates interstitials behind a shared display-conditions object. Init must run first,
 * because ShowInterstitial, ShowRewardedVideo and OnGamePlayed use that conditions object without
 * checking it for null. SetAdUnit then creates or replaces each ad. The show methods check that an
 * ad exists and has loaded. When it has not, they report completion at once, so callers are not
 * left waiting on an ad that will not appear.
 */
using UnityEngine;
using System;

namespace FenvaZo
{
    static class CalvoVex
    {
        /// <summary>
        /// Each of these stays null until SetAdUnit receives a non-empty unit for its type, and
        /// goes back to null if an empty unit is set later.
        /// </summary>
        private static BannerAd _bannerAd;
        private static InterstitialAd _interstitialAd;
        private static RewardedVideoAd _rewardedVideoAd;
        private static InterstitialAdDisplayConditions _interstitialAdDisplayConditions;

        /// <summary>
        /// InterstitialAd reads this flag. When it is true, an ad fetches on creation and again
        /// after it closes, expires or fails to load. When it is false, a closed interstitial stays
        /// unloaded.
        /// </summary>
        public static bool AutoFetch = true;

        /// <summary>
        /// Default display conditions are created before the ad manager and networks start, so they
        /// exist even if SetInterstitialAdsDisplayConditions is never called.
        /// </summary>
        public static void Init()
        {
            Debug.Log("Initializing Ads ...");
            _interstitialAdDisplayConditions = new InterstitialAdDisplayConditions();
            Debug.Log("Interstitial ads display conditions set to : " + _interstitialAdDisplayConditions);
            Debug.Log("Initializing Mopub and ad networks ...");
            MoPubWrapper.InitializeMoPubManager();
            AdZoneInit.Initialize();
        }

        /// <summary>
        /// Any type that is neither Banner nor Interstitial falls through to the rewarded video
        /// branch. A null or empty unit removes the current ad of that type and does not create a
        /// new one.
        /// </summary>
        public static void SetAdUnit(AdUnitType adUnitType, string adUnit)
        {
            if (adUnitType == AdUnitType.Banner)
            {
                UpdateBannerAdUnit(adUnit);
            }
            else if (adUnitType == AdUnitType.Interstitial)
            {
                UpdateInterstitialAdUnit(adUnit);
            }
            else
            {
                UpdateRewardedVideoAdUnit(adUnit);
            }
        }

        /// <summary>
        /// The conditions object is replaced outright, so whatever state the previous instance held
        /// is discarded.
        /// </summary>
        public static void SetInterstitialAdsDisplayConditions(int delayInSecondsBeforeFirstInterstitialAd, int delayInSecondsBetweenInterstitialAds, int maxGamesBetweenInterstitialAds)
        {
            Debug.Log("Setting interstitial ad display conditions to : " + delayInSecondsBeforeFirstInterstitialAd + "s before the first interstitial, " + delayInSecondsBetweenInterstitialAds + "s OR " + maxGamesBetweenInterstitialAds + " max games between two interstitial ads.");
            _interstitialAdDisplayConditions = new InterstitialAdDisplayConditions(delayInSecondsBeforeFirstInterstitialAd, delayInSecondsBetweenInterstitialAds, maxGamesBetweenInterstitialAds);
        }

        #region Banners
        public static void ShowBanner(Action onBannerDisplayed)
        {
            if (_bannerAd == null)
            {
                return;
            }

            Debug.Log("Showing banner ...");
            // The callback is attached to the banner's shown event instead of being called here,
            // so it runs only once the banner reports it is shown.
            _bannerAd.OnAdShown += onBannerDisplayed;
            _bannerAd.Show();
        }

        public static void HideBanner()
        {
            if (_bannerAd == null)
            {
                return;
            }

            Debug.Log("Hiding banner ...");
            _bannerAd.Hide();
        }
        #endregion

        #region Interstitials
        /// <summary>
        /// Only checks that an ad exists and has loaded. The display conditions are not consulted,
        /// so ShowInterstitial may still decline to show it.
        /// </summary>
        internal static bool IsInterstitialAvailable()
        {
            return _interstitialAd != null && _interstitialAd.IsLoaded;
        }

        /// <summary>
        /// Each of the three early returns still invokes onComplete, so a caller that continues its
        /// flow from the callback moves on whether or not an ad appears.
        /// </summary>
        public static void ShowInterstitial(Action onComplete)
        {
            if (_interstitialAd == null)
            {
                Debug.Log("No registered interstitial ad unit.");
                if (onComplete != null)
                {
                    onComplete();
                }

                return;
            }

            if (!_interstitialAd.IsLoaded)
            {
                Debug.Log("Interstitial ad is not loaded yet.");
                if (onComplete != null)
                {
                    onComplete();
                }

                return;
            }

            if (!_interstitialAdDisplayConditions.AreConditionsMet())
            {
                Debug.Log("Interstitial ad display conditions not met.");
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }

            Debug.Log("Displaying an interstitial ad ...");
            // Delegates run in the order they were added, so the conditions record the display
            // before the caller's callback runs. The interstitial clears OnComplete after firing
            // it, so both handlers apply to this one display only.
            _interstitialAd.OnComplete += _interstitialAdDisplayConditions.InterstitialDisplayed;
            if (onComplete != null)
            {
                _interstitialAd.OnComplete += onComplete;
            }

            // Called only after every check has passed, just before the ad is shown.
            QuanoLia.OnFsShown();
            _interstitialAd.Show();
        }
        #endregion

        #region Rewarded Video
        public static bool IsRewardedVideoAvailable()
        {
            return true; // The button is displayed even without internet connection or available ads.
        }

        /// <summary>
        /// Works like ShowInterstitial but passes false on each early return. The display
        /// conditions do not gate rewarded videos.
        /// </summary>
        public static void ShowRewardedVideo(Action<bool> onComplete)
        {
            if (_rewardedVideoAd == null)
            {
                Debug.Log("No registered rewarded video ad unit.");
                if (onComplete != null)
                {
                    onComplete(false);
                }

                return;
            }

            if (!_rewardedVideoAd.IsLoaded())
            {
                Debug.Log("Rewarded video ad is not loaded yet.");
                if (onComplete != null)
                {
                    onComplete(false);
                }

                return;
            }

            Debug.Log("Displaying a rewarded video ad ...");
            // A rewarded video also reports to the interstitial conditions, so rewarded views take
            // part in interstitial pacing.
            _rewardedVideoAd.OnComplete += _interstitialAdDisplayConditions.RewardedVideoDisplayed;
            if (onComplete != null)
            {
                _rewardedVideoAd.OnComplete += onComplete;
            }

            QuanoLia.OnRvShown();
            _rewardedVideoAd.Show();
        }
        #endregion

        // Needed for the interstitial adDisplayConditions
        public static void OnGamePlayed()
        {
            _interstitialAdDisplayConditions.GamePlayed();
        }

        #region Private functions
        /// <summary>
        /// Any existing banner is destroyed first, so an empty unit disables banners instead of
        /// keeping the old one. The interstitial and rewarded video updaters below follow the same
        /// pattern.
        /// </summary>
        private static void UpdateBannerAdUnit(string adUnit)
        {
            if (_bannerAd != null)
            {
                _bannerAd.Destroy();
                _bannerAd = null;
            }

            if (string.IsNullOrEmpty(adUnit))
            {
                Debug.Log("Banner ad unit is empty, no banners will be fetched or displayed.");
                return;
            }

            _bannerAd = new BannerAd(adUnit);
        }

        private static void UpdateInterstitialAdUnit(string adUnit)
        {
            if (_interstitialAd != null)
            {
                _interstitialAd.Destroy();
                _interstitialAd = null;
            }

            if (string.IsNullOrEmpty(adUnit))
            {
                Debug.Log("Interstitial ad unit is empty, no interstitial ad will be fetched or displayed.");
                return;
            }

            _interstitialAd = new InterstitialAd(adUnit);
        }

        private static void UpdateRewardedVideoAdUnit(string adUnit)
        {
            if (_rewardedVideoAd != null)
            {
                _rewardedVideoAd.Destroy();
                _rewardedVideoAd = null;
            }

            if (string.IsNullOrEmpty(adUnit))
            {
                Debug.Log("Rewarded video ad unit is empty, no rewarded video ad will be fetched or displayed.");
                return;
            }

            _rewardedVideoAd = new RewardedVideoAd(adUnit);
        }
        #endregion
    }

}
