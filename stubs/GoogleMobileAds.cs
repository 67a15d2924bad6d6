/*
 * Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). No ad service is reached: an ad
 * loads at once, and showing it logs and leaves it unloaded until the next load. A rewarded video
 * raises OnAdRewarded, then OnAdClosed, unless the host plays the viewer's part. A banner stays
 * loaded: Show puts it on screen and Hide takes it off, each logged.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("Interstitial ad shown: " + adUnitId);
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class BannerView
    {
        readonly string adUnitId;
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => loaded = true;

        public void Show()
        {
            if (!loaded)
                return;
            IsOnScreen = true;
            Debug.Log("Banner ad shown: " + adUnitId);
        }

        public void Hide()
        {
            if (!IsOnScreen)
                return;
            IsOnScreen = false;
            Debug.Log("Banner ad hidden: " + adUnitId);
        }

        /// <summary>Host: whether the banner is on screen.</summary>
        public bool IsOnScreen { get; private set; }
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>Host: while false, Show only starts the video and the host raises what the viewer does.</summary>
        public bool PlaysThrough { get; set; } = true;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("Rewarded video shown");
            if (!PlaysThrough)
                return;
            Rewarded();
            Closed();
        }

        /// <summary>Host: the viewer earns the reward.</summary>
        public void Rewarded() => OnAdRewarded?.Invoke(this, new Reward());

        /// <summary>Host: the viewer closes the video.</summary>
        public void Closed() => OnAdClosed?.Invoke(this, EventArgs.Empty);

        /// <summary>Host: the viewer leaves for another app from the video.</summary>
        public void LeftApplication() => OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);

        /// <summary>Host: a load fails, and no ad is loaded.</summary>
        public void FailedToLoad()
        {
            loaded = false;
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
        }

        /// <summary>Host: a new SDK with no listeners and no ad loaded, as at an app's start.</summary>
        public static void Reset() => Instance = new RewardBasedVideoAd();
    }
}
