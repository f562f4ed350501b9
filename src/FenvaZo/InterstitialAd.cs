/*
 * Wraps a single interstitial ad unit on top of the static MoPubManager events and MoPub calls.
 * Those events are shared by every instance, so each handler first checks that the event concerns
 * its own unit. A load sets IsLoaded. A close runs Complete, which refetches or marks the ad
 * unloaded and then fires OnComplete once. Expiry and failure trigger refetches when
 * CalvoVex.AutoFetch is set. Destroy has to be called before an instance is dropped, or its
 * handlers stay attached to the static events.
 */
using System;
using UnityEngine;

namespace FenvaZo
{
    public class InterstitialAd
    {
        private string _adUnit;

        /// <summary>
        /// Becomes false on each fetch request and stays false until the loaded event for this unit
        /// arrives.
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Handlers added before a display. Complete clears them after they run once.
        /// </summary>
        public Action OnComplete;

        public Action OnAdClicked;
        public Action OnAdLoaded;
        public Action OnAdFailed;

        public InterstitialAd(string adUnit)
        {
            Debug.Log("Creating an interstitial for ad unit " + adUnit);

            _adUnit = adUnit;
            // Plugins are loaded and events registered before the first Fetch, so the loaded or
            // failed event for that request already has a handler.
            MoPubWrapper.loadInterstitialPluginsForAdUnits(_adUnit);
            RegisterEvents();

            if (CalvoVex.AutoFetch)
            {
                Fetch();
            }
        }

        protected void Fetch()
        {
            Debug.Log("Fetching interstitial for ad unit " + _adUnit);

            IsLoaded = false;
            MoPub.requestInterstitialAd(_adUnit, string.Empty);
        }

        public void Show()
        {
            Debug.Log("Displaying interstitial for ad unit " + _adUnit);
            MoPub.showInterstitialAd(_adUnit);
        }

        /// <summary>
        /// With AutoFetch on, Fetch resets IsLoaded and requests the next ad before OnComplete
        /// runs, so a callback that checks availability sees the ad as not yet loaded.
        /// </summary>
        private void Complete()
        {
            if (CalvoVex.AutoFetch)
            {
                Fetch();
            }
            else
            {
                IsLoaded = false;
            }

            if (OnComplete != null)
                OnComplete();

            // Clearing after the call stops handlers added for one display from firing again on
            // the next close.
            OnComplete = null;
        }

        /// <summary>
        /// Unhooks the static events and drops all callbacks. Nothing registers the events again
        /// afterwards, so the instance can no longer receive load or close events.
        /// </summary>
        public void Destroy()
        {
            Debug.Log("Destroying interstitial for ad unit " + _adUnit);

            UnregisterEvents();
            OnComplete = null;
            OnAdClicked = null;
            OnAdFailed = null;
            OnAdLoaded = null;
        }

        #region Private callbacks
        private void RegisterEvents()
        {
            MoPubManager.onInterstitialLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.onInterstitialClickedEvent += OnMoPubClickedEvent;
            MoPubManager.onInterstitialDismissedEvent += OnMoPubClosedEvent;
            MoPubManager.onInterstitialExpiredEvent += OnMoPubExpiredEvent;
            MoPubManager.onInterstitialFailedEvent += OnMoPubFailedEvent;
        }

        private void UnregisterEvents()
        {
            MoPubManager.onInterstitialLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.onInterstitialClickedEvent -= OnMoPubClickedEvent;
            MoPubManager.onInterstitialDismissedEvent -= OnMoPubClosedEvent;
            MoPubManager.onInterstitialExpiredEvent -= OnMoPubExpiredEvent;
            MoPubManager.onInterstitialFailedEvent -= OnMoPubFailedEvent;
        }

        private void OnMoPubLoadedEvent(string adUnit)
        {
            // Static events fire for every unit, so events meant for other units are ignored.
            if (adUnit != _adUnit)
            {
                return;
            }

            Debug.Log("Interstitial ad loaded for ad unit " + _adUnit);
            IsLoaded = true;
            
            if (OnAdLoaded != null)
                OnAdLoaded();
        }

        private void OnMoPubClickedEvent(string adUnit)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            Debug.Log("Interstitial ad clicked for ad unit " + _adUnit);

            if (OnAdClicked != null)
                OnAdClicked();
        }

        private void OnMoPubClosedEvent(string adUnit)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            Debug.Log("Interstitial ad for ad unit " + _adUnit + " displayed succesfully.");
            Complete();
        }

        private void OnMoPubExpiredEvent(string adUnit)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            // Expiry does not clear IsLoaded by itself. Only the Fetch call under AutoFetch resets
            // it.
            Debug.Log("Interstitial ad for ad unit " + _adUnit + " expired. Reloading ...");

            if (CalvoVex.AutoFetch)
            {
                Fetch();
            }
        }

        private void OnMoPubFailedEvent(string errorMsg)
        {
            // The failure event carries an error message instead of a unit, so this unit is
            // matched as a substring of that message.
            if (!errorMsg.Contains(_adUnit))
            {
                return;
            }

            Debug.Log("Interstitial ad for ad unit " + _adUnit + " failed to load.");

            if (CalvoVex.AutoFetch)
            {
                // When the device is offline, the refetch waits one second instead of running at
                // once. OnAdFailed fires afterwards in every case, including when AutoFetch is
                // off.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log("Network is not available, waiting 1 second before fetching another interstitial ...");
                    CyveBexBehaviour.InvokeAfter(Fetch, 1.0f);
                }
                else
                {
                    Fetch();
                }
            }

            if (OnAdFailed != null)
                OnAdFailed();
        }
        #endregion
    }
}
