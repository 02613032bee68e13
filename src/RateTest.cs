/*
 * Button handler that opens the review dialog and prints whether it succeeded.
 */
using UnityEngine;
using UnityEngine.UI;
using RabaGames;

public class RateTest : MonoBehaviour {
    public Text InfoText;

    public void RateButtonClicked()
    {
        bool st = RateInsideAppiOS.DisplayReviewDialog();
        InfoText.text = "Result: " + st;
    }

}
