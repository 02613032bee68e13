using DG.Tweening.Plugins;

using Firebase.Analytics;

using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;



/// <summary>
/// Drives rewarded video ads through the IronSource SDK as a scene singleton. RequestAd records the
/// placement and swaps to a waiting background canvas. Update then polls until a video is available
/// and shows it once. Every SDK event handled here swaps the main canvas back: opened, started,
/// ended, closed, a failed show, a reward, or availability turning false. The reward handler grants
/// what the placement's reward name selects. Canvas swaps are skipped in the editor, so editor
/// testing leaves the UI untouched.
/// </summary>
public class RewardedVideoManager : MonoBehaviour
{
#region Singleton

    public static RewardedVideoManager instance;



    /// <summary>
    /// A second instance destroys its own GameObject, so the first one to wake stays reachable
    /// through instance.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
            Destroy(gameObject);
    }

#endregion

    

    
    public Canvas RewardedVideoBg;
    public Canvas MainCanvas;

    public GameManager GameManager;

    public void OnInterstitialClosed()
    {
        GameManager.CurrentPlayer.Body.Revive();
    }

    [Header("Bonus Level")]
    public GameObject ShowAdButton;
    public GameObject playButton;
    public GameObject skipButton;

    [Header("Revive")]
    public GameObject reviveButton;
    public GameObject restartButton;
    public GameObject restart2Button;
    public GameObject continueButton;

    private string _adPlacement;
    private bool _needToShowAd;

    /// <summary>
    /// Every handler subscribed here is removed in OnDestroy, so the static SDK events hold no
    /// reference to a destroyed manager.
    /// </summary>
    private void Start()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoClicked;
    }

    private void RewardedVideoClicked(IronSourcePlacement ironSourcePlacement)
    {
        Facebook.Unity.FB.LogAppEvent("fb_mobile_complete_registration");
        Facebook.Unity.FB.LogAppEvent("AdClick");
    }

    private void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent -= RewardedVideoClicked;
    }


    /// <summary>
    /// Only sets a flag; the video itself is shown from Update once the SDK reports one is
    /// available, so a request made while nothing is loaded waits on the background canvas.
    /// </summary>
    public void RequestAd(string placement)
    {
        _needToShowAd = true;
        _adPlacement = placement;
        EnableRewardedVideoCanvas();
    }

    public void EnableMainCanvas()
    {
        if (Application.isEditor)
            return;

        MainCanvas.gameObject.SetActive(true);
        RewardedVideoBg.gameObject.SetActive(false);
    }



    public void EnableRewardedVideoCanvas()
    {
        if (Application.isEditor)
            return;

        MainCanvas.gameObject.SetActive(false);
        RewardedVideoBg.gameObject.SetActive(true);
    }

    private void Update()
    {
        // The flag is cleared right after showing, so each RequestAd leads to at most one
        // showRewardedVideo call.
        if (_needToShowAd && IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo(_adPlacement);
            _needToShowAd = false;
        }
    }

    private void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        EnableMainCanvas();
    }

    /// <summary>
    /// Public so that ReviveButton can call it directly in the editor. A null placement only
    /// restores the canvas and logs the analytics event. Otherwise the reward name is matched
    /// exactly and case-sensitively against four names, and an unmatched name grants nothing.
    /// </summary>
    public void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        EnableMainCanvas();
        FirebaseAnalytics.LogEvent("videoads_show");


        if (placement != null)
        {
            string Reward = placement.getRewardName();
            var Amount = placement.getRewardAmount();

            if (Reward.Equals("Gems"))
            {
                // A gem reward also sets the interstitial skip counter to 1 before adding Amount
                // to the player's collection.
                InterstitialAD.SkipNextAd = 1;
                GameManager.CurrentPlayer.Collector.Collect(Amount);
            }

            if (Reward.Equals("Bonus_level"))
            {
                BonusLevelUI.isNextLevelBonus = true;
                // Swaps the bonus screen buttons: it hides the ad button, shows play and hides
                // skip.
                ShowAdButton.SetActive(false);
                playButton.SetActive(true);
                skipButton.SetActive(false);
            }

            if (Reward.Equals("Revive"))
            {
                // Looks up the GameManager by search rather than through the GameManager field.
                FindObjectOfType<GameManager>().RevivePlayer();
            }

            if (Reward.Equals("Skin_time"))
            {
                TryNewSkin.instance.SetRent();
            }
        }


    }

    private void RewardedVideoAdEndedEvent()
    {
        EnableMainCanvas();
    }

    private void RewardedVideoAdStartedEvent()
    {
        EnableMainCanvas();
    }

    private void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        if(!available){
            EnableMainCanvas();
        }
    }

    private void RewardedVideoAdClosedEvent()
    {
        EnableMainCanvas();
    }

    private void RewardedVideoAdOpenedEvent()
    {
        EnableMainCanvas();
    }
}
