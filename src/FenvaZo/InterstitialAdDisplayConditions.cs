/*
 * Decides whether an interstitial may show, using one clock and one game counter. The clock starts
 * when the object is constructed and restarts whenever an interstitial or rewarded video is
 * reported, which also zeroes the game count. GamePlayed adds one game. With the defaults of 30,
 * 30 and 3, nothing shows in the first 30 seconds; after an ad, either 30 seconds or 3 games is
 * enough.
 */
using UnityEngine;

namespace FenvaZo
{
    /// <summary>
    /// Before any ad: a delay since creation. After an ad (an interstitial or a rewarded video):
    /// a delay OR a number of games played since.
    /// </summary>
    public class InterstitialAdDisplayConditions
    {
        private int _delayBeforeFirst, _delayBetween, _maxGames, _gamesSinceAd;
        /// <summary>
        /// This is Time.time at construction, so the first delay counts from when the object is
        /// made, not from the first check.
        /// </summary>
        private float _since = Time.time;
        private bool _adShown;

        public InterstitialAdDisplayConditions() : this(30, 30, 3)
        {
        }

        public InterstitialAdDisplayConditions(int delayInSecondsBeforeFirstInterstitialAd, int delayInSecondsBetweenInterstitialAds, int maxGamesBetweenInterstitialAds)
        {
            _delayBeforeFirst = delayInSecondsBeforeFirstInterstitialAd;
            _delayBetween = delayInSecondsBetweenInterstitialAds;
            _maxGames = maxGamesBetweenInterstitialAds;
        }

        public bool AreConditionsMet()
        {
            float waited = Time.time - _since;
            // For example, after an ad shown 10 seconds ago with 3 games played since, the game
            // count alone passes the check.
            return _adShown ? waited >= _delayBetween || _gamesSinceAd >= _maxGames : waited >= _delayBeforeFirst;
        }

        public void InterstitialDisplayed()
        {
            _adShown = true;
            _since = Time.time;
            _gamesSinceAd = 0;
        }

        public void RewardedVideoDisplayed(bool rewardReceived)
        {
            // A rewarded video resets the same clock and count whether or not the reward was
            // received.
            InterstitialDisplayed();
        }

        public void GamePlayed()
        {
            _gamesSinceAd++;
        }

        public override string ToString()
        {
            return _delayBeforeFirst + "s before the first interstitial, " + _delayBetween + "s OR " + _maxGames + " max games between two interstitial ads.";
        }
    }
}
