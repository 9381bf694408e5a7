// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a plain one that shows no ad. LoadAd raises
// OnAdLoaded; Show raises OnAdOpening, then OnAdClosed. Each step is written through Debug.Log.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public bool childDirected { get; private set; }

        public class Builder
        {
            bool childDirected;

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                childDirected = tagForChildDirectedTreatment;
                return this;
            }

            public AdRequest Build() { return new AdRequest { childDirected = childDirected }; }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        /// <summary>
        /// Never raises OnAdFailedToLoad, and raises OnAdLoaded before returning; the real SDK
        /// loads over the network and reports later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Debug.Log("Ad requested: " + adUnitId + (request.childDirected ? " (child-directed)" : ""));
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            Debug.Log("Ad shown: " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { Debug.Log("Ad destroyed: " + adUnitId); }
    }
}
