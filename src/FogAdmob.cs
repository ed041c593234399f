/*
 * Runs interstitial and rewarded video ads through the Google Mobile Ads plugin from one
 * persistent instance. Awake picks the Amazon or Android ad unit, builds one reusable request, and
 * creates the interstitial with its handlers, without loading it yet. A request to show either
 * displays a ready ad or starts a load with ShowOnLoad set, so that OnAdLoaded shows it. Closing
 * an interstitial discards it and preloads a new one. PhotonController is told while an
 * interstitial is on screen.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class FogAdmob : MonoBehaviour
{
    private AdRequest request;
    public static FogAdmob Instance;
    public bool amazonversion;
    private bool ShowOnLoad;
    private InterstitialAd interstitial;
    private bool rewardBasedEventHandlersSet;

    string adUnitId = string.Empty;

    public string AndroidID = "ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_AD_UNIT_ID";
    public string AmazonID = "ca-app-pub-XXXXXXXXXXXXXXXX/AMAZON_AD_UNIT_ID";
    public string IOSID = "ca-app-pub-XXXXXXXXXXXXXXXX/IOS_AD_UNIT_ID";
    public string WinID = "ca-app-pub-XXXXXXXXXXXXXXXX/WINDOWS_AD_UNIT_ID";





    public void Awake()
    {
        // A second copy is destroyed and goes no further.
        if (Instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(this);
            Instance = this;
        }
        if (amazonversion)
        {
            adUnitId = AmazonID;
        }
        else
        {
            adUnitId = AndroidID;
        }

        // This same request object is reused for every interstitial load.
        request = new AdRequest.Builder().Build();
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdOpening += OnAdOpening;
        interstitial.OnAdClosed += OnAdClosed;
        interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
        interstitial.OnAdLoaded += OnAdLoaded;





    }

    public void ShowInterstitialAd()
    {
        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                Debug.Log("Showing");
                interstitial.Show();
            }
            else
            {
                Debug.Log("Not Loaded");
                // The load call sets ShowOnLoad to false, so the flag must be set to true after
                // it, not before.
                LoadInterstitialAd();
                ShowOnLoad = true;
            }
        }
        else
        {
            LoadInterstitialAd();
            ShowOnLoad = true;
        }
    }

    public void LoadInterstitialAd(bool Show = false)
    {
        if (interstitial != null)
        {
            if (!interstitial.IsLoaded())
            {
                interstitial.LoadAd(request);
                ShowOnLoad = Show;
            }
            else
            {
                // When already loaded, the ad is shown only if asked; otherwise it is kept for a
                // later ShowInterstitialAd.
                if (Show)
                    ShowInterstitialAd();
            }
        }
        else
        {
            // No interstitial exists after one has closed, so a new one is built and wired the
            // same way as in Awake before loading.
            interstitial = new InterstitialAd(adUnitId);
            interstitial.OnAdOpening += OnAdOpening;
            interstitial.OnAdClosed += OnAdClosed;
            interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
            interstitial.OnAdLoaded += OnAdLoaded;
            interstitial.LoadAd(request);
            ShowOnLoad = Show;
        }
    }

    public void LoadVideoAd()
    {
        if (!rewardBasedEventHandlersSet)
        {
            // The flag keeps handlers from being added twice to the shared rewarded-video
            // instance, which would run each handler twice per event.
            setUpHandelers(RewardBasedVideoAd.Instance);
        }
        if (!RewardBasedVideoAd.Instance.IsLoaded())
        {
            // This local request shadows the field. Loading is skipped when a video is already
            // loaded, and then nothing is shown either.
            AdRequest request = new AdRequest.Builder().Build();

            RewardBasedVideoAd.Instance.LoadAd(request, "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_AD_UNIT_ID");
        }
    }

    private void OnAdOpening(object sender, EventArgs args)
    {
        PhotonController.Instance.ShowingAdvert = true;
    }

    private void OnAdClosed(object sender, EventArgs args)
    {
        PhotonController.Instance.ShowingAdvert = false;
        // An interstitial can be shown once, so the closed one is destroyed and a new one is
        // preloaded with ShowOnLoad false.
        interstitial.Destroy();
        interstitial = null;
        LoadInterstitialAd();
    }

    private void OnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("Add loaded");
        // Clearing the flag keeps the next preload from showing by itself.
        if (ShowOnLoad)
        {
            interstitial.Show();
            ShowOnLoad = false;
        }
    }

    /// <summary>
    /// A failure leaves ShowOnLoad as it was, so a later successful load may still show at once.
    /// </summary>
    private void OnAdFailedToLoad(object sender, EventArgs args)
    {

    }

    private void setUpHandelers(RewardBasedVideoAd videoReward)
    {
        videoReward.OnAdLoaded += HandleRewardBasedVideoLoaded;
        videoReward.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        videoReward.OnAdOpening += HandleRewardBasedVideoOpened;
        videoReward.OnAdStarted += HandleRewardBasedVideoStarted;
        videoReward.OnAdRewarded += HandleRewardBasedVideoRewarded;
        videoReward.OnAdClosed += HandleRewardBasedVideoClosed;
        videoReward.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        rewardBasedEventHandlersSet = true;
    }






    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // The video shows as soon as it loads, so LoadVideoAd both loads and displays it.
        RewardBasedVideoAd.Instance.Show();
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        NGUIDebug.Log("Failed to load: " + args.Message);
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        NGUIDebug.Log("Ad Opened: ");
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward is only logged; no game value is granted here.
        string type = args.Type;
        double amount = args.Amount;
        NGUIDebug.Log("User rewarded with: " + amount.ToString() + " " + type);
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        NGUIDebug.Log("Ad Closed: ");
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        NGUIDebug.Log("Ad LeftApplication: ");
    }
}
