// Stands in for Google Mobile Ads' InterstitialAd: loads on the next frame, a show is printed and pauses the app.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        // The ad covers the app, which pauses until the player closes it.
        public void Show()
        {
            Show("interstitial", () =>
            {
                Engine.Broadcast("OnApplicationPause", true);
                Engine.Broadcast("OnApplicationPause", false);
            });
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
