/*
 * Starts a revive: in the editor it calls the reward handler directly with a hand-built placement
 * named Revive, and on device it requests a rewarded ad.
 */
using Facebook.Unity;
using UnityEngine;

public class ReviveButton : MonoBehaviour {

	public void OnRevivePressed()
	{
		if (Application.isEditor)
		{
			RewardedVideoManager.instance.RewardedVideoAdRewardedEvent(new IronSourcePlacement("Revive", "Revive", 1));
		}
		else
		{
			RewardedVideoManager.instance.RequestAd("Revive");
		}
		FB.LogAppEvent("fb_mobile_tutorial_completion");
	}
}
