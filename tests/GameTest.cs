using Assets.SimpleAndroidNotifications;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a new world: no objects, no saved values, time and input at zero.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        RewardBasedVideoAd.Reset();
        NotificationManager.CancelAll();
        Scenes.Register();
    }
}
