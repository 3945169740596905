// Stand-in for the mobile ad SDK (GoogleMobileAds.Api): no network; a load completes one frame later.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("MobileAds: initialized " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class BannerView
    {
        private readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdClosed = delegate { };

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Console.WriteLine("BannerView: loading " + adUnitId);
        public void Show() => Console.WriteLine("BannerView: showing banner " + adUnitId);
        public void Hide() => Console.WriteLine("BannerView: hiding banner " + adUnitId);
        public void Destroy() => Console.WriteLine("BannerView: destroyed " + adUnitId);
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        public event EventHandler<EventArgs> OnAdClosed = delegate { };

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// The ad loads one frame later with no network request and can never fail, whereas the
        /// Google Mobile Ads SDK fetches the ad over the network.
        /// </summary>
        public void LoadAd(AdRequest request) => Host.nextFrame.Add(() => loaded = true);
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("InterstitialAd: showing interstitial " + adUnitId);
            OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        private string adUnitId;
        private bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded = delegate { };
        public event EventHandler<EventArgs> OnAdRewarded = delegate { };
        public event EventHandler<EventArgs> OnAdClosed = delegate { };

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Host.nextFrame.Add(() =>
            {
                loaded = true;
                OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("RewardBasedVideoAd: showing rewarded video " + adUnitId);
            // Here the reward and the close happen inside Show, so both events are raised before
            // Show returns. The real SDK raises them while the user watches and after they close
            // the ad.
            OnAdRewarded(this, EventArgs.Empty);
            OnAdClosed(this, EventArgs.Empty);
        }
    }
}
