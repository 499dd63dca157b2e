// Plain stand-in for the IronSource ad service (no ads are served): a rewarded video becomes
// available a few frames after init, loads finish a few frames later, shows print one line and
// fire their events on the next frame; nothing is capped unless a test caps a placement. Timers
// run on EngineHost.OnFrame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    private const int LoadFrames = 3;

    private static readonly IronSource agent = new IronSource();
    private readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
    private bool rewardedVideoAvailable;
    private bool interstitialReady;

    /// <summary>Placements the network's capping rules have used up: none, unless a test caps one.</summary>
    public readonly HashSet<string> cappedPlacements = new HashSet<string>();

    /// <summary>Usable before init.</summary>
    public static IronSource Agent
    {
        get { return agent; }
    }

    public void init(string appKey, params string[] adUnits)
    {
        Console.WriteLine("[IronSource] init " + string.Join(",", adUnits));
        if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) < 0) return;
        After(LoadFrames, () =>
        {
            rewardedVideoAvailable = true;
            Raise(IronSourceEvents.onRewardedVideoAvailabilityChangedEvent, true);
        });
    }

    public void validateIntegration()
    {
    }

    public void setAdaptersDebug(bool enabled)
    {
    }

    public void shouldTrackNetworkState(bool track)
    {
    }

    public void onApplicationPause(bool paused)
    {
    }

    /// <summary>position is the game's IronSourceBannerPosition, which lives in the game's assembly.</summary>
    public void loadBanner(IronSourceBannerSize size, Enum position)
    {
        After(LoadFrames, () => Raise(IronSourceEvents.onBannerAdLoadedEvent));
    }

    public void displayBanner()
    {
        Console.WriteLine("[IronSource] banner shown");
    }

    public void hideBanner()
    {
        Console.WriteLine("[IronSource] banner hidden");
    }

    public void loadInterstitial()
    {
        After(LoadFrames, () => interstitialReady = true);
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public bool isInterstitialPlacementCapped(string placementName)
    {
        return cappedPlacements.Contains(placementName);
    }

    /// <summary>The shown interstitial is used up; the next needs another load.</summary>
    public void showInterstitial(string placementName)
    {
        Console.WriteLine("[IronSource] interstitial " + placementName);
        interstitialReady = false;
        After(1, () => Raise(IronSourceEvents.onInterstitialAdClosedEvent));
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedVideoAvailable;
    }

    public bool isRewardedVideoPlacementCapped(string placementName)
    {
        return cappedPlacements.Contains(placementName);
    }

    /// <summary>The video is watched to the end: rewarded, then closed.</summary>
    public void showRewardedVideo(string placementName)
    {
        Console.WriteLine("[IronSource] rewarded video " + placementName);
        After(1, () =>
        {
            Action<IronSourcePlacement> rewarded = IronSourceEvents.onRewardedVideoAdRewardedEvent;
            if (rewarded != null) rewarded(new IronSourcePlacement(placementName));
            Raise(IronSourceEvents.onRewardedVideoAdClosedEvent);
        });
    }

    private static void Raise(Action handler)
    {
        if (handler != null) handler();
    }

    private static void Raise(Action<bool> handler, bool value)
    {
        if (handler != null) handler(value);
    }

    private void After(int frames, Action action)
    {
        pending.Add(new KeyValuePair<int, Action>(frames, action));
        // Subscribing again after EngineHost.Reset forgot the handler; -= keeps it single.
        EngineHost.OnFrame -= OnFrame;
        EngineHost.OnFrame += OnFrame;
    }

    private void OnFrame()
    {
        List<KeyValuePair<int, Action>> due = new List<KeyValuePair<int, Action>>(pending);
        pending.Clear();
        foreach (KeyValuePair<int, Action> entry in due)
        {
            if (entry.Key > 1) pending.Add(new KeyValuePair<int, Action>(entry.Key - 1, entry.Value));
            else entry.Value();
        }
    }
}

public static class IronSourceEvents
{
    public static Action onInterstitialAdClosedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action onBannerAdLoadedEvent;
}

public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO = "rewardedvideo";
    public static string INTERSTITIAL = "interstitial";
    public static string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public class IronSourcePlacement
{
    private readonly string placementName;

    public IronSourcePlacement(string placementName)
    {
        this.placementName = placementName;
    }

    public string getPlacementName()
    {
        return placementName;
    }

    public override string ToString()
    {
        return "placement " + placementName;
    }
}
