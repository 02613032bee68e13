/*
 * Wraps PlayerPrefs for the saved level, collected count, best score and a rewarded video counter.
 * Getters fall back to defaults when a key is unset, and most setters flush to disk immediately.
 */
using UnityEngine;

public class SaveData : MonoBehaviour
{
    private const string LEVEL = "level";
    private const string COLLECTED = "collected";
    private const string SCORE_BEST = "score_best";
    private const string REWARDED_VIDEO_COUNTER = "rewarded_video_counter";

    private const string IS_PLAYER_SEND = "rewarded_video_counter";

    public int GetLevel()
    {
        // An unset level reads as 1, so a fresh install starts at level 1.
        return PlayerPrefs.GetInt(LEVEL, 1);
    }

    public void IncreaseLevel()
    {
        var level = GetLevel();
        level++;
        PlayerPrefs.SetInt(LEVEL, level);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Editor-only shortcut that writes level 25 without calling Save, so the value reaches disk
    /// only on a later save.
    /// </summary>
    [ContextMenu("Set Level: 25")]
    public void SetLevel()
    {
        PlayerPrefs.SetInt(LEVEL, 25);
    }

    public int GetCollected()
    {
        return PlayerPrefs.GetInt(COLLECTED, 0);
    }

    public void SetCollectables(int value)
    {
        PlayerPrefs.SetInt(COLLECTED, value);
        PlayerPrefs.Save();
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt(SCORE_BEST, 0);
    }

    public void SetBestScore(int sessionScore)
    {
        PlayerPrefs.SetInt(SCORE_BEST, sessionScore);
        PlayerPrefs.Save();
    }

    public int GetVideoCounter()
    {
        return PlayerPrefs.GetInt(REWARDED_VIDEO_COUNTER, 0);
    }

    /// <summary>
    /// Counts from 1 up to 5, then wraps. Starting from a stored 4, it computes 5, stores 0, and
    /// still returns 5, so callers see 5 exactly once per cycle.
    /// </summary>
    public int IncreaseVideoCounter()
    {
        int value = GetVideoCounter();
        value++;

        if (value >= 5)
        {
            ResetVideoCounter();
        }
        else
        {
            PlayerPrefs.SetInt(REWARDED_VIDEO_COUNTER, value);
            PlayerPrefs.Save();
        }

        return value;
    }
    public void ResetVideoCounter()
    {
        PlayerPrefs.SetInt(REWARDED_VIDEO_COUNTER, 0);
        PlayerPrefs.Save();
    }
}
