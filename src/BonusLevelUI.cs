/*
 * Tracks progress toward a bonus level and drives the end-of-level dots, labels and buttons.
 * Progress, the next-is-bonus flag and the crystal count are static, so they carry across
 * instances, while BonusLevelCount is per instance. OnLevelEnd advances progress and animates the
 * newest dot. After BONUS_LEVEL levels it flags the next level as bonus, and on the call after
 * that level it shows the crystal reward. ShowRounds and HideRound only toggle the dot display.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BonusLevelUI : MonoBehaviour
{
    /// <summary>
    /// Counts finished normal levels toward the next bonus. bonusDots and bonusPerfectEffect need
    /// at least BONUS_LEVEL entries.
    /// </summary>
    private static int BonusLevelProgress = 0;
    public static bool isNextLevelBonus = false;
    public const int BONUS_LEVEL = 4;

    public Image[] bonusDots;
    public Image[] bonusDotsBgs;
    public Image[] bonusPerfectEffect;
    public Image dotsBackGround;

    /// <summary>
    /// Set to 1 when a bonus unlocks. In the bonus branch, values below 2 hide Play Again and
    /// exactly 1 also hides skipping.
    /// </summary>
    public int BonusLevelCount = 3;

    public Button playAgain;
    public Button Skip;
    public Text[] OnScreenLabels;
    public Text[] BonusLevelComlipe;
    public Image StartButton;
    public Text StartText;
    public Text BonusLabelText;

    [ContextMenu("Debug")]
    public void Debug()
    {
        OnLevelEnd(12);
        BonusLevelProgress = 1;
    }

    [Header("Main Menu")]
    public GameObject skipButton;

    public GameObject ContinueButton;

    public Image bonusLevelProgressIcon;
    public Text bonusLevelProgressText;
    /// <summary>
    /// CollectorEvent pickups add to this. It is shown as "+n" and cleared after a bonus level.
    /// </summary>
    public static int BonusLevelCrystalCollected = 0;
    /// <summary>
    /// Returns true when a prize is due: right after a bonus level, or when progress reaches
    /// BONUS_LEVEL.
    /// </summary>
    public bool OnLevelEnd(int levelIndex)
    {
        bool givePrize = false;
        Color alphaZero = new Color(1, 1, 1, 0);

        bonusLevelProgressIcon.color = alphaZero;
        bonusLevelProgressText.color = alphaZero;
        
        // Below level 11 the panel is hidden and progress is left untouched.
        if (levelIndex < 11)
        {
            gameObject.SetActive(false);
            return false;
        }
        gameObject.SetActive(true);
        foreach (Text t in OnScreenLabels)
        {
            t.enabled = true;
        }

        foreach (Text t2 in BonusLevelComlipe)
        {
            t2.enabled = false;
        }

        dotsBackGround.enabled = true;

        foreach (Image t2 in bonusDotsBgs)
        {
            t2.enabled = true;
        }


        // The level just finished was the bonus level, so progress is not advanced.
        if (isNextLevelBonus)
        {
            if (BonusLevelCount < 2)
            {
                playAgain.gameObject.SetActive(false);
            }

            if (BonusLevelCount == 1)
            {
                Skip.gameObject.SetActive(false);
                foreach (Text t in OnScreenLabels)
                {
                    t.enabled = false;
                }
                skipButton.gameObject.SetActive(false);

                BonusLevelCount = 0;
            }

            foreach (Text t2 in BonusLevelComlipe)
            {
                t2.enabled = true;
            }

            for (int i = BonusLevelProgress; i < BONUS_LEVEL; i++)
            {
                bonusDots[i].enabled = false;
            }

            dotsBackGround.enabled = false;

            foreach (Image t2 in bonusDotsBgs)
            {
                t2.enabled = false;
            }

            // The first tween goes from transparent to transparent, serving as a one-second delay
            // before the fade-in. SetUpdate(true) keeps it running when the time scale is zero.
            bonusLevelProgressIcon.DOColor(alphaZero, 1).SetUpdate(true).OnComplete(() =>
            {
                bonusLevelProgressIcon.DOColor(Color.white, 1).SetUpdate(true);
            });

            bonusLevelProgressText.DOColor(alphaZero, 1).SetUpdate(true).OnComplete(() =>
            {
                bonusLevelProgressText.DOColor(Color.white, 1).SetUpdate(true);
            });

            bonusLevelProgressText.text = "+" + BonusLevelCrystalCollected;
            BonusLevelCrystalCollected = 0;

            BonusLabelText.enabled = false;
            isNextLevelBonus = false;
            givePrize = true;
        }
        else
        {
            BonusLevelProgress++;
        }

        for (int i = 0; i < BonusLevelProgress; i++)
        {
            if (i != BonusLevelProgress - 1)
                bonusDots[i].enabled = true;
            else
            {
                bonusDots[i].enabled = true;

                bonusDots[i].transform.localScale = new Vector3(0, 0, 0);
                bonusDots[i].color = alphaZero;

                // Copied so each callback keeps its own index instead of the shared loop variable.
                int dotIndex = i;
                // This same-colour tween acts as a 0.75 s delay. The dot then pops to full size
                // and fades in, and its effect ring grows to 1.5 while flashing in and out.
                bonusDots[i].DOColor(alphaZero, 0.75f).OnComplete(() =>
                {
                    bonusDots[dotIndex].transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                   
                    bonusDots[dotIndex].DOColor(Color.white, 0.3f).OnComplete(() =>
                    {
                        bonusPerfectEffect[dotIndex].enabled = true;

                        bonusPerfectEffect[dotIndex].color = alphaZero;
                        bonusPerfectEffect[dotIndex].transform.localScale = new Vector3(1, 1, 1);

                        bonusPerfectEffect[dotIndex].transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.8f);
                        bonusPerfectEffect[dotIndex].DOColor(Color.white, 0.4f).OnComplete(() =>
                        {
                            var c = Color.white;
                            c.a = 0.0f;
                            bonusPerfectEffect[dotIndex].DOColor(c, 0.4f);
                        });

                    });
                });
            }
        }

        for (int i = BonusLevelProgress; i < BONUS_LEVEL; i++)
        {
            bonusDots[i].enabled = false;
        }

        // Example: progress 3 becomes 4, so the next level is flagged bonus, progress resets to 0
        // and BonusLevelCount becomes 1. The following call hides Play Again and Skip and returns
        // true.
        if (BonusLevelProgress >= BONUS_LEVEL)
        {
            isNextLevelBonus = true;

            StartButton.gameObject.SetActive(false);
            skipButton.gameObject.SetActive(false);

            StartText.enabled = true;
            givePrize = true;
            BonusLevelProgress = 0;
            BonusLevelCount = 1;
        }
        else
        {
            StartText.enabled = false;
        }

        if (isNextLevelBonus || BonusLevelCount > 0)
        {
            foreach (Text t in OnScreenLabels)
            {
                t.enabled = false;
            }
        }

        if(BonusLevelCount >= 2)
        {
            BonusLevelCount = 0;
        }

        return givePrize;
    }

    /// <summary>
    /// Clearing the count stops the next bonus branch from hiding Skip.
    /// </summary>
    public void OnSkipPressed()
    {
        BonusLevelCount = 0;
    }

    public void OnPlayBonusAgainPressed()
    {
        RewardedVideoManager.instance.RequestAd("Restart_bonuslevel");
    }

    public void SetnextLevelBonus()
    {
        isNextLevelBonus = true;
    }

    /// <summary>
    /// Shows the saved dots from level 12 on, once at least one level has counted; otherwise it
    /// hides them.
    /// </summary>
    public void ShowRounds(int levelIndex)
    {
        if (levelIndex >= (12) && BonusLevelProgress > 0)
        {
            for (int i = 0; i < BonusLevelProgress; i++)
            {
                bonusDots[i].enabled = true;
            }
            dotsBackGround.enabled = true;

            foreach (Image t2 in bonusDotsBgs)
            {
                t2.enabled = true;
            }

            BonusLabelText.enabled = true;
        }
        else
        {
            HideRound();
        }
    }

    /// <summary>
    /// Only dots below the current progress are turned off here; OnLevelEnd hides the rest.
    /// </summary>
    public void HideRound()
    {
        for (int i = 0; i < BonusLevelProgress; i++)
        {
            bonusDots[i].enabled = false;
        }

        dotsBackGround.enabled = false;

        foreach (Image t2 in bonusDotsBgs)
        {
            t2.enabled = false;
        }

        BonusLabelText.enabled = false;
    }
}
