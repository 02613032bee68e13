/// <summary>
/// Shows the ad network's interstitial between runs, once skipped after a crystals video.
/// </summary>
public static class InterstitialAD
{
    /// <summary>
    /// 1 skips the next request; the skipped request clears it.
    /// </summary>
    public static int SkipNextAd;

    static bool _isSubscribed;

    public static void RequestAD()
    {
        if (SkipNextAd != 0)
        {
            SkipNextAd = 0;
            return;
        }

        if (!_isSubscribed)
        {
            IronSourceEvents.onInterstitialAdClosedEvent += () => RewardedVideoManager.instance.OnInterstitialClosed();
            _isSubscribed = true;
        }

        IronSource.Agent.showInterstitial();
    }
}
