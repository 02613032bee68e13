/*
 * Displays a Collector's total and shifts the crystal icon left as the number gains digits. It
 * refreshes on each collect event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectorText : MonoBehaviour {

	public Collector Target;
	public Text text;

	public Text textTest;

	public Image cristallIcon;

	public Camera camc;

	private Vector3 baseCrystalPos;

	private void Awake()
	{
		// Captured once so each offset is applied from the base rather than stacked.
		baseCrystalPos = cristallIcon.rectTransform.anchoredPosition;
	}

	void Start () {
		UpdateText();

		Target.onCollected.AddListener(HandleCollect);
	}

	private void HandleCollect(bool needScaleUp) {
		UpdateText();

		var scaleEffect = GetComponent<ScaleEffect>();

		if (needScaleUp && scaleEffect != null)
			scaleEffect.Show(false);
	}

	private void UpdateText() {
		text.text = Target.collected.ToString();
		text.text.Replace('1', '2');


		Vector3 crystalPosition = cristallIcon.rectTransform.anchoredPosition;
		float xOffset = 0;
		// Example: "42" has two characters, so the icon sits 35.6 left of its base. Lengths
		// outside 1 to 6 leave it at the base.
		switch (text.text.Length) {
			case 1:
				xOffset = 27.8f;
				break;
			case 2:
				xOffset = 35.6f;
				break;
			case 3:
				xOffset = 46;
				break;
			case 4:
				xOffset = 58;
				break;
			case 5:
				xOffset = 70;
				break;
			case 6:
				xOffset = 79;
				break;
		}

		crystalPosition.x = baseCrystalPos.x - xOffset;

		cristallIcon.rectTransform.anchoredPosition = crystalPosition;
	}
}
