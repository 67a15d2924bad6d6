/*
 * Persistent singleton around Google Mobile Ads that keeps an interstitial and the shared rewarded
 * video loaded by polling, shows them on request, and passes the rewarded result to one
 * caller-supplied callback. ShowReward stores that callback, and the first of the reward,
 * failed-to-load, leave-app and close handlers to answer calls it once with true or false.
 * ShowReward clears Result and the reward handler sets it true, so the close handler stays silent
 * after a success. A banner is shown at the bottom in levels and hidden on the map. Interstitials
 * and the banner are skipped whenever the "NoAds" pref is nonzero.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdManager : MonoBehaviour
{
    public static AdManager Instance { get; set; }
    
    public string bannerId; 
    public string videoId; 
    public string rewardedId; 
    public string videoId_IOS;

    public bool Result { get; set; }

    /// <summary>
    /// Set by ShowReward and cleared by Answer, so each show is answered once.
    /// </summary>
    private Action<bool> callbackAds;

    InterstitialAd interstitial;
    BannerView banner;
    
    
    void Awake()
    {
        if (Instance==null)
        {   
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // A second instance returns here before subscribing or starting timers, so the ad
            // events are wired only once.
            return;
        }
        Result = false;
        // After 2 s and then every 4 s, requests a new interstitial if one was created and is not
        // loaded.
        InvokeRepeating("CheckInterstitialLoaded", 2f, 4f);

        RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdClosed += HandleRewardBasedVideoClosed;
        RewardBasedVideoAd.Instance.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        LoadRewardVideo();
        // Besides the immediate load, the rewarded video is retried every 8 s, so a new ad is
        // fetched after each one is shown or fails.
        InvokeRepeating("LoadRewardVideo", 2f, 8f);
        //create advertisement-object, put adId on intrestializeId
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            // The interstitial is created only here, so when NoAds is set at startup it stays
            // null; CheckInterstitialLoaded tests for null, while ShowVideo depends on the NoAds
            // check.
            interstitial = new InterstitialAd(videoId);
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
    }

    /// <summary>
    /// Интерстишел при выходах в окно
    /// </summary>
    private void CheckInterstitialLoaded()
    {
        if (PlayerPrefs.GetInt("NoAds") == 0 && interstitial != null)
        {
            if (!interstitial.IsLoaded())
            {
                AdRequest request = new AdRequest.Builder().Build();
                interstitial.LoadAd(request);
            }
        }
    }


    /// <summary>
    /// Reward нужно постоянно загружать
    /// </summary>
    private void LoadRewardVideo()
    {
        if (!RewardBasedVideoAd.Instance.IsLoaded())
        {
            AdRequest request = new AdRequest.Builder().Build();
            RewardBasedVideoAd.Instance.LoadAd(request, rewardedId);
        }
    }

    /// <summary>
    /// Готова ли видео reward к показу
    /// </summary>
    public bool IsAdReady()
    {
        return RewardBasedVideoAd.Instance.IsLoaded();
    }

    public void ShowBanner()
    {
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            if (banner == null)
            {
                banner = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
                AdRequest request = new AdRequest.Builder().Build();
                banner.LoadAd(request);
            }
            banner.Show();
        }
    }

    public void HideBanner()
    {
        if (banner != null)
            banner.Hide();
    }

    public void ShowVideo()
    {
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            // When not ready, nothing is shown this time and a load is requested so a later call
            // can show it.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
            else
            {
                AdRequest request = new AdRequest.Builder().Build();
                interstitial.LoadAd(request);
            }
        }
    }

    /// <summary>
    /// Метод вызова сhange выходит с аргом 
    /// </summary>
    /// <param name="callbAction"></param>
    public void ShowReward(Action<bool> callbAction)
    {
        // The callback is stored before showing so the ad events can report to it; with no ad
        // loaded, the caller gets false synchronously and a new load starts.
        callbackAds = callbAction;
        Result = false;
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
        else
        {
            Answer(false);
            AdRequest request = new AdRequest.Builder().Build();
            RewardBasedVideoAd.Instance.LoadAd(request, rewardedId);
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Result = true;
        // Reports success as soon as the reward arrives; the close event that follows sees Result
        // true and calls nothing.
        Answer(true);
        Debug.Log("calvemex HandleRewardBasedVideoRewarded");
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Result = false;
        Answer(false);
        LoadRewardVideo();
        Debug.Log("calvemex HandleRewardBasedVideoFailedToLoad");
    }

    void HandleRewardBasedVideoLeftApplication(object sender, EventArgs e)
    {
        // Reports false unless the current show is already answered.
        Answer(false);
        Debug.Log("calvemex HandleRewardBasedVideoLeftApplication");
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        // Only a close without a reward counts as failure and triggers a reload; after a rewarded
        // view, the 8 s timer handles the reload.
        if (!Result)
        {
            Result = false;
            Answer(false);
            LoadRewardVideo();
            Debug.Log("calvemex HandleRewardBasedVideoClosed");
        }
    }

    /// <summary>
    /// Calls the stored callback once and forgets it, so later events of the same show are silent.
    /// </summary>
    private void Answer(bool result)
    {
        Action<bool> callback = callbackAds;
        callbackAds = null;
        if (callback != null)
            callback(result);
    }

}
