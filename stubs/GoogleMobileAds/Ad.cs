// Stand-in helper (no Google Mobile Ads class): what the interstitial and the rewarded video share:
// a load answers on the next frame, a show is printed between opening and closing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected string adUnitId;
        protected bool loaded;

        protected void Load()
        {
            StandInQueue.Later(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // Prints the show; whilePlaying runs between opening and closing.
        protected void Show(string kind, Action whilePlaying)
        {
            loaded = false;
            Engine.Output("Ad shown: " + kind + " " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            whilePlaying();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
