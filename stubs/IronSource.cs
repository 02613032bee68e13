// Stand-in for the ironSource ad SDK: a rewarded video or an interstitial "plays" at once, raising the events the game listens to.
using System;
using System.Collections.Generic;

public class IronSourcePlacement
{
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getRewardName() { return rewardName; }
    public int getRewardAmount() { return rewardAmount; }
}

public class IronSourceError
{
    public IronSourceError(int code, string description) { }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;
    public static event Action onInterstitialAdClosedEvent;

    internal static void RewardedVideoPlayed(IronSourcePlacement placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RewardedVideoFailed(IronSourceError error) { onRewardedVideoAdShowFailedEvent?.Invoke(error); }

    internal static void InterstitialClosed() { onInterstitialAdClosedEvent?.Invoke(); }
}

public class IronSource
{
    /// <summary>The game's placements and the reward each one gives.</summary>
    static readonly Dictionary<string, IronSourcePlacement> placements = new Dictionary<string, IronSourcePlacement>
    {
        { "Revive", new IronSourcePlacement("Revive", "Revive", 1) },
        { "Rent_skin", new IronSourcePlacement("Rent_skin", "Skin_time", 1) },
        { "Restart_bonuslevel", new IronSourcePlacement("Restart_bonuslevel", "Bonus_level", 1) },
        { "50c_bonus_shop", new IronSourcePlacement("50c_bonus_shop", "Gems", 50) },
    };

    public static IronSource Agent { get; } = new IronSource();

    /// <summary>
    /// Always true in this stub, where the SDK answers true only while a rewarded video is loaded.
    /// </summary>
    public bool isRewardedVideoAvailable() { return true; }

    /// <summary>
    /// Always false here, unlike the SDK, which applies the placement's capping settings.
    /// </summary>
    public bool isRewardedVideoPlacementCapped(string placementName) { return false; }

    public void showRewardedVideo(string placementName)
    {
        if (!placements.TryGetValue(placementName, out var placement))
        {
            Console.WriteLine("[ad] no placement " + placementName);
            IronSourceEvents.RewardedVideoFailed(new IronSourceError(524, "Placement " + placementName + " is not found"));
            return;
        }
        Console.WriteLine("[ad] rewarded video " + placementName + ": " + placement.getRewardName() + " " + placement.getRewardAmount());
        // Every event of the ad fires at once, inside this call, where the SDK raises them later,
        // while and after the ad plays.
        IronSourceEvents.RewardedVideoPlayed(placement);
    }

    public void showInterstitial()
    {
        Console.WriteLine("[ad] interstitial");
        IronSourceEvents.InterstitialClosed();
    }
}
