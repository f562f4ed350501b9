/*
 * Wraps one MoPub banner ad unit. Show creates the banner on first use and later only toggles its
 * visibility, while Hide and Destroy clear the wish to show it. Load and failure events arrive
 * from MoPubManager for every unit and are filtered to this ad unit. A failure marks the banner as
 * not created and, when CalvoVex.AutoFetch allows, fetches again, one second later if the device
 * is offline.
 */
using System;
using UnityEngine;

namespace FenvaZo
{
    /// <summary>
    /// One MoPub banner ad unit, built like InterstitialAd.
    /// </summary>
    public class BannerAd
    {
        private string _adUnit;
        private bool _created;
        /// <summary>
        /// _wanted records the last Show or Hide. Fetch reads it, so a failed load only retries
        /// while showing is still wanted.
        /// </summary>
        private bool _wanted;

        /// <summary>Runs once, when the banner is next shown, then is cleared.</summary>
        public Action OnAdShown;

        public BannerAd(string adUnit)
        {
            Debug.Log("Creating a banner for ad unit " + adUnit);
            _adUnit = adUnit;
            // Only the plugins are loaded here; the banner itself is created on the first Show.
            MoPubWrapper.loadBannerPluginsForAdUnits(_adUnit);
            MoPubManager.onAdLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.onAdFailedEvent += OnMoPubFailedEvent;
        }

        public void Show()
        {
            _wanted = true;
            if (_created)
                MoPub.showBanner(_adUnit, true);
            else
                Fetch();
        }

        public void Hide()
        {
            _wanted = false;
            MoPub.showBanner(_adUnit, false);
        }

        public void Destroy()
        {
            _wanted = false;
            MoPubManager.onAdLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.onAdFailedEvent -= OnMoPubFailedEvent;
            MoPub.destroyBanner(_adUnit);
            OnAdShown = null;
        }

        private void Fetch()
        {
            // A retry coming after Hide or Destroy must not show the banner again.
            _created = _wanted;
            if (_wanted)
                MoPub.createBanner(_adUnit, MoPubAdPosition.BottomCenter);
        }

        private void OnMoPubLoadedEvent(string adUnit)
        {
            if (adUnit != _adUnit)
                return;

            // The callback is copied and cleared before the call, so a callback registered during
            // the call waits for the next load.
            Action onAdShown = OnAdShown;
            OnAdShown = null;
            if (onAdShown != null)
                onAdShown();
        }

        private void OnMoPubFailedEvent(string errorMsg)
        {
            // A failure carries only a message, so this unit is recognised by its id appearing in
            // that message.
            if (!errorMsg.Contains(_adUnit))
                return;

            _created = false;
            if (!CalvoVex.AutoFetch)
                return;
            if (Application.internetReachability == NetworkReachability.NotReachable)
                CyveBexBehaviour.InvokeAfter(Fetch, 1.0f);
            else
                Fetch();
        }
    }
}
