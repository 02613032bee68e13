using System;
using UnityEngine;

/// <summary>
/// The daily reward streak, kept in PlayerPrefs: the day after a reward was taken moves on to the
/// next of seven days, and a missed day starts the streak again at day 0.
/// </summary>
public static class DailyRewardManager
{
    private const string DAY = "daily_reward_day";
    private const string TAKEN_DATE = "daily_reward_taken_date";
    private const int DAYS = 7;

    private static bool _isLoaded;
    private static int _takenDay;
    private static DateTime _takenDate;

    public static void Load()
    {
        _takenDay = PlayerPrefs.GetInt(DAY, -1);
        _takenDate = new DateTime(long.Parse(PlayerPrefs.GetString(TAKEN_DATE, "0")));
        _isLoaded = true;
    }

    public static bool IsDataLoaded()
    {
        return _isLoaded;
    }

    public static bool IsRewardTaken()
    {
        return _takenDay >= 0 && _takenDate == DateTime.Today;
    }

    /// <summary>
    /// 0 to 6: the day taken today, else the day after yesterday's, else 0.
    /// </summary>
    public static int GetCurrentDay()
    {
        if (_takenDay < 0) return 0;
        if (_takenDate == DateTime.Today) return _takenDay;
        if (_takenDate == DateTime.Today.AddDays(-1)) return (_takenDay + 1) % DAYS;
        return 0;
    }

    public static void TakeReward()
    {
        if (IsRewardTaken()) return;

        _takenDay = GetCurrentDay();
        _takenDate = DateTime.Today;
        PlayerPrefs.SetInt(DAY, _takenDay);
        PlayerPrefs.SetString(TAKEN_DATE, _takenDate.Ticks.ToString());
        PlayerPrefs.Save();
    }
}
