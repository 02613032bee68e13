using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// The shop's free-crystals video button: logs when it is shown and when it is clicked, and asks
/// for the video on click.
/// </summary>
public class OnShowAndClick : MonoBehaviour
{
    private const string PLACEMENT = "50c_bonus_shop";

    public void OnShow()
    {
        FirebaseAnalytics.LogEvent(PLACEMENT + "_show");
    }

    public void OnClick()
    {
        FirebaseAnalytics.LogEvent(PLACEMENT + "_click");
        RewardedVideoManager.instance.RequestAd(PLACEMENT);
    }
}
