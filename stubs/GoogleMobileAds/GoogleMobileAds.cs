// Stand-in for the AdMob SDK (GoogleMobileAds.Api): a load makes an ad ready if the network fills, a show uses it up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public static bool fills = true;

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request) => Debug.Log(AdRequest.fills ? "AdMob: banner loaded" : "AdMob: banner not filled");

        public void Show() => Debug.Log("AdMob: banner shown");

        public void Hide() => Debug.Log("AdMob: banner hidden");
    }

    public class InterstitialAd
    {
        private bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        /// <summary>
        /// Loaded at once here. The real AdMob SDK loads asynchronously, so IsLoaded stays false
        /// until the request completes.
        /// </summary>
        public void LoadAd(AdRequest request) => loaded = AdRequest.fills;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Debug.Log("AdMob: interstitial shown");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
