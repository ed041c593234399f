// Stands in for Google Mobile Ads' RewardBasedVideoAd and Reward: loads on the next frame, a show is printed and rewards.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        static RewardBasedVideoAd()
        {
            Engine.OnReset += () => instance = null;
        }

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load();
        }

        public void Show()
        {
            Show("rewarded video", () =>
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                // Every show here rewards fixed values; the real ad rewards only a finished video,
                // as its unit configures.
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            });
        }
    }
}
