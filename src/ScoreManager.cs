/*
 * Keeps the run's score and mirrors it into a static SessionScore that outlives scene reloads.
 * Awake restores CurrentScore from that static value, so a restarted scene continues the score
 * unless Reset ran first. AddScore and DivideByTwo keep both values equal and raise onChanged for
 * listeners such as ScoreText. UpdateBestScore compares against the saved best and stores a new
 * record.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScoreManager : MonoBehaviour
{
    public int NormalMultiplier;
    public int GoodMultiplier;
    public int PerfectMultiplier;
    public int SuperPerfectMultiplier;

    public int BaseScore = 1;

    [Header("Runtime")]
    public int CurrentScore;
    public bool IsBest;
    public UnityEvent onChanged;

    SaveData save;
    /// <summary>
    /// Static, so it survives scene loads while CurrentScore belongs to this instance.
    /// </summary>
    static int SessionScore;

    void Awake()
    {
        save = FindObjectOfType<SaveData>();
        CurrentScore = SessionScore;
    }

    public void AddScore(int score)
    {
        CurrentScore += score;
        SessionScore = CurrentScore;
        onChanged.Invoke();
    }

    public void UpdateBestScore()
    {
        int bestScore = save.GetBestScore();
        // The comparison is strict, so tying the saved best does not set IsBest or write a new
        // record.
        IsBest = CurrentScore > bestScore;

        if (IsBest)
        {
            save.SetBestScore(SessionScore);
        }
    }

    public void DivideByTwo()
    {
        // Integer division rounds down, so 7 becomes 3.
        CurrentScore /= 2;
        SessionScore = CurrentScore;
        onChanged.Invoke();
    }

    public int GetSessionScore()
    {
        return SessionScore;
    }

    public int GetMultiplier(PlatformArea.AreaType areaType)
    {
        switch (areaType)
        {
            case PlatformArea.AreaType.Normal:
                return NormalMultiplier;

            case PlatformArea.AreaType.Good:
                return GoodMultiplier;

            case PlatformArea.AreaType.Perfect:
                return PerfectMultiplier;

            case PlatformArea.AreaType.SuperPerfect:
                return SuperPerfectMultiplier;
        }

        // An area type with no case here gets a neutral multiplier of 1 and a warning.
        Debug.LogWarning("Unknown multiplier");
        return 1;
    }

    /// <summary>
    /// Clears only the static value, so the displayed CurrentScore is unchanged until the next
    /// Awake reads zero.
    /// </summary>
    public void Reset()
    {
        SessionScore = 0;
    }
}
