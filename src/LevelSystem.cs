/*
 * Drives the level HUD in two modes: a normal mode with a fill bar and current/next level numbers,
 * and a bonus mode that hides those parts and shows a colored bar instead. SetBonusLevel and
 * SetNormalLevel switch the mode, reset the image colors and clear both level texts, so SetLevel
 * must come after them for the numbers to show. UpdateProgress reads isBonusedLevel to pick which
 * bar to move, and Complete pushes progress to full and recolors the upcoming-level images.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSystem : MonoBehaviour
{
    public Text CurrentLevelText;
    public Text NextLevelText;

    public Image Bar;

    [Header("Display")]
    public Color CompleteColor = Color.white;
    public Color NextColor = Color.grey;
    public Image[] CompletedImages;
    public Image[] NextImages;
    [Header("Bonus Level Reference")]
    public Image LeftBallBG, LeftBall, RightBall;
    public Image barBG;

    public Text bonusText;
    public Image ColoredBar,ColoredBG;

    /// <summary>
    /// Chooses the branch in UpdateProgress; only SetBonusLevel and SetNormalLevel change it here.
    /// </summary>
    public bool isBonusedLevel;

    void Start()
    {
        ResetColor();
    }

    public void SetBonusLevel()
    {
        ResetColor();
        isBonusedLevel = true;
        CurrentLevelText.text = "";
        NextLevelText.text = "";
        LeftBallBG.enabled = false;
        RightBall.enabled = false;
        bonusText.enabled = true;
        barBG.enabled = false;

        LeftBall.enabled = false;
        Bar.enabled = false;

        ColoredBG.enabled = true;
    }



    public void SetNormalLevel()
    {
        ResetColor();
        isBonusedLevel = false;
        CurrentLevelText.text = "";
        NextLevelText.text = "";
        LeftBallBG.enabled = true;
        RightBall.enabled = true;
        bonusText.enabled = false;
        barBG.enabled = true;

        LeftBall.enabled = true;
        Bar.enabled = true;

        ColoredBG.enabled = false;
    }

    public void SetLevel(int level)
    {
        CurrentLevelText.text = level.ToString();
        NextLevelText.text = (level + 1).ToString();
    }

    /// <summary>
    /// Paints every completed image with CompleteColor and every next image with NextColor; runs on
    /// Start and on each mode switch.
    /// </summary>
    public  void ResetColor()
    {
        foreach (var Image in CompletedImages)
            Image.color = CompleteColor;
        foreach (var Image in NextImages)
            Image.color = NextColor;
    }

    public void UpdateProgress(float value01)
    {
        // A NaN input, such as from a 0/0 ratio, is treated as no progress.
        if (float.IsNaN(value01))
            value01 = 0.0f;

        if (isBonusedLevel == false)
        {
            Bar.fillAmount = value01;
            return;
        }
        // In bonus mode the colored bar's position and width both shrink linearly with progress:
        // at 0 it sits at x 12 with width 811, and at 1 at x -92 with width 28.
        Vector3 temp = ColoredBar.rectTransform.anchoredPosition;
        temp.x = 12 - (104 * value01);
        ColoredBar.rectTransform.anchoredPosition = temp;
        Vector2 size = ColoredBar.rectTransform.sizeDelta;
        size.x = 811f - (783 * value01);
        ColoredBar.rectTransform.sizeDelta = size;
    }

    public void Complete()
    {
        // Also turns the next-level markers to the completed color, so ResetColor is needed to
        // undo it.
        UpdateProgress(1f);
        foreach (var Image in NextImages)
            Image.color = CompleteColor;
    }
}
