// Stand-in for the Google Mobile Ads SDK: an interstitial ad that loads at once; showing it prints a line.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            this.loaded = true;
            Debug.Log("Google Mobile Ads: interstitial " + this.adUnitId + " loaded (" + request.Targeting + ")");
        }

        public bool IsLoaded()
        {
            return this.loaded;
        }

        /// <summary>An interstitial shows once.</summary>
        public void Show()
        {
            if (this.loaded)
            {
                this.loaded = false;
                Debug.Log("Google Mobile Ads: interstitial " + this.adUnitId + " shown");
            }
        }
    }
}
