/*
 * Wraps one MoPub rewarded video ad unit. The constructor subscribes to MoPubManager's events and
 * requests the first video, and every close or expiry requests the next one. IsLoaded turns true
 * only on this unit's load event and false again at each request. Show clears the reward flag, the
 * reward event sets it, and the close event passes it to OnComplete once. On failure it retries
 * immediately, or after one second when offline, without checking CalvoVex.AutoFetch, although
 * Fetch only sends a request when that flag is set.
 */
using System;
using UnityEngine;

namespace FenvaZo
{
    /// <summary>
    /// One MoPub rewarded video ad unit, built like InterstitialAd.
    /// </summary>
    public class RewardedVideoAd
    {
        private string _adUnit;
        private bool _isLoaded;
        private bool _rewarded;

        /// <summary>Called once, with whether the reward was received, then cleared.</summary>
        public Action<bool> OnComplete;

        public RewardedVideoAd(string adUnit)
        {
            Debug.Log("Creating a rewarded video for ad unit " + adUnit);
            _adUnit = adUnit;
            MoPubWrapper.loadRewardedVideoPluginsForAdUnits(_adUnit);
            MoPubManager.onRewardedVideoLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.onRewardedVideoFailedEvent += OnMoPubFailedEvent;
            MoPubManager.onRewardedVideoExpiredEvent += OnMoPubExpiredEvent;
            MoPubManager.onRewardedVideoReceivedRewardEvent += OnMoPubRewardEvent;
            MoPubManager.onRewardedVideoClosedEvent += OnMoPubClosedEvent;
            Fetch();
        }

        public bool IsLoaded()
        {
            return _isLoaded;
        }

        public void Show()
        {
            // The flag is cleared here so a reward from an earlier showing cannot carry over.
            _rewarded = false;
            MoPub.showRewardedVideo(_adUnit);
        }

        public void Destroy()
        {
            MoPubManager.onRewardedVideoLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.onRewardedVideoFailedEvent -= OnMoPubFailedEvent;
            MoPubManager.onRewardedVideoExpiredEvent -= OnMoPubExpiredEvent;
            MoPubManager.onRewardedVideoReceivedRewardEvent -= OnMoPubRewardEvent;
            MoPubManager.onRewardedVideoClosedEvent -= OnMoPubClosedEvent;
            OnComplete = null;
        }

        private void Fetch()
        {
            // The flag is cleared before requesting, so IsLoaded stays false until this unit's
            // load event arrives.
            _isLoaded = false;
            if (CalvoVex.AutoFetch)
                MoPub.requestRewardedVideo(_adUnit);
        }

        private void OnMoPubLoadedEvent(string adUnit)
        {
            // The OR-assignment keeps the value true when another unit's load event arrives.
            _isLoaded |= adUnit == _adUnit;
        }

        private void OnMoPubRewardEvent(string adUnit, string label, float amount)
        {
            _rewarded |= adUnit == _adUnit;
        }

        private void OnMoPubExpiredEvent(string adUnit)
        {
            if (adUnit == _adUnit)
                Fetch();
        }

        private void OnMoPubClosedEvent(string adUnit)
        {
            if (adUnit != _adUnit)
                return;

            // The next request goes out before the callback runs, so IsLoaded is already false
            // inside OnComplete.
            Fetch();
            Action<bool> onComplete = OnComplete;
            OnComplete = null;
            if (onComplete != null)
                onComplete(_rewarded);
        }

        private void OnMoPubFailedEvent(string errorMsg)
        {
            // Offline, it waits one second before retrying, as InterstitialAd does.
            if (!errorMsg.Contains(_adUnit))
                return;
            if (Application.internetReachability == NetworkReachability.NotReachable)
                CyveBexBehaviour.InvokeAfter(Fetch, 1.0f);
            else
                Fetch();
        }
    }
}
