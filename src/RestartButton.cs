/*
 * Wires the attached Button at Start to score reset, scene restart or continue, and an
 * interstitial ad request, each chosen by inspector flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class RestartButton : MonoBehaviour {
	public bool showAD;
	public bool NeedToResetScore;
	public bool IsContinueGameplay;
	void Start()
	{
		var gm = FindObjectOfType<GameManager>();
        // Listeners run in the order they are added, so the score is reset before the scene
        // restarts or play continues.
        if (NeedToResetScore) { GetComponent<Button>().onClick.AddListener(gm.Score.Reset); }
		if (!IsContinueGameplay) { GetComponent<Button>().onClick.AddListener(gm.RestartScene); }
		else {GetComponent<Button>().onClick.AddListener(gm.ContinueGamePlay);}
		if (showAD) { GetComponent<Button>().onClick.AddListener(ShowADS); }
	}

	public void ShowADS()
	{
		GameManager gm = FindObjectOfType<GameManager>();
		// The interstitial is requested only when ads are not disabled and the saved level is
		// above 4, so it starts from level 5.
		if (!IAPManager.isADDisabled && gm.save.GetLevel()>4)
		{
			InterstitialAD.RequestAD();
		}

	}
}
