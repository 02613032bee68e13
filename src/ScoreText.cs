/*
 * Shows the current score in the attached Text and toggles an optional best-score marker. It
 * refreshes once at Start and again on every onChanged event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScoreText : MonoBehaviour {

	public GameObject BestMark;

	private ScoreManager score;
	private Text text;

	private void Start()
	{
		score = FindObjectOfType<ScoreManager>();
		text = GetComponent<Text>();
		UpdateText();

		score.onChanged.AddListener(UpdateText);
	}

	private void UpdateText()
	{
		text.text = score.CurrentScore.ToString();
		
		if(BestMark != null)
			BestMark.SetActive(score.IsBest);
	}

}
