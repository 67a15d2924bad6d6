/*
 * Wraps the Unity Ads "rewardedVideo" placement in a singleton that survives scene loads. Start
 * keeps the first instance; later ones return early but stay alive. ShowVideo plays the ad only on
 * Android or iPhone, and only when it is ready. The callback overload reports false when it cannot
 * show the ad and true in the Windows editor. HandleAdResult stores whether the view finished in
 * Result and passes it to any stored callback.
 */
using UnityEngine;

using System;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
    
    public bool Result;
    private Action<bool> callbackAds;
    public static UnityAds Instance { get; set; }

    void Start()
    {
        if (Instance != null)
        {
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;
        Result = false;
    }



    public void ShowVideo()
    {
        // Clearing the callback stops an earlier reward request from being answered by this view.
        callbackAds = null;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo", new ShowOptions() {resultCallback = HandleAdResult });
            }
          

        }
    }

    public void ShowVideo(Action<bool> callbAction)
    {
        callbackAds = callbAction;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = HandleAdResult });
            }
            else
            {
                callbackAds(false);
                Debug.Log("Reward Unsuccsess");
            }



        }
        else if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("ShowVideo Reward succsess WindowsEditor");
            callbackAds(true);
        }
        else
        {
            callbackAds(false);
            Debug.Log("Reward Unsuccsess");
        }
    }


    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("mormor Finished");
                // Only a finished view counts; skipped and failed both leave Result false.
                Result = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("mormor Skipped");
                Result = false;
                break;
            case ShowResult.Failed:
                Debug.Log("mormor Failed");
                Result = false;
                break;
        }
        if (callbackAds != null)
        {
            callbackAds(Result);
        }
    }

    public bool IsAdReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

}
