/*
 * Picks one of two game-over layouts each time the object is enabled. The revive layout needs
 * reviveCount below one and a last landed platform; otherwise only restart3 shows.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour

{
	public GameObject restart1;
	public GameObject restart2;
	public Image restart3;

    public Text ReviveText;
    public Image ReviveImage;
    public Image AdIcon;

    /// <summary>
    /// Rises once per revive layout shown, so a later enable gets the plain layout.
    /// </summary>
    public int reviveCount;

    private void OnEnable()
	{
		GameManager gameManager = FindObjectOfType<GameManager>();
        if (reviveCount < 1 && gameManager.level.LastLandedPlatform != null)
		{
			restart1.gameObject.SetActive(true);
			restart2.gameObject.SetActive(true);
			restart3.gameObject.SetActive(false);

			ReviveText.gameObject.SetActive(true);
			ReviveText.color = new Color(1, 1, 1, 0);
			// The first tween keeps the text transparent, acting as a one-second delay before a
			// 0.4-second fade to white.
			ReviveText.DOColor(new Color(1, 1, 1, 0), 1f).OnComplete(() => { ReviveText.DOColor(Color.white, 0.4f); });
			reviveCount++;
		}
		else
		{
			ReviveText.gameObject.SetActive(false);
			ReviveImage.gameObject.SetActive(false);
			AdIcon.gameObject.SetActive(false);
			restart1.SetActive(false);
			restart2.SetActive(false);
			restart3.gameObject.SetActive(true);
		}
	}
}
